/*
 * Runs the underbarrel launcher through detached, sliding and attached states, each with its own
 * bounds object limiting the drag. While the launcher is held, onUpdate moves it. When released in
 * the attached state, it springs along the parent's right axis to the seated point. CheckState
 * then changes state from the drag direction and the exact position against the bounds objects,
 * and plays a sound for each change. Detaching mid-slide also pulls off a grenade that is itself
 * mid-slide, through VOG25Obj.DetachByGP30.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74GP30 : DetailController {
        public GameObject detachedBounds;
        public GameObject preattachedBounds;
        public GameObject attachedBounds;
        public AudioClip soundAttach;
        public AudioClip soundDetach;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public enum State { detached, attached_move, attached };
        public State state = State.attached;

        /// <summary>
        /// The bayonet must be off before attaching, and the grenade is removed along with a
        /// half-removed launcher.
        /// </summary>
        private AKS74Bayonet BayonetObj;
        private AKS74GP30VOG25 VOG25Obj;

        public override void onStart() {
            base.onStart();
            BayonetObj = ((AKS74GameController)game).BayonetObj;
            VOG25Obj = ((AKS74GameController)game).VOG25Obj;
        }

        public override void onAllDetach() {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }


        public override void onAllAttach() {
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }
        /// <summary>
        /// The grenade is detached too only when both it and this launcher are mid-slide.
        /// </summary>
        public void Detach() {
            if ((state == State.attached_move) && (VOG25Obj.state == AKS74GP30VOG25.State.attached_move)) {
                VOG25Obj.DetachByGP30();
            }
            state = State.detached;
            moveBoundsObj = detachedBounds;
        }
        public void AttachMove() {
            state = State.attached_move;
            moveBoundsObj = preattachedBounds;
        }
        /// <summary>
        /// Attached limits dragging to attachedBounds and resets the rotation to fromAngle.
        /// </summary>
        public void Attach() {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            gameObject.transform.localEulerAngles = fromAngle; 
        }

        void CheckState()
        {
            if (state == State.detached)
            {
                // Entering the slide needs a +x drag, a position inside preattachedBounds from the
                // camera's view, and the bayonet removed.
                if (getLocalMoveDirection().x > 0 && isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), gameObject.transform.position) && (BayonetObj.state == AKS74Bayonet.State.detached))
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundConnect);
                }
            }

            if (state == State.attached_move)
            {
                // At the start of the slide a -x drag takes the launcher off; at attachedBounds'
                // position a +x drag seats it.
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
                // Pulling toward -x from the seated position reopens the slide.
                if (getLocalMoveDirection().x < 0 && attachedBounds.transform.position == gameObject.transform.position)
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                }
            }
        }
        /// <summary>
        /// Released anywhere but attached, the launcher falls back to detached, and Detach also
        /// releases a sliding grenade.
        /// </summary>
        public override void onTouchUp() {
            base.onTouchUp();
            if (state == State.attached) {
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
                    // Both the sliding and attached states use deltaMove with fromAngle, so a
                    // seated launcher can still be dragged within attachedBounds.
                    default:
                        deltaMove(fromAngle);
                        break;
                }
            } else {
                // The attachedBounds child is the rest point; until the released part reaches it,
                // springMove pulls the part along the parent's right axis.
                if ((state == State.attached) && (gameObject.transform.position != attachedBounds.transform.GetChild(0).transform.position))
                    springMove(transform.parent.right, fromAngle);
            }
            CheckState();
        }
    }
}
