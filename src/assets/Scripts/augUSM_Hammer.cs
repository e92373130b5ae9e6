/*
 * Hammer of the aug trigger unit. CheckState steps it from onRelease to onAutoSear, onBackSear,
 * onFrontSear and back to onRelease, and each step waits for the matching sear object on
 * augGameCtrl.instance to stop reporting cocked. An attached slide that is off battery sends a
 * released hammer to the auto sear. Reaching onRelease sets onFire, and the strike happens once
 * the hammer is back exactly at fromAngle; it fires a bullet only if the slide is on battery and
 * the emitter holds an unfired round in its zatvor state. Nothing moves or changes while the USM
 * is detached.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augUSM_Hammer : DetailController
    {
        public enum State
        {
            onAutoSear,
            onBackSear,
            onFrontSear,
            onRelease
        }

        public State state = State.onRelease;

        public AudioClip soundFire;

        /// <summary>
        /// Set on release and cleared by Fire or reset, so each release gives one strike.
        /// </summary>
        private bool onFire;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.state = State.onRelease;
            this.onFire = false;
            this.transform.localEulerAngles = this.fromAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.state = State.onRelease;
            this.onFire = false;
            this.transform.localEulerAngles = this.fromAngle;
        }

        public void OnAutoSear()
        {
            this.state = State.onAutoSear;
        }

        public void OnBackSear()
        {
            this.state = State.onBackSear;
        }

        public void OnFrontSear()
        {
            this.state = State.onFrontSear;
        }

        public void OnRelease()
        {
            this.state = State.onRelease;
            this.onFire = true;
        }

        private void Fire()
        {
            this.onFire = false;
            this.GetComponent<AudioSource>().PlayOneShot(this.soundFire);

            augBulletEmmiter bulletEmmiter = augGameCtrl.instance.BulletEmmiterObj;
            if (augGameCtrl.instance.slideObj.isOnBattery() && bulletEmmiter.state == BulletEmmiter.State.zatvor && !bulletEmmiter.isBulletFired())
            {
                bulletEmmiter.Fire();
            }
        }

        private void CheckState()
        {
            if (this.state == State.onRelease)
            {
                // The off-battery check comes first, so a pending strike waits while the slide is
                // out of battery and the hammer is cocked again instead.
                if (augGameCtrl.instance.slideObj.state == augSlide.State.attached && !augGameCtrl.instance.slideObj.isOnBattery())
                {
                    this.OnAutoSear();
                }
                else if (this.onFire && this.transform.localRotation == Quaternion.Euler(this.fromAngle))
                {
                    this.Fire();
                }
            }

            // These three ifs are not chained with else, so several steps can advance in one frame
            // if the sears are already uncocked.
            if (this.state == State.onAutoSear && !augGameCtrl.instance.usmAutoSearObj.isCocked())
            {
                this.OnBackSear();
            }

            if (this.state == State.onBackSear && !augGameCtrl.instance.usmBackSearObj.isCocked())
            {
                this.OnFrontSear();
            }

            if (this.state == State.onFrontSear && !augGameCtrl.instance.usmFrontSearObj.isCocked())
            {
                this.OnRelease();
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // With the USM detached the hammer neither changes state nor moves.
            if (augGameCtrl.instance.usmObj.state != augUSM.State.attached)
            {
                return;
            }

            this.CheckState();

            if (this.state == State.onRelease)
            {
                // 2500 degrees per second times game.TimeScale. onRelease swings to fromAngle, and
                // every sear state holds at toAngle.
                this.SpringRotate(2500f * Time.deltaTime * game.TimeScale, this.fromAngle);
            }
            else
            {
                this.SpringRotate(2500f * Time.deltaTime * game.TimeScale, this.toAngle);
            }
        }
    }
}
