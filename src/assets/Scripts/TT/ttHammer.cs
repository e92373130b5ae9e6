/*
 * Drives the hammer as a rotating part whose state follows its local y angle: it can be turned by
 * touch, springs toward a target angle when released, and can be pushed back by the slide through
 * rotateBySlide. Each frame onUpdate moves the hammer, then CheckState compares the rounded angle
 * and the sear's state to switch states, play sounds and fire the firing pin, and finally
 * MoveHammerSpring drags the spring end along. The state setters only change state, fromAngle and
 * toAngle, so the motion itself happens on later frames. The clamps and angle bands assume y rises
 * from maxAngle through CockedAngle and SafetyAngle to fireBackAngle.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ttHammer : DetailController
    {

        public GameObject SpringEndPos;
        public DetailController SpringEndObj;

        public Vector3 fireBackAngle;
        public Vector3 SafetyLockedAngle;
        public Vector3 SafetyAngle;
        public Vector3 CockedAngle;
        public Vector3 maxAngle;

        public GameObject objSlidePusherPoint;
        public GameObject objPushedBySlidePoint;

        public AudioClip soundOnCock;
        public AudioClip soundOnSafety;
        public AudioClip soundFire;

        /// <summary>
        /// Starts safety_locked, the same state and angle that onAllAttach and onAllDetach restore.
        /// </summary>
        public State state = State.safety_locked;
 
        private ttSear searObj;
        private ttFirePin firingPinObj;
        private ttSlide slideObj;

        public enum State
        {
            fire_back, fire, safety_locked, safety, cocked
        }
             
        public override void onStart()
        {
            base.onStart();

            searObj = ((ttGameCtrl)game).searObj;
            firingPinObj = ((ttGameCtrl)game).firePinObj;
            slideObj = ((ttGameCtrl)game).slideObj;
        }

        /// <summary>
        /// Snaps straight to the safety-locked angle instead of springing there, then updates the
        /// sear so it reacts to the reset hammer at once.
        /// </summary>
        public override void onAllDetach()
        {
            OnSafetyLocked();
            transform.localEulerAngles = SafetyLockedAngle;
            searObj.onUpdate();

        }

        public override void onAllAttach()
        {
            OnSafetyLocked();
            transform.localEulerAngles = SafetyLockedAngle;
            base.onAllAttach();
        }

        public void FireBack()
        {
            state = State.fire_back;
            fromAngle = maxAngle;
            toAngle = fireBackAngle;
        }

        /// <summary>
        /// Sets the same angles as FireBack; only the state differs, and the fire state is what
        /// makes CheckState play the shot and strike the firing pin when fireBackAngle is reached.
        /// </summary>
        public void Fire()
        {
            state = State.fire;
            fromAngle = maxAngle;
            toAngle = fireBackAngle;
        }

        public void OnSafetyLocked()
        {
            state = State.safety_locked;
            fromAngle = CockedAngle;
            toAngle = SafetyLockedAngle;
        }

        public void OnSafety()
        {
            state = State.safety;
            fromAngle = CockedAngle;
            toAngle = SafetyAngle;
        }

        public void OnCock()
        {
            state = State.cocked;
            fromAngle = maxAngle;
            toAngle = CockedAngle;
        }


        public void rotateBySlide()
        {

            if (slideObj.state != ttSlide.State.predetached && slideObj.state != ttSlide.State.detached)
            {
                // The target is fireBackAngle.y minus the angle between the hammer-to-pusher
                // vector and the parent's forward axis, e.g. 60 minus 25 gives 35, which is then
                // clamped between maxAngle.y and the resting angle of the current state.
                toAngle.y = fireBackAngle.y - Vector3.Angle(objSlidePusherPoint.transform.position - transform.position, transform.parent.forward);
                if (state == State.cocked)
                {
                    toAngle.y = Mathf.Clamp(toAngle.y, maxAngle.y, CockedAngle.y);
                }
                if (state == State.safety)
                {
                    toAngle.y = Mathf.Clamp(toAngle.y, maxAngle.y, SafetyAngle.y);
                }
                if (state == State.safety_locked)
                {
                    toAngle.y = Mathf.Clamp(toAngle.y, maxAngle.y, SafetyLockedAngle.y);
                }

                if (state == State.fire_back || state == State.fire)
                {
                    toAngle.y = Mathf.Clamp(toAngle.y, maxAngle.y, fireBackAngle.y);
                }

                if (!touchedDown)
                {
                    // Only a target below the current angle is applied, so the slide can push the
                    // hammer back but never lets it forward; if it catches a falling hammer,
                    // ReturnFromFire picks the state from where it was caught.
                    if (toAngle.y < transform.localEulerAngles.y)
                    {
                        SpringRotate(2500f * Time.deltaTime, toAngle);
                        if (state == State.fire)
                        {
                            ReturnFromFire();                           
                        }
                    } 
                }

                CheckState();
            }
        }


        private void CheckState()
        {

            if (state == State.fire)
            {
                // Exact equality after rounding, so fireBackAngle.y must be a whole number of
                // degrees for the shot to register.
                if (Mathf.Round(transform.localEulerAngles.y) == fireBackAngle.y)
                {
                    FireBack();

                    // The shot sound and firing pin only follow a released hammer, so a hammer
                    // lowered by hand does not fire.
                    if (!touchedDown)
                    {
                        GetComponent<AudioSource>().PlayOneShot(soundFire);

                        if (slideObj.isOnFirePosition())
                        {
                            firingPinObj.Fire();
                        }
                    }
                }
            }

            if (state == State.fire_back)
            {
                // A hammer resting at fireBackAngle that is pulled below SafetyAngle enters
                // safety; the click only plays if the sear rides on the hammer.
                if (Mathf.Round(transform.localEulerAngles.y) < SafetyAngle.y)
                {
                    OnSafety();
                    if (searObj.state == ttSear.State.onHammer)
                    {
                        GetComponent<AudioSource>().PlayOneShot(soundOnSafety);
                    }
                }
            }

            if (state == State.safety_locked)
            {
                if (!searObj.isOnSafetyLock())
                {
                    OnSafety();
                }
            }

            if (state == State.safety)
            {

                if (Mathf.Round(transform.localEulerAngles.y) <= CockedAngle.y)
                {
                    OnCock();
                    if (searObj.state == ttSear.State.onHammer)
                    {
                        GetComponent<AudioSource>().PlayOneShot(soundOnCock);
                    }
                }

                if (searObj.isOnSafetyLock())
                {
                    OnSafetyLocked();
                }


                // At the safety notch with the sear not locking it, a released hammer falls
                // (Fire), while a held one turned with a positive delta is lowered to fire_back
                // without a shot.
                if (Mathf.Round(transform.localEulerAngles.y) == SafetyAngle.y && !searObj.isOnSafetyLock())
                {
                    if (!touchedDown)
                    {
                        Fire();
                    }
                    else
                    {
                        if (getTouchRotateDelta() > 0)
                        {
                            FireBack();
                        }
                    }
                }
            }

            if (state == State.cocked)
            {

                // Trace of a shot: the sear releases, the state becomes safety with toAngle
                // SafetyAngle, the released hammer springs there, the safety branch then calls
                // Fire, it springs on to fireBackAngle, and the fire branch plays the shot.
                if (!searObj.isCocked() )
                {
                    OnSafety();
                }
            }

   
            
        }

        private void MoveHammerSpring()
        {
            SpringEndObj.transform.position = SpringEndPos.transform.position;
            SpringEndObj.keepInBounds();
        
        }


        /// <summary>
        /// Chooses the state from the band holding the current angle; e.g. with max 0, cocked 20,
        /// safety 40 and fireBack 60, y 30 gives safety and y 50 gives fire_back.
        /// </summary>
        private void ReturnFromFire()
        {
            if (transform.localEulerAngles.y >= maxAngle.y)
            {
                if (transform.localEulerAngles.y <= CockedAngle.y)
                {
                    OnCock();
                }
            }

            if (transform.localEulerAngles.y > CockedAngle.y)
            {
                if (transform.localEulerAngles.y <= SafetyAngle.y)
                {
                    OnSafety();
                }
            }


            if (transform.localEulerAngles.y > SafetyAngle.y)
            {
                if (transform.localEulerAngles.y <= fireBackAngle.y)
                {
                    FireBack();
                }
            }
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            // Grabbing a falling hammer reassigns its state, so the shot is never completed.
            if (state == State.fire)
            {
                ReturnFromFire();
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                Rotate();
            }
            else
            {
                // The release spring rate is scaled by the game's TimeScale, unlike the fixed rate
                // used in rotateBySlide.
                SpringRotate(1000f * Time.deltaTime * ((ttGameCtrl)game).TimeScale, toAngle);
            }

            // State checks run after this frame's motion, and the spring end follows last so it
            // matches the final angle.
            CheckState();

            MoveHammerSpring();
           
        }



    }
}
