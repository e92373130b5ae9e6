/*
 * Models a removable part that is dragged by touch through three states: detached, preattached and
 * attached. Each frame onUpdate moves the part while it is touched and then calls CheckState.
 * CheckState switches state when the part sits exactly on a bounds object and is moving in a given
 * direction along its local z axis, and it plays a matching sound. Each state chooses which bounds
 * object limits movement through moveBoundsObj. Attach and Detach report progress steps 5 and 4 to
 * the APSGameController.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class APB_priklad : DetailController {
        public enum State { attached, preattached, detached }
        /// <summary>
        /// Read every frame by onUpdate and CheckState to pick how the part moves and which
        /// transitions are possible.
        /// </summary>
        public State state;

        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundAttach;
        public AudioClip soundDetach;

        /// <summary>
        /// Only the positions of these objects are used, and they are compared with
        /// transform.position. The first child of preAttachedBounds marks the far end of the
        /// pulled-out travel.
        /// </summary>
        public GameObject attachedBounds;
        public GameObject preAttachedBounds;
        public GameObject detachedBounds;

        public override void onStart() {
            base.onStart();
        }

        public override void onAllDetach() {
            base.onAllDetach();
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }

        public override void onAllAttach() {
            base.onAllAttach();
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }

        public void Attach() {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            // Snapping onto attachedBounds makes the position checks in CheckState match right
            // away.
            transform.position = attachedBounds.transform.position;
            transform.localEulerAngles = fromAngle;
            // Because the state is no longer detached, this call makes the Rigidbody kinematic.
            onTouchUp();
            ((APSGameController)game).moveAttachingProgress(5);
        }

        public void Preattach() {
            state = State.preattached;
            moveBoundsObj = preAttachedBounds;
        }

        public void Detach() {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            ((APSGameController)game).moveDetachingProgress(4);
        }

        public override void onTouchUp() {
            base.onTouchUp();
            if (state != State.detached) {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        void CheckState() {
            if (state == State.attached) {
                // Unity's Vector3 == is an approximate comparison, so the part has to be pushed
                // onto the bounds point itself. Only a pull toward negative local z releases it
                // there.
                if (touchedDown && transform.position == preAttachedBounds.transform.position) {
                    if (getLocalMoveDirection().z < 0) {
                        Preattach();
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    }
                }
                // When the part is released away from its seat while still attached, springMove
                // moves it along the parent's forward axis, scaled by frame time, and uses
                // fromAngle.
                if (!touchedDown && transform.position != attachedBounds.transform.position) {
                    springMove(transform.parent.forward * Time.deltaTime, fromAngle);
                }
            }

            if (state == State.preattached) {
                if (transform.position == preAttachedBounds.transform.position) {
                    if (getLocalMoveDirection().z > 0) {
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                        Attach();
                    }
                }

                // Reaching the child point while moving toward negative z takes the part off
                // completely.
                if (transform.position == preAttachedBounds.transform.GetChild(0).transform.position) {
                    if (getLocalMoveDirection().z < 0) {
                        GetComponent<AudioSource>().PlayOneShot(soundDetach);
                        Detach();
                    }
                }
            }

            if (state == State.detached) {
                // A detached part reconnects only when it moves toward positive z and its position
                // hits the collider on the first child of preAttachedBounds, as tested from the
                // camera.
                if (getLocalMoveDirection().z > 0 && isPointCollidesFromCamera(preAttachedBounds.transform.GetChild(0).GetComponent<Collider>(), gameObject.transform.position)) {
                    Preattach();
                    GetComponent<AudioSource>().PlayOneShot(soundConnect);
                }
            }
        }

        public override void onUpdate() {
            base.onUpdate();
            // Movement happens only while the part is touched, but CheckState runs every frame, so
            // the spring return in the attached state also works after release.
            if (touchedDown) {
                if (state == State.detached) {
                    freeMove(toAngle);
                } else {
                    deltaMove(fromAngle);
                }
            }
            CheckState();
        }
    }
}
