/*
 * Moves a part through three states, detached, attached_move and attached, as the user drags it,
 * and swaps the bounds object it may move within at each change. onUpdate moves it while touched:
 * freely when detached, and by deltaMove with fromAngle otherwise. It then calls CheckState on
 * every update, which tests drag direction and position for a transition and plays the matching
 * sound. Joining requires setConnectPoint(true) and GP30Obj detached. Releasing before the part is
 * fully attached returns it to detached.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74Bayonet : DetailController {
        public GameObject detachedBounds;
        public GameObject preattachedBounds;
        public GameObject attachedBounds;
        public AudioClip soundAttach;
        public AudioClip soundDetach;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public enum State { detached, attached_move, attached };
        public State state = State.detached;

        private bool isConnectPoint;
        private AKS74GP30 GP30Obj;

        public override void onStart() {
            base.onStart();
            // The cast requires game to be an AKS74GameController; any other type throws
            // InvalidCastException here.
            GP30Obj = ((AKS74GameController)game).GP30Obj;
        }

        public override void onAllDetach() {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach() {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllAttach();
        }

        public void setConnectPoint(bool isConnect) {
            isConnectPoint = isConnect;
        }

        public void Detach() {
            state = State.detached;
            moveBoundsObj = detachedBounds;
        }
        public void AttachMove() {
            state = State.attached_move;
            moveBoundsObj = preattachedBounds;
        }
        public void Attach() {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            // Snaps rotation to fromAngle, the same angle deltaMove uses while joined.
            gameObject.transform.localEulerAngles = fromAngle;
        }

        void CheckState()
        {
            if (state == State.detached)
            {
                // Entry also requires the position inside preattachedBounds as seen from the
                // camera. The three blocks are plain ifs, not else-ifs, so a state set in one
                // block is tested by the next block in the same call.
                if (getLocalMoveDirection().x > 0 && isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), gameObject.transform.position) && isConnectPoint && (GP30Obj.state == AKS74GP30.State.detached))
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundConnect);
                }
            }

            if (state == State.attached_move)
            {
                // Unity's Vector3 == allows only a tiny tolerance, so these tests pass only when
                // the part sits on the bounds object's position.
                if (getLocalMoveDirection().x < 0 && preattachedBounds.transform.position == gameObject.transform.position)
                {
                    Detach();
                    GetComponent<AudioSource>().PlayOneShot(soundDetach);
                }
                if ((attachedBounds.transform.position == gameObject.transform.position))
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    }
                }
            }

            if (state == State.attached)
            {
                if (getLocalMoveDirection().x < 0 && attachedBounds.transform.position == gameObject.transform.position)
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                }
            }
        }
        public override void onTouchUp() {
            base.onTouchUp();
            if (state == State.attached) {
                // Only a fully attached part is made kinematic on release. onAllDetach and
                // onAllAttach make it non-kinematic again.
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            else {
                Detach();
            }
        }
        public override void onUpdate() {
            base.onUpdate();
            if (touchedDown) {
                switch (state) {
                    case (State.detached):
                        freeMove(toAngle);
                        break;
                    default:
                        deltaMove(fromAngle);
                        break;
                }
            }
            CheckState();
        }
    }
}
