/*
 * Handles a scope that starts attached and moves between detached, attached_move and attached.
 * Unlike the grenade it keeps predetachedBounds as the move limit while sliding and while seated,
 * its first child being the seat point. Attaching needs the scope turned to toAngle.y and the
 * stock opened, and the PSO flag is opened whenever the scope is not seated and closed when it
 * seats. Here dragging toward local -x moves toward the seat.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74PSO : DetailController {
        public enum State { detached, attached_move, attached };
        public State state = State.attached;
        public GameObject detachedBounds;
        public GameObject predetachedBounds;

        private VSSPSOFlag PsoFlagObj;
        private AKS74Priklad PrikladObj;

        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundAttach;
        public AudioClip soundDetach;

        public override void onStart() {
            base.onStart();
            PsoFlagObj = ((AKS74GameController)game).PSOFlag;
            PrikladObj = ((AKS74GameController)game).PrikladObj;
        }

        /// <summary>
        /// Detaching all sets the state and frees physics so the scope falls.
        /// </summary>
        public override void onAllDetach() {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach() {
            // Attaching all seats it at once and keeps it kinematic.
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public void Detach() {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            PsoFlagObj.Open();
        }
        public void AttachMove() {
            state = State.attached_move;
            moveBoundsObj = predetachedBounds;
            PsoFlagObj.Open();
        }
        public void Attach() {
            state = State.attached;
            moveBoundsObj = predetachedBounds;
            // Snaps angle and position to the seat, closes the flag, and onTouchUp then makes it
            // kinematic.
            gameObject.transform.localEulerAngles = fromAngle;
            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
            PsoFlagObj.Close();
            onTouchUp();
        }
        void CheckState()
        {
            if (state == State.detached)
            {
                if (getLocalMoveDirection().x < 0 && (isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position)))
                {
                    // Rounding lets a float angle such as 89.6 match a toAngle.y of 90.
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y && PrikladObj.state == AKS74Priklad.State.opened)
                    {
                        AttachMove();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }               
                }
            }

            if (state == State.attached_move)
            {
                if (getLocalMoveDirection().x > 0 && predetachedBounds.transform.position == gameObject.transform.position)
                {
                    // Sliding out or seating both need the scope at fromAngle.y.
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundDetach);
                    }
                }
                if (getLocalMoveDirection().x < 0 && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    }
                }
            }

            if (state == State.attached)
            {
                // Any drag toward +x off the seat point unseats it.
                if (getLocalMoveDirection().x > 0 && predetachedBounds.transform.GetChild(0).transform.position != gameObject.transform.position)
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                }
            }
        }

        public override void onTouchUp() {
            base.onTouchUp();

            if (state != State.detached) {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            } else {
                // Re-running Detach on release restores the detached bounds and opens the flag
                // again.
                Detach();
            }
        }
        public override void onUpdate() {
            base.onUpdate();
            if (touchedDown) {
                // A detached scope moves freely at toAngle; any other state slides within bounds
                // at fromAngle, and with no touch it is not moved.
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
