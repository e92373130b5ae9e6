/*
 * Pins a part to a block point and then lets keepInBounds act on it, while the slide reached
 * through augGameCtrl.instance is in any state except predetached or detached. In those two states
 * the part sits at its bounds origin. Attach places it at the block point and detach places it at
 * the origin.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augMainSpringPusher : DetailController
    {
        public GameObject BlockPoint;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.transform.position = this.moveBoundsObj.transform.position;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.transform.position = this.BlockPoint.transform.position;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (augGameCtrl.instance.slideObj.state != augSlide.State.predetached && augGameCtrl.instance.slideObj.state != augSlide.State.detached)
            {
                this.transform.position = this.BlockPoint.transform.position;
                this.keepInBounds();
            }
            else
            {
                this.transform.position = this.moveBoundsObj.transform.position;
            }
        }
    }
}
