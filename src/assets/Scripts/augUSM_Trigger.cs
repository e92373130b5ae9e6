/*
 * Trigger of the aug fire-control unit. While touched with the safety at onFire it follows the
 * drag rotation; otherwise it springs back to fromAngle at 360 degrees per second. state is
 * recomputed every frame from the pull fraction: OnTrigger above 0.5, AfterTrigger otherwise.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augUSM_Trigger : DetailController
    {
        public enum State
        {
            OnTrigger,
            AfterTrigger
        }

        public State state = State.AfterTrigger;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.state = State.AfterTrigger;
            this.transform.localEulerAngles = this.fromAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.state = State.AfterTrigger;
            this.transform.localEulerAngles = this.fromAngle;
        }

        public float getPullPercent()
        {
            // The fraction of the turn from fromAngle to toAngle on axis index 1, clamped to 0..1.
            // For example, 0.95 counts as fully pulled and 0.6 as on trigger.
            return Mathf.Clamp01(this.getFromToAnglePercentRotation(1));
        }

        public bool isFullPulled()
        {
            return this.getPullPercent() > 0.9f;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (this.touchedDown && augGameCtrl.instance.safetyObj.state == augSafety.State.onFire)
            {
                this.Rotate();
            }
            else
            {
                this.SpringRotate(360 * Time.deltaTime, this.fromAngle);
            }

            // Set after movement, so the sears and hammer see this frame's pull.
            if (this.getPullPercent() > 0.5f)
            {
                this.state = State.OnTrigger;
            }
            else
            {
                this.state = State.AfterTrigger;
            }
        }
    }
}
