/*
 * Moves a receiver lock along its bounds: while held it springs toward the bounds' first child,
 * and when released it springs back to the origin. Past 95% of its bounds, with the receiver
 * attached, the barrel detached and the reloader in its onRotate state, it unlocks the receiver.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augReceiverLock : DetailController
    {
        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.transform.position = this.moveBoundsObj.transform.position;
            this.transform.localEulerAngles = this.fromAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.transform.position = this.moveBoundsObj.transform.position;
            this.transform.localEulerAngles = this.fromAngle;
        }

        public void PushOnce()
        {
            if (!this.touchedDown)
            {
                // Jumps to the far point only when not held; the release branch in onUpdate then
                // springs it back.
                this.transform.position = this.moveBoundsObj.transform.GetChild(0).transform.position;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (this.touchedDown)
            {
                if (this.transform.position != this.moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    this.springMove(-this.transform.up * Time.deltaTime, this.fromAngle);
                }
            }

            if (!this.touchedDown)
            {
                if (this.transform.position != this.moveBoundsObj.transform.position)
                {
                    this.springMove(this.transform.up * Time.deltaTime, this.fromAngle);
                }
            }

            // All the conditions are read through augGameCtrl.instance. Unlock moves the receiver
            // to preattached, so the attached check stops it from repeating on later frames.
            if (this.getInCurrentBoundsPercentPosition() > 0.95f)
            {
                if (augGameCtrl.instance.receiverObj.state == augReceiver.State.attached)
                {
                    if (augGameCtrl.instance.barrelObj.state == augBarrel.State.detached)
                    {
                        if (augGameCtrl.instance.reloaderObj.state == augReloader.State.onRotate)
                        {
                            augGameCtrl.instance.receiverObj.Unlock();
                        }
                    }
                }
            }
        }
    }
}
