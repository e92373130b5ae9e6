/*
 * Switches the pp19 sight between collimator (fromAngle) and magnifier (toAngle) on each tap,
 * setting the rotation directly with no animation, ending the touch at once and playing
 * soundToggle; a full detach or attach resets it to collimator.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19Optics : DetailController
    {
        public State state = State.collimator;
        public enum State
        {
            collimator,
            magnifier
        }
        public AudioClip soundToggle;
        public override void onStart()
        {
            base.onStart();
        }
        public override void onAllDetach()
        {
            Collimator();
            base.onAllDetach();
        }
        public override void onAllAttach()
        {
            Collimator();
            base.onAllAttach();
        }
        public void Collimator()
        {
            state = State.collimator;
            gameObject.transform.localEulerAngles = fromAngle;
        }
        public void Magnifier()
        {
            state = State.magnifier;
            gameObject.transform.localEulerAngles = toAngle;
        }
        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            if (state == State.collimator)
            {
                Magnifier();
            }
            else
            {
                Collimator();
            }
            // Calling onTouchUp inside onTouchDown makes each press a single toggle rather than a
            // drag.
            onTouchUp();
            GetComponent<AudioSource>().PlayOneShot(soundToggle);
        }
    }
}
