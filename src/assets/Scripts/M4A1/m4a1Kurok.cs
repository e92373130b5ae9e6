/*
 * Models a hammer detail with three states: trigged, held cocked at toAngle; released, springing
 * back to fromAngle; and onSlide, aimed each frame at ZatvornayaRamaPusherPos. m4a1Lower drives it
 * through onLowerAttach and onLowerDetach, m4a1Kryuchok calls Release, and SetTriggerOn cocks it.
 * When it is released and back at fromAngle, with LowerObj, ZatvornayaRamaObj and UdarnikObj all
 * attached, it switches to onSlide. If readyToFire is set, it also fires ZatvornayaRamaObj.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Kurok : DetailController
	{

        public enum State { trigged, released, onSlide };
        public State state = State.released;
        public AudioClip clickSound;
        public Transform ZatvornayaRamaPusherPos;

        private m4a1ZatvornayaRama ZatvornayaRamaObj;
        private m4a1Lower LowerObj;
        private m4a1Udarnik UdarnikObj;
        public int FireCounter;

        /// <summary>
        /// Set true when the hammer is cocked, by SetTriggerOn, by onAllDetach, or by onLowerAttach
        /// while trigged. Set false by onLowerDetach and onAllAttach. It gates the firing branch in
        /// onUpdate.
        /// </summary>
        public bool readyToFire;

        public override void onStart()
        {
            base.onStart();
            ZatvornayaRamaObj = ((m4a1GameController)game).ZatvornayaRamaObj;
            LowerObj = ((m4a1GameController)game).LowerObj;
            UdarnikObj = ((m4a1GameController)game).UdarnikObj;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            state = State.trigged;
            this.transform.localEulerAngles = toAngle;
            readyToFire = true;
            FireCounter = 0;
        }
        public override void onAllAttach()
        {
            state = State.released;
            this.transform.localEulerAngles = fromAngle;
            readyToFire = false;
            FireCounter = 0;
            base.onAllAttach();
        }



        public void SetTriggerOn()
        {
            state = State.trigged;
            this.transform.localEulerAngles = toAngle;
            readyToFire = true;
        }
        public void RamaMove()
        {
            state = State.onSlide;
        }

        public void Release()
        {
            state = State.released;
        }

        public void onLowerAttach()
        {
            if (state == State.trigged)
            {
                readyToFire = true;
            }

            // A released hammer goes onto the slide as soon as the lower is attached, as long as
            // ZatvornayaRamaObj is not detached.
            if (state == State.released && ZatvornayaRamaObj.state != m4a1ZatvornayaRama.State.detached )
            {
                RamaMove();
            }
         }

        public void onLowerDetach()
        {
            readyToFire = false;

            // Detaching the lower frees a hammer that was following the slide.
            if(state == State.onSlide)
            {
                Release();
            }

        }
        public override void onUpdate()
        {
            base.onUpdate();


            if (state == State.onSlide)
            {
                // Turns the hammer's forward axis from itself toward ZatvornayaRamaPusherPos, with
                // the parent's up as up, so it follows that point while onSlide.
                this.gameObject.transform.rotation = Quaternion.LookRotation((ZatvornayaRamaPusherPos.position - this.gameObject.transform.position).normalized, this.transform.parent.up);
            }
            if(state == State.released)
            {
                if(this.gameObject.transform.localEulerAngles.y != fromAngle.y)
                {
                    SpringRotate(25 *game.TimeScale, fromAngle);
                }
                
                
                if(LowerObj.state == m4a1Lower.State.attached
                    && ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached
                    && UdarnikObj.state == m4a1Udarnik.State.attached)
                {
                    // Rounding means fromAngle.y must be a whole number of degrees for this branch
                    // to run. RamaMove moves the state out of released, so the branch runs once
                    // per release.
                    if (Mathf.Round(this.gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        RamaMove();
                        if (readyToFire)
                        {
                            GetComponent<AudioSource>().PlayOneShot(clickSound);
                            ZatvornayaRamaObj.Fire();
                            FireCounter++;
                            game.moveDetachingProgress(2);
                        }
                    }
                }
                

            }


            if (state == State.trigged)
            {
                // The angle is pinned to toAngle every frame while the hammer is cocked.
                this.gameObject.transform.localEulerAngles = toAngle;
            }

        }


	}
}
