/*
 * Tracks a rotating flag part as open or closed by comparing its local Y angle with middleAngle.y
 * on every update. Each change plays the assigned clip, and each change to closed also advances
 * attaching progress by one. While touched, the base Rotate turns it, and full detach and attach
 * snap it to fromAngle or toAngle.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Flag : DetailController
    {
        public enum State { opend, closed };
        public Vector3 middleAngle;
        public State state = State.closed;
        public AudioClip SoundOnPosition;

        public override void onStart()
        {
            base.onStart();
            GetComponent<AudioSource>().clip = SoundOnPosition;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            FullOpen();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            FullClose();
        }

        public void FullOpen()
        {
            gameObject.transform.localEulerAngles = fromAngle;
            state = State.opend;
        }

        public void FullClose()
        {
            gameObject.transform.localEulerAngles = toAngle;
            state = State.closed;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            calcStateAngle();
            if (touchedDown)
            {
                Rotate();
            }
        }

        private void calcStateAngle()
        {
            // Unity reports localEulerAngles in 0 to 360, so with middleAngle.y 45 an angle of 350
            // counts as closed, not open.
            if (gameObject.transform.localEulerAngles.y >= middleAngle.y && state != State.closed)
            {
                state = State.closed;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
                game.moveAttachingProgress(1);
            }
            if (gameObject.transform.localEulerAngles.y < middleAngle.y && state != State.opend)
            {
                state = State.opend;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
        }

    }
}
