/*
 * Aims the Glock17 trigger bar at the triggerBarLookToPoint part, which it reads from the game
 * controller in onStart, using its parent's up as the up vector; the rotation changes only when
 * rotateByTrigger is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class Glock17_triggerBar : DetailController
    {

        private Glock17_triggerBarLookToPoint triggerBarLookToPoint;

        public override void onStart()
        {

            base.onStart();

            triggerBarLookToPoint = ((Glock17GameController)game).triggerBarLookToPointObj;
        }

        public override void onAllDetach()
        {

            base.onAllDetach();
        }

        public override void onAllAttach()
        {

            base.onAllAttach();
        }

        public void rotateByTrigger()
        {
            transform.rotation = Quaternion.LookRotation(triggerBarLookToPoint.transform.position - transform.position, transform.parent.up);
        }

    }
}
