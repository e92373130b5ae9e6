/*
 * Slide stop lever for the aug. Each frame it springs at 360 degrees per second to toAngle while
 * the slide is in attachOnStop, and back to fromAngle otherwise; full attach or detach resets it
 * to fromAngle.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augSlideStop : DetailController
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

        public override void onUpdate()
        {
            base.onUpdate();
            if (augGameCtrl.instance.slideObj.state == augSlide.State.attachOnStop)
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
