/*
 * Drives a sight through three states: detached and dragged freely, attached_move on the
 * predetachedBounds track, and attached. Each frame onUpdate moves the sight while it is touched,
 * then CheckState uses drag direction, exact position and rounded y-angle to change state and play
 * a clip. The linked VSSPSOFlag is opened whenever the sight is off the seat and closed only by
 * Attach. Detach and Attach report fixed values to the game's progress. CheckState is virtual, so
 * a subclass can replace the transition rules.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class VSSPSO : DetailController
    {
        public enum State
        {
            detached = 0, // вне собранной кобуры
            attached_move, // в собранной кобуре типо
            attached, // в собранной кобуре в заале
        }
        public GameObject detachedBounds;
        public GameObject predetachedBounds;
        public VSSPSOFlag PsoFlagObj;

        public State state = State.attached;

        // sound
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundAttach;
        public AudioClip soundDetach;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            // Opening the flag here and in AttachMove keeps it open the whole time the sight is
            // off its seat.
            PsoFlagObj.Open();
            game.moveDetachingProgress(3);
        }
        public void AttachMove()
        {
            state = State.attached_move;
            moveBoundsObj = predetachedBounds;
            PsoFlagObj.Open();
        }
        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = predetachedBounds;
            gameObject.transform.localEulerAngles = fromAngle;
            // The sight snaps to exactly the seated end of the track, which the attached check
            // compares with.
            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
            PsoFlagObj.Close();
            // The state is attached here, so onTouchUp only makes the rigidbody kinematic.
            onTouchUp();
            game.moveAttachingProgress(12);
        }

        /// <summary>
        /// The blocks are plain ifs, so a sight that has just entered attached_move is tested at
        /// the track ends in the same frame.
        /// </summary>
        protected virtual void CheckState()
        {
            if (state == State.detached)
            {
                // Entering the track needs motion toward negative local x, a hit on the
                // predetachedBounds collider as seen from the camera, and the sight at toAngle,
                // the angle freeMove keeps it at.
                if (getLocalMoveDirection().x < 0f
                    && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                    {
                        AttachMove();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }
                }
            }

            if (state == State.attached_move)
            {
                // At the entry end, motion toward positive x while at fromAngle takes the sight
                // off the track.
                if (getLocalMoveDirection().x > 0f && predetachedBounds.transform.position == gameObject.transform.position)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundDetach);
                    }
                }
                // At the first child's position, motion toward negative x while at fromAngle seats
                // the sight.
                if (getLocalMoveDirection().x < 0f && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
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
                // Once seated, any drag toward positive x that moves the sight off the seated
                // point unseats it.
                if (getLocalMoveDirection().x > 0f && predetachedBounds.transform.GetChild(0).transform.position != gameObject.transform.position)
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                }
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            if (state != State.detached) //  если не снят
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            } else
            {
                // Releasing a detached sight calls Detach again, which reopens the flag and
                // reports progress once more.
                Detach();
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(toAngle);
                } else 
                {
                    // Seated and track states both use deltaMove, which is how a drag from the
                    // seat can reach the unseat test in CheckState.
                    deltaMove(fromAngle);
                }
            } 

            CheckState();
        }
    }
}
