/*
 * Rotates the Glock17 trigger lock between fromAngle and toAngle and forwards its touches to the
 * trigger, so pressing the lock also presses the trigger. While touched, the lock springs toward
 * toAngle; once released, it follows the trigger, going to fromAngle when the trigger is blocked
 * and to toAngle when it is opened.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class Glock17_triggerLock : DetailController
    {

        private Glock17_trigger triggerObj;

        public override void onStart()
        {

            base.onStart();

            triggerObj = ((Glock17GameController)game).triggerObj;
        }

        public override void onAllDetach()
        {

            // A detached lock is set straight to toAngle without springing.
            transform.localEulerAngles = toAngle;

            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            

            base.onAllAttach();
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {

            base.onTouchDown(touch_position, pivot_point, touchIndex);
            triggerObj.onTouchDown(touch_position, pivot_point, touchIndex);
        }

        // Update is called once per frame
        public override void onUpdate()
        {

            base.onUpdate();

            if (touchedDown)
            {
                // In all three cases SpringRotate gets a step of 180 * Time.deltaTime.
                SpringRotate(180 * Time.deltaTime, toAngle);
            }
            else
            {
                // In any other trigger state the untouched lock is left where it is.
                if(triggerObj.state == Glock17_trigger.State.blocked) SpringRotate(180 * Time.deltaTime, fromAngle);
                if (triggerObj.state == Glock17_trigger.State.opened) SpringRotate(180 * Time.deltaTime, toAngle);
            }
        }
    }
}
