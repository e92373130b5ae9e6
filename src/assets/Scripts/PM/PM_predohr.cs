/*
 * Drives a two-position rotary part, single or hold, that the user drags and that springs to the
 * nearer of the two angles when released. Every frame calcStateAngle compares the current y angle
 * with both targets. When the nearer one changes, it switches state, plays a sound and notifies
 * the PM_kurok taken from PMGameController in onStart. Entering hold also reports attaching
 * progress step 3.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_predohr : DetailController
    {
        public enum State
        {
            single,
            hold
        };
        public State state;

        public Vector3 singleAngle;
        public Vector3 holdAngle;

        public AudioClip SoundOnPosition;
        public AudioClip soundOnHold;

        protected Vector3 stateAngle;

        protected PM_kurok objKurok;

        public override void onStart()
        {
            base.onStart();
            objKurok = ((PMGameController)game).objKurok;
        }

        /// <summary>
        /// Full disassembly forces single, and full assembly forces hold, which also advances
        /// attaching progress.
        /// </summary>
        public override void onAllDetach()
        {
            Single();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            Hold();
        }

        public void Single()
        {
            gameObject.transform.localEulerAngles = singleAngle;
            stateAngle = singleAngle;
            state = State.single;

            onTouchUp();
        }

        public virtual void Hold()
        {
            gameObject.transform.localEulerAngles = holdAngle;
            stateAngle = holdAngle;
            state = State.hold;

            onTouchUp();
            ((PMGameController)game).moveAttachingProgress(3);
        }

        public override void onUpdate()
        {
            base.onUpdate();
            
            // State is re-evaluated before this frame's movement, using the angle left by the
            // previous frame.
            calcStateAngle();

            if (touchedDown)
                RotateToDirection();
            else
                SpringRotate(Time.deltaTime * 720f, stateAngle);
        }

        protected void calcStateAngle()
        {
            // These are raw Euler y differences with no wrap at 360. For example, current 10,
            // single 5 and hold 60 give 5 and 50, so single is nearer.
            var singleAngleAbs = Mathf.Abs(gameObject.transform.localEulerAngles.y - singleAngle.y);
            var holdAngleAbs = Mathf.Abs(gameObject.transform.localEulerAngles.y - holdAngle.y);

            var minAngle = Mathf.Min(singleAngleAbs, holdAngleAbs);

            // Ties go to single because it is tested first. Moving from hold to single calls
            // PredohrVzvod on the kurok before the switch.
            if (minAngle == singleAngleAbs && state != State.single)
            {
                if (state == State.hold)
                    objKurok.PredohrVzvod();

                Single();
                GetComponent<AudioSource>().PlayOneShot(SoundOnPosition);
            }
            else if (minAngle == holdAngleAbs && state != State.hold)
            {
                // The sound depends on whether the kurok is in boevoy_vzvod. Block is called only
                // after the switch to hold.
                if (objKurok.state == PM_kurok.State.boevoy_vzvod)
                    GetComponent<AudioSource>().PlayOneShot(soundOnHold);
                else
                    GetComponent<AudioSource>().PlayOneShot(SoundOnPosition);

                Hold();
                objKurok.Block();
            }
        }
    }
}
