/*
 * Models a three-position safety selector (single, multi, hold). Each frame it sets toAngle from
 * the ZatvornayaRama state and snaps its state to whichever detent angle is nearest. It then
 * rotates with the touch, or springs to that detent when released. Each detent change clicks, and
 * reaching hold adds attaching progress. Kryuchok reads this state to pick its fromAngle and fire
 * mode.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Predohranitel : DetailController
    {
        public override void onStart()
        {
            base.onStart();

            GetComponent<AudioSource>().clip = SoundOnPosition;

            // singleAngle and holdAngle are overwritten from fromAngle and toAngle at start;
            // multiAngle and preholdAngle keep their inspector values.
            singleAngle = fromAngle;
            holdAngle = toAngle;
        }

        public State state;

        public Vector3 singleAngle;
        public Vector3 multiAngle;
        public Vector3 preholdAngle;
        public Vector3 holdAngle;

        public ZatvornayaRama ZatvornayaRamaObj;

        public AudioClip SoundOnPosition;

        /// <summary>
        /// The spring target used when the selector is released; it follows the nearest detent.
        /// </summary>
        private Vector3 stateAngle;

        public enum State
        {
            single = 0,
            multi = 1,
            hold = 2
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            Single();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            Hold();
        }

        /// <summary>
        /// Single, Multi and Hold set the angle directly and make no sound, unlike a detent change
        /// found by calcStateAngle.
        /// </summary>
        public void Single()
        {
            gameObject.transform.localEulerAngles = singleAngle;
            stateAngle = singleAngle;
            state = State.single;
        }

        public void Multi()
        {
            gameObject.transform.localEulerAngles = multiAngle;
            stateAngle = multiAngle;
            state = State.multi;
        }

        public void Hold()
        {
            gameObject.transform.localEulerAngles = holdAngle;
            stateAngle = holdAngle;
            state = State.hold;
        }



        public override void onUpdate()
        {

            base.onUpdate();

            // Only toAngle changes here: it becomes preholdAngle while the frame is in
            // attached_reload, and holdAngle otherwise.
            if (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_reload)
            {
                toAngle = preholdAngle;
            }
            else
            {
                toAngle = holdAngle;
            }

            calcStateAngle();

            if (touchedDown)
            {

                Rotate();

            }
            else {
                SpringRotate(360 * Time.deltaTime, stateAngle);
            }

        }

        /// <summary>
        /// Picks the detent nearest the current Y angle, and on a change switches state and target
        /// and plays a click. Ties go to single, then multi, then hold. With single 0, multi 30,
        /// hold 90 and y = 40, the distances are 40, 10 and 50, so multi wins. Distances are plain
        /// differences of 0..360 angles, with no wraparound.
        /// </summary>
        private void calcStateAngle()
        {
            float d1 = Mathf.Abs(gameObject.transform.localEulerAngles.y - singleAngle.y);
            float d2 = Mathf.Abs(gameObject.transform.localEulerAngles.y - multiAngle.y);
            float d3 = Mathf.Abs(gameObject.transform.localEulerAngles.y - holdAngle.y);
            float d = Mathf.Min(Mathf.Min(d1, d2), d3);
            if (d == d1 && state != State.single)
            {
                state = State.single;
                stateAngle = singleAngle;

                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
            else if (d == d2 && state != State.multi)
            {
                state = State.multi;
                stateAngle = multiAngle;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
            else if (d == d3 && state != State.hold)
            {
                state = State.hold;
                stateAngle = holdAngle;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);

                // Only reaching hold by turning adds attaching progress; Hold() does not.
                game.moveAttachingProgress(6);
            }
        }
    }
}
