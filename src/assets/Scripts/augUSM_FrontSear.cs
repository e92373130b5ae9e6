/*
 * Front sear of the aug trigger unit. isCocked is true while the trigger's state is AfterTrigger.
 * Each frame the sear springs at 360 degrees per second to toAngle when cocked and to fromAngle
 * when not.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augUSM_FrontSear : DetailController
    {
        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.transform.localEulerAngles = this.fromAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.transform.localEulerAngles = this.fromAngle;
        }

        public bool isCocked()
        {
            // Because of this, a trigger pulled past half is read as not cocked.
            return augGameCtrl.instance.triggerObj.state == augUSM_Trigger.State.AfterTrigger;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (this.isCocked())
            {
                this.SpringRotate(360 * Time.deltaTime, this.toAngle);
            }
            else
            {
                this.SpringRotate(360 * Time.deltaTime, this.fromAngle);
            }
        }
    }
}
