/*
 * Models a part that only slides, moving through detached, preattached and attached. When held, it
 * moves freely while detached and within its bounds otherwise. CheckState switches state when a -x
 * or +x drag brings it over the preattached collider or exactly onto a bound's position, changing
 * moveBoundsObj and playing connect or disconnect sounds. Ending a touch either seats an attached
 * part at its final point or resets a detached one.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Penal : DetailController
    {
        public override void onStart()
        {
            base.onStart();
        }



        public GameObject detachedBounds;
        /// <summary>
        /// preattachedBounds limits sliding in; attachedBounds' own position is the switch point,
        /// and its first child is the seated position.
        /// </summary>
        public GameObject preattachedBounds;
        public GameObject attachedBounds;

        public State state = State.attached;

        public AudioClip soundAttach;
        public AudioClip soundDetach;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;

        public enum State
        {
            detached = 0,
            preattached = 1,
            attached = 2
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
            game.moveDetachingProgress(3);
        }

        public void Preattach()
        {
            state = State.preattached;
            moveBoundsObj = preattachedBounds;
        }

        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            gameObject.transform.localEulerAngles = toAngle;
            gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
            game.moveAttachingProgress(8);

        }

        private void CheckState()
        {

            if (state == State.detached)
            {
                // Connecting needs only a -x drag over the preattached collider, with no angle
                // check.
                if (getLocalMoveDirection().x < 0
                    && isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {

                    Preattach();

                    this.GetComponent<AudioSource>().PlayOneShot(soundConnect);

                }
            }

            // These branches are separate ifs without returns, so the right drag and position can
            // carry the part from detached through preattached to attached in one frame.
            if (state == State.preattached)
            {
                if (getLocalMoveDirection().x < 0
                    && attachedBounds.transform.position == gameObject.transform.position)
                {
                    Attach();
                }


                if (getLocalMoveDirection().x > 0
                    && preattachedBounds.transform.position == gameObject.transform.position)
                {
                    Detach();

                    this.GetComponent<AudioSource>().PlayOneShot(soundDetach);
                }
            }

            if (state == State.attached)
            {
                if (getLocalMoveDirection().x > 0 && attachedBounds.transform.position == gameObject.transform.position)
                {
                    Preattach();

                    this.GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                }
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;

                // Releasing while attached snaps the part to the seated point and plays the attach
                // sound. Releasing while detached calls Detach again, which reports detaching
                // progress 3 once more.
                if (state == State.attached)
                {
                    gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
                    this.GetComponent<AudioSource>().PlayOneShot(soundAttach);
                }
            }
            else
            {
                Detach();
            }
        }

        public override void onUpdate()
        {

            base.onUpdate();

            // With no rotation step, a held part moves freely at fromAngle when detached and uses
            // deltaMove at toAngle in every other state.
            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(fromAngle);
                }
                else
                {
                    deltaMove(toAngle);
                }
            }

            CheckState();

        }
    }
}
