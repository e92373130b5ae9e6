/*
 * Runs a magazine lock that rotates between two angles: it springs toward fromAngle while touched
 * and back toward toAngle when released. Whenever getFromToAnglePercentRotation(1) falls below
 * 0.05, an attached magazine is released to preattached through augGameCtrl.instance.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augMagazineLock : DetailController
    {
        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.transform.localEulerAngles = this.toAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.transform.localEulerAngles = this.toAngle;
        }

        public void PushOnce()
        {
            // Snaps to fromAngle only when the lock is not held. The release branch in onUpdate
            // then springs it back toward toAngle, so the magazine's calls produce a single flick.
            if (!this.touchedDown)
            {
                this.transform.localEulerAngles = this.fromAngle;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (this.touchedDown)
            {
                // Rounding the y angle stops the spring from running on tiny float differences;
                // only y is compared.
                if (Mathf.Round(this.transform.localEulerAngles.y) != this.fromAngle.y)
                {
                    this.SpringRotate(180 * Time.deltaTime, this.fromAngle);
                }
            }

            if (!this.touchedDown)
            {
                if (Mathf.Round(this.transform.localEulerAngles.y) != this.toAngle.y)
                {
                    this.SpringRotate(180 * Time.deltaTime, this.toAngle);
                }
            }

            // PreAttach moves the magazine out of attached, so this releases it once per press
            // rather than every frame.
            if (this.getFromToAnglePercentRotation(1) < 0.05f)
            {
                if (augGameCtrl.instance.magazineObj.state == augMagazine.State.attached)
                {
                    augGameCtrl.instance.magazineObj.PreAttach();
                }
            }
        }
    }
}
