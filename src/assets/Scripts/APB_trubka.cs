/*
 * Models a part that must first be rotated and then slid out along its local x axis. While it is
 * attached, a touch rotates it toward toAngle, and a release rotates it back to fromAngle. Once
 * the part reaches toAngle, a drag toward positive x moves it into predetached. From predetached
 * it either snaps back onto attachedBounds or leaves from that object's first child. Reinsertion
 * needs the zatvor to be detached. Touching the part in its resting angle, and reattaching it,
 * both call PreOpenForTrubka on the skoba. Attach and Detach report progress steps 1 and 7.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class APB_trubka : DetailController {
        public enum State { attached, predetached, detached }
        public State state;

        public GameObject attachedBounds;
        public GameObject detachedBounds;

        /// <summary>
        /// Fetched from the game controller in onStart. CheckState and onTouchDown dereference
        /// them, so onStart has to run first.
        /// </summary>
        APS_zatvor objZatvor;
        APS_skoba objSkoba;

        public override void onStart() {
            base.onStart();
            objZatvor = ((APBGameController)game).objZatvor;
            objSkoba = ((APBGameController)game).objSkoba;
        }

        public override void onAllDetach() {
            base.onAllDetach();
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }

        public override void onAllAttach() {
            base.onAllAttach();
            Attach();
            // The angle is reset after Attach, so a forced reassembly also undoes any partial
            // rotation.
            transform.localEulerAngles = fromAngle;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }

        public void Attach() {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            transform.position = attachedBounds.transform.position;
            onTouchUp();
            ((APSGameController)game).moveAttachingProgress(1);
        }

        public void Predetach() {
            state = State.predetached;
            // Predetached keeps the attached bounds, so the part slides within the same limits it
            // had while seated.
            moveBoundsObj = attachedBounds;
        }

        public void Detach() {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            ((APSGameController)game).moveDetachingProgress(7);
        }

        public override void onTouchUp() {
            base.onTouchUp();
            if (state != State.detached) {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onTouchDown(Vector3 touch_pos, Vector3 pivot, int index) {
            base.onTouchDown(touch_pos, pivot, index);
            // localEulerAngles comes back in the range 0–360 and is rounded here. For example, 0.4
            // becomes 0, which matches a fromAngle.z of 0. A value near 359.6 rounds to 360 and
            // does not match.
            if (Mathf.Round(transform.localEulerAngles.z) == fromAngle.z) {
                objSkoba.PreOpenForTrubka();
            }
        }

        void CheckState() {
            if (state == State.attached) {
                // The part has to be fully turned to toAngle.z before a pull toward positive x
                // starts removal.
                if (touchedDown && Mathf.Round(transform.localEulerAngles.z) == toAngle.z) {
                    if (getLocalMoveDirection().x > 0) {
                        Predetach();
                    }
                }
            }

            if (state == State.predetached) {
                if (transform.position == attachedBounds.transform.position) {
                    if (getLocalMoveDirection().x < 0) {
                        Attach();
                        // Pushing the part back onto its seat also triggers the skoba's
                        // PreOpenForTrubka, just as a touch at the resting angle does.
                        objSkoba.PreOpenForTrubka();
                    }
                }
                if (transform.position == attachedBounds.transform.GetChild(0).transform.position) {
                    if (getLocalMoveDirection().x > 0) {
                        Detach();
                    }
                }
            }

            if (state == State.detached) {
                // Reinsertion is blocked while the zatvor is in any state other than detached.
                if (getLocalMoveDirection().x < 0 && objZatvor.state == APS_zatvor.State.detached && isPointCollidesFromCamera(attachedBounds.transform.GetChild(0).GetComponent<Collider>(), gameObject.transform.position)) {
                    Predetach();
                }
            }
        }

        public override void onUpdate() {
            base.onUpdate();
            if (touchedDown) {
                if (state == State.detached) {
                    freeMove(toAngle);
                }
                if (state == State.predetached) {
                    deltaMove(toAngle);
                }
                if (state == State.attached) {
                    // The step passed is 540 times deltaTime, which at 60 fps is 9 per frame.
                    // Releasing the part uses the same rate back toward fromAngle.
                    SpringRotate(540.0f * Time.deltaTime, toAngle);
                }
            } else {
                if (state == State.attached) {
                    SpringRotate(540.0f * Time.deltaTime, fromAngle);
                }
            }
            CheckState();
        }
    }
}
