/*
 * Safety lever. While touched it rotates freely; otherwise it springs toward stateAngle. Each
 * frame calcStateAngle sets the state to whichever of firingAngle or holdAngle is nearer in y,
 * plays the click on each change, and reports attaching progress when the state becomes hold.
 * VSSKryuchok reads the state to limit the trigger's travel and to allow firing.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class VSSPredohranitel : DetailController
    {
        public enum State
        {
            firing = 0,
            hold = 1
        }
        public State state;

        public Vector3 firingAngle;
        public Vector3 holdAngle;
        private Vector3 stateAngle;
        public AudioClip SoundOnPosition;

        public override void onStart()
        {
            base.onStart();
            GetComponent<AudioSource>().clip = SoundOnPosition;
            // The public angles are replaced by fromAngle and toAngle at start, so inspector
            // values set for them are not used.
            firingAngle = fromAngle;
            holdAngle = toAngle;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            Firing();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            Hold();
        }

        public void Firing()
        {
            gameObject.transform.localEulerAngles = firingAngle;
            stateAngle = firingAngle;
            state = State.firing;
        }

        public void Hold()
        {
            // Setting state directly here means calcStateAngle sees no change, so it neither
            // clicks nor reports progress.
            gameObject.transform.localEulerAngles = holdAngle;
            stateAngle = holdAngle;
            state = State.hold;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // The state is chosen before this frame's motion, so the spring aims at the side that
            // was nearer at the start of the frame.
            calcStateAngle();

            if (touchedDown)
            {
                Rotate();
            }
            else {
                SpringRotate(360f * Time.deltaTime, stateAngle);
            }
        }

        private void calcStateAngle()
        {
            float FiringDelta = Mathf.Abs(gameObject.transform.localEulerAngles.y - firingAngle.y);
            float HoldDelta = Mathf.Abs(gameObject.transform.localEulerAngles.y - holdAngle.y);

            // With firing 0, hold 30 and y at 20, the deltas are 20 and 10, so the state becomes
            // hold; a tie goes to firing.
            float delta = Mathf.Min(FiringDelta, HoldDelta);
            if (delta == FiringDelta && state != State.firing)
            {
                state = State.firing;
                stateAngle = firingAngle;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
            else if (delta == HoldDelta && state != State.hold)
            {
                state = State.hold;
                stateAngle = holdAngle;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
                // This is reported on every change to hold made by the lever, not just the first.
                game.moveAttachingProgress(10);
            }
        }

    }
}
