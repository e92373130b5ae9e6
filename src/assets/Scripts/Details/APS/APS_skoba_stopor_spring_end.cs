/*
 * Snaps to virtualSpringEnd's position each update and applies keepInBounds, without calling the
 * base onUpdate.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_skoba_stopor_spring_end : DetailController
    {

        public Transform virtualSpringEnd;

        public override void onUpdate()
        {
            transform.position = virtualSpringEnd.position;
            keepInBounds();
        }
    }
}
