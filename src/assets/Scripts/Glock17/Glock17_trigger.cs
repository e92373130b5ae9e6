/*
 * Drives the trigger's rotation in two stages: blocked turns between MinAngle and blockedMaxAngle,
 * and opened turns between blockedMaxAngle and openedMaxAngle. Each update it rotates while
 * touched and checks for a stage switch. It then turns the y angle into stateAnglePercent and
 * passes that to the trigger bar look point and the trigger bar. Peer references are set in
 * onStart, which must run before any other call.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class Glock17_trigger : DetailController
    {

        public enum State
        {
            opened,
            blocked
        };

        /// <summary>
        /// Open and Block are the only methods here that change this, and each also sets fromAngle
        /// and toAngle to that stage's range.
        /// </summary>
        public State state = State.blocked;

        private Vector3 firingPinAngle = Vector3.zero;

        public Vector3 MinAngle;
        public Vector3 blockedMaxAngle;
        public Vector3 openedMaxAngle;

        public float stateAnglePercent;


        private Glock17_triggerBarLookToPoint triggerBarLookToPoint;
        private Glock17_triggerBar triggerBarObj;
        private Glock17_triggerLock triggerLockObj;
        private Glock17_firingPin firingPinObj;

        public override void onStart()
        {

            base.onStart();

            triggerBarLookToPoint = ((Glock17GameController)game).triggerBarLookToPointObj;
            triggerBarObj = ((Glock17GameController)game).triggerBarObj;
            triggerLockObj = ((Glock17GameController)game).triggerLockObj;
            firingPinObj = ((Glock17GameController)game).firingPinObj;
        }

        public override void onAllDetach()
        {
            // Detach and attach both reset the trigger to fully pulled in the opened stage, with
            // the trigger bar moved to the matching end.
            Open();
            transform.localEulerAngles = openedMaxAngle;
            stateAnglePercent = 1;
            triggerBarLookToPoint.moveByTrigger(1);
            triggerBarObj.rotateByTrigger();

            base.onAllDetach();
        }

        public override void onAllAttach()
        {

            Open();
            transform.localEulerAngles = openedMaxAngle;
            stateAnglePercent = 1;
            triggerBarLookToPoint.moveByTrigger(1);
            triggerBarObj.rotateByTrigger();


            base.onAllAttach();
        }
        private void Open()
        {
            state = State.opened;

            fromAngle = blockedMaxAngle;
            toAngle = openedMaxAngle;
        }

        private void Block()
        {
            state = State.blocked;

            fromAngle = MinAngle;
            toAngle = blockedMaxAngle;
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {

            base.onTouchDown(touch_position, pivot_point, touchIndex);

            // A touch inside the bounds of this object's second collider clears the lock's flag;
            // any other touch sets it, which CheckState needs before opening.
            if (GetComponents<Collider>()[1].bounds.Contains(touch_position))
            {
                triggerLockObj.touchedDown = false;
            } else
            {
                triggerLockObj.touchedDown = true;
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            {
                triggerLockObj.touchedDown = false;
            }
        }

        public void RotateByFiringPin(float percent)
        {
            // Acos maps percent 1 to MinAngle.y and 0 to openedMaxAngle.y; for example, 0.5 gives
            // PI/3, which times 2/PI is 2/3 of the way.
            firingPinAngle.y = MinAngle.y + (openedMaxAngle.y - MinAngle.y)* Mathf.Acos(percent)/Mathf.PI*2;

            // Eases toward the target, then runs onUpdate so the stage check and trigger bar
            // follow the new angle.
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, firingPinAngle, Time.deltaTime * 60);
            onUpdate();
        }

        private void CheckState() {

            if (state == State.blocked)
            {
                // The rounded angle must equal blockedMaxAngle.y exactly, with motion toward
                // negative local x and the lock touched.
                if (Mathf.Round(transform.localEulerAngles.y) == blockedMaxAngle.y)
                    if ((getLocalMoveDirection().x < 0)&& (triggerLockObj.touchedDown))
                    {
                        Open();
                    }
            }

            if (state == State.opened)
            {
                // Returns to blocked at or below the boundary when moving forward or released, but
                // only while the firing pin is on the trigger.
                if (Mathf.Round(transform.localEulerAngles.y) <= blockedMaxAngle.y)
                {
                    if ((getLocalMoveDirection().x > 0) || (!touchedDown))
                    {
                        if (firingPinObj.state == Glock17_firingPin.State.onTrigger)
                        {
                            Block();
                        }
                    }
                }
            }

        }

        // Update is called once per frame
        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
                Rotate(toAngle, fromAngle);

            // Runs first so that a stage change just made measures the percent against the new
            // range.
            CheckState();
            

            // For example, from 0 and to 20 with an angle of 10 gives 0.5; angles outside the
            // range clamp to 0 or 1.
            stateAnglePercent = Mathf.Clamp01((transform.localEulerAngles.y - fromAngle.y) / (toAngle.y - fromAngle.y));

            triggerBarLookToPoint.moveByTrigger(stateAnglePercent);
            triggerBarObj.rotateByTrigger();
        }
    }
    
}
