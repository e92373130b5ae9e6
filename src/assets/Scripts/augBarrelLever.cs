/*
 * A two-state rotating part that flips between opened and closed when its touched y rotation
 * crosses the midpoint of fromAngle and toAngle, then springs to the matching end when released.
 * Both onAllDetach and onAllAttach reset it to opened at fromAngle.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class augBarrelLever : DetailController
    {
        public enum State
        {
            opened,
            closed
        }

        public State state = State.opened;
        public AudioClip soundOpen, soundClose;

        private Vector3 mediumAngle = Vector3.zero;

        public override void onStart()
        {
            base.onStart();
            // Halfway on y; for example, from 0 to 90 gives 45.
            mediumAngle.y = fromAngle.y + (toAngle.y - fromAngle.y) / 2.0f;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            transform.localEulerAngles = fromAngle;
            state = State.opened;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            transform.localEulerAngles = fromAngle;
            state = State.opened;
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
            {
                if (state == State.opened)
                {
                    if (transform.localEulerAngles.y > mediumAngle.y)
                    {
                        state = State.closed;
                        // A flip calls onTouchUp, the same handler used on release, and plays the
                        // matching sound.
                        onTouchUp();
                        GetComponent<AudioSource>().PlayOneShot(this.soundClose);
                    }
                }
                // Tested right after the opened block, so the new state is seen on the same frame,
                // and a rotation back across the midpoint can flip it again.
                if (state == State.closed)
                {
                    if (transform.localEulerAngles.y < mediumAngle.y)
                    {
                        state = State.opened;
                        onTouchUp();
                        GetComponent<AudioSource>().PlayOneShot(this.soundOpen);
                    }
                }
                Rotate();
            }
            else
            {
                // Released: springs at 360 degrees per second to the end that matches the state.
                if (state == State.opened)
                {
                    SpringRotate(360.0f * Time.deltaTime, fromAngle);
                }
                if (state == State.closed)
                {
                    SpringRotate(360.0f * Time.deltaTime, toAngle);
                }
            }
        }
    }
}
