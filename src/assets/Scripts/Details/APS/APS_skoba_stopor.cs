/*
 * Turns this part to face lookToObj about the parent's up axis, then updates realSpringEndObj; it
 * runs only when the skoba calls it.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_skoba_stopor : MonoBehaviour
    {

        public Transform lookToObj;
        public APS_skoba_stopor_spring_end realSpringEndObj;

        public void onUpdate()
        {
            transform.rotation = Quaternion.LookRotation(lookToObj.position - transform.position, transform.parent.up);
            realSpringEndObj.onUpdate();
        }
    }
}
