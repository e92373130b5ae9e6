/*
 * Drives a spring-loaded pusher that slides between a rest point and a pushed point and, on
 * reaching the pushed point, pushes out an attached VOG25 grenade. Each frame onUpdate moves the
 * part either by touch or back toward rest, then CheckState compares positions to step a released,
 * middle, pushed cycle and plays a sound on each arrival. The grenade reference comes from the
 * game controller in onStart, which has to run before the first onUpdate.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74GP30Pusher : DetailController {
        public enum State { pushed, middle, released };
        public State state = State.released;
        public AudioClip soundPush;
        public AudioClip soundRelease;

        private AKS74GP30VOG25 VOG25Obj;

        public override void onStart() {
            base.onStart();
            VOG25Obj = ((AKS74GameController)game).VOG25Obj;
        }

        /// <summary>
        /// The four checks run in sequence within one call, so a part that jumps from rest straight
        /// to the pushed point in one frame goes released, middle, pushed at once and still fires;
        /// Unity's Vector3 == compares approximately, so the part must actually reach each point.
        /// </summary>
        private void CheckState() {
            if ((state == State.released) && (transform.position != moveBoundsObj.transform.position)) {
                state = State.middle;
            }
            if ((state == State.middle) && (transform.position == moveBoundsObj.transform.position)) {
                state = State.released;
                GetComponent<AudioSource>().PlayOneShot(soundRelease);
            }
            if ((state == State.middle) && (transform.position == moveBoundsObj.transform.GetChild(0).transform.position)) {
                state = State.pushed;
                GetComponent<AudioSource>().PlayOneShot(soundPush);
                // The push happens only on the middle-to-pushed step, so one stroke pushes at most
                // once.
                PushVOG25();
            }
            if ((state == State.pushed) && (transform.position != moveBoundsObj.transform.GetChild(0).transform.position)) {
                state = State.middle;
            }

        }

        private void PushVOG25() {
            // With no grenade attached the push sound still plays but nothing moves.
            if (VOG25Obj.state == AKS74GP30VOG25.State.attached) {
                VOG25Obj.BushByGP30Pusher();
            }
        }

        public override void onUpdate() {
            base.onUpdate();
            if (touchedDown) {
                deltaMove(fromAngle);
            }
            else {
                // At 60 fps the step handed to springMove is the parent's right axis times about
                // 0.167.
                if (transform.position != moveBoundsObj.transform.position)
                    springMove(transform.parent.right * Time.deltaTime * 10, fromAngle);
            }
            CheckState();
        }
    }
}
