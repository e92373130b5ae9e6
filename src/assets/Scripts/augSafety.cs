/*
 * Toggles a safety between onFire and onSafety on each touch down and springs it toward the bounds
 * origin or the bounds' first child to match. Both reset paths set onFire.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augSafety : DetailController
    {
        public enum State
        {
            onSafety,
            onFire
        }

        public State state;

        public AudioClip soundToggle;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.OnFire();
            this.transform.position = this.moveBoundsObj.transform.position;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.OnFire();
            this.transform.position = this.moveBoundsObj.transform.position;
        }

        public void OnSafety()
        {
            this.state = State.onSafety;
        }

        public void OnFire()
        {
            this.state = State.onFire;
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);

            // Moving to onSafety is allowed only when the trigger is in its AfterTrigger state;
            // from onSafety, a touch always returns it to onFire.
            if (this.state == State.onFire)
            {
                if (augGameCtrl.instance.triggerObj.state == augUSM_Trigger.State.AfterTrigger)
                {
                    this.OnSafety();
                }
            }
            else if (this.state == State.onSafety)
            {
                this.OnFire();
            }

            // onTouchUp is called straight after, ending the touch within the same call.
            this.onTouchUp();

            // The toggle sound plays on every touch, including when the trigger state blocks the
            // change.
            this.GetComponent<AudioSource>().PlayOneShot(this.soundToggle);
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // Both springs use toAngle, so only the target position differs between the states.
            if (this.state == State.onFire)
            {
                if (this.transform.position != this.moveBoundsObj.transform.position)
                {
                    this.springMove(this.transform.up * Time.deltaTime, this.toAngle);
                }
            }

            if (this.state == State.onSafety)
            {
                if (this.transform.position != this.moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    this.springMove(-this.transform.up * Time.deltaTime, this.toAngle);
                }
            }
        }
    }
}
