/*
 * Poses itself from augGameCtrl's slide instead of from touch. It stays open unless the slide is
 * attached; with the slide and receiver both attached, its position and rotation are mapped from
 * the slide's position.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class augBolt : DetailController
    {
        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            Open();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            Close();
        }

        private void Open()
        {
            transform.position = moveBoundsObj.transform.GetChild(0).transform.position;
            transform.localEulerAngles = toAngle;
        }

        private void Close()
        {
            transform.position = moveBoundsObj.transform.position;
            transform.localEulerAngles = fromAngle;
        }

        public override void onUpdate()
        {
            base.onUpdate();

            // Both tests amount to the slide not being attached.
            if (augGameCtrl.instance.slideObj.state == augSlide.State.detached || augGameCtrl.instance.slideObj.state != augSlide.State.attached)
            {
                Open();
            }
                
            if (augGameCtrl.instance.slideObj.state == augSlide.State.attached
                && augGameCtrl.instance.receiverObj.state == augReceiver.State.attached)
            {
                float slide_percentage = augGameCtrl.instance.slideObj.getInCurrentBoundsPercentPosition();
                // Only the last 11.8% of slide travel moves this part: a slide at 1.0 gives 0, at
                // 0.941 gives 0.5, and at 0.882 or below gives 1.
                slide_percentage = Mathf.Clamp01((1.0f - slide_percentage) / 0.118f);
                
                setInCurrentBoundsPercentPosition(slide_percentage);
                // The first half of that range only moves it; the second half also rotates it, so
                // 0.75 gives half rotation.
                if (slide_percentage < 0.5f)
                {
                    this.transform.localEulerAngles = fromAngle;
                }
                else
                {                    
                    this.setFromToAnglePercentRotation(0, (slide_percentage - 0.5f) / 0.5f);                    
                }
            }
        }
    }
}
