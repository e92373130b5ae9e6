/*
 * Places the trigger bar's look point from the trigger's percent, using a path chosen by the
 * trigger and uncoupler states. While the released firing pin lies inside the trigger bar's
 * collider, the point is then pushed along z by the pin's position.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class Glock17_triggerBarLookToPoint : DetailController
    {
        public GameObject HorizontalBounds;
        public GameObject DiagonalBounds;
        public GameObject UncoupledPoint;

        private Glock17_trigger triggerObj;
        private Glock17_firingPin firingPinObj;
        private Glock17_triggerBar triggerBarObj;
        private Glock17_uncoupler uncouplerObj;

        /// <summary>
        /// Measured once in onStart from world bounds; the height is min.z minus max.z, so it is
        /// zero or negative.
        /// </summary>
        private float TriggerBarZacepWidth;
        private float TriggerBarZacepHight;

        private Vector3 firingPinOffset=Vector3.zero;

        public override void onStart()
        {
            
            base.onStart();

            triggerObj = ((Glock17GameController)game).triggerObj;
            firingPinObj = ((Glock17GameController)game).firingPinObj;
            triggerBarObj = ((Glock17GameController)game).triggerBarObj;
            uncouplerObj = ((Glock17GameController)game).uncouplerObj;

            TriggerBarZacepWidth = triggerBarObj.GetComponent<BoxCollider>().bounds.max.x - triggerBarObj.GetComponent<BoxCollider>().bounds.min.x;
            TriggerBarZacepHight = triggerBarObj.GetComponent<BoxCollider>().bounds.min.z - triggerBarObj.GetComponent<BoxCollider>().bounds.max.z;

        }

        public override void onAllDetach()
        {
            
            moveBoundsObj = DiagonalBounds; 
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            moveBoundsObj = DiagonalBounds;

            base.onAllAttach();
        }

        public void moveByTrigger(float movePercent)
        {

            // Blocked runs from HorizontalBounds to DiagonalBounds. Opened and coupled runs from
            // DiagonalBounds to its first child. Opened and uncoupled jumps to UncoupledPoint
            // regardless of percent.
            if (triggerObj.state == Glock17_trigger.State.blocked) {

                transform.position = HorizontalBounds.transform.position + (DiagonalBounds.transform.position - HorizontalBounds.transform.position) * movePercent;
            }

            if ((triggerObj.state == Glock17_trigger.State.opened) && (uncouplerObj.state == Glock17_uncoupler.State.coupled))
            {

                transform.position = DiagonalBounds.transform.position + (DiagonalBounds.transform.GetChild(0).transform.position - DiagonalBounds.transform.position) * movePercent;
            }

            if ((triggerObj.state == Glock17_trigger.State.opened) && (uncouplerObj.state == Glock17_uncoupler.State.uncoupled))
            {

                transform.position = UncoupledPoint.transform.position;
            }


            if ((triggerBarObj.GetComponent<BoxCollider>().bounds.Contains(firingPinObj.transform.position))&&(firingPinObj.state==Glock17_firingPin.State.released))
            {
                // This is the pin's local x from its hold point as a fraction of the bar width.
                // For example, a = 0.25 gives an offset of 0.75 times the height, and a = 1 gives
                // none.
                float a = (firingPinObj.getLocalRelativePosition(firingPinObj.transform.position, firingPinObj.firingPinHoldPoint.transform.position).x)/ TriggerBarZacepWidth;
                firingPinOffset.z = TriggerBarZacepHight * (1 - a);

                // Only z is ever set on this field, so x and y add nothing.
                transform.position += firingPinOffset;
            }
        }

    }
}
