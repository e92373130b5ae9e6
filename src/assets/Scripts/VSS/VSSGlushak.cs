/*
 * Drives one part through the states detached, attached_move on the predetachedBounds track, and
 * attached, where it turns about z between fromAngle and toAngle. Each frame onUpdate moves or
 * springs the part by state and touch, then CheckState uses drag direction, exact position and
 * rounded z-angle to switch state and play a clip. Unlike the linked parts, entering the track
 * depends on no other part. Releasing the part anywhere except seated sends it back to detached.
 * Detach and Attach swap moveBoundsObj and report fixed values to the game's progress.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class VSSGlushak : DetailController
    {
        public enum State
        {
            detached = 0, // вне собранной кобуры
            attached_move, // в собранной кобуре типо
            attached, // в собранной кобуре в заале
        }
        public GameObject detachedBounds;
        public GameObject predetachedBounds;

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
            // The state is set before the rigidbody is freed, so the next onUpdate already
            // free-moves the part.
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            Attach();
            gameObject.transform.localEulerAngles = fromAngle;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            // This runs again on each release off the seat, because onTouchUp calls Detach, so the
            // same value can be reported more than once.
            game.moveDetachingProgress(4);
        }
        public void AttachMove()
        {
            state = State.attached_move;
            moveBoundsObj = predetachedBounds;
        }
        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = predetachedBounds;
            // The part snaps to exactly the first child's position, the seated end that CheckState
            // compares with.
            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
            // The state is already attached at this point, so this call only makes the rigidbody
            // kinematic.
            onTouchUp();
            game.moveAttachingProgress(11);
        }

        /// <summary>
        /// The blocks are plain ifs, so a part that has just entered attached_move is tested for
        /// the track ends in the same frame.
        /// </summary>
        private void CheckState()
        {
            if (state == State.detached)
            {
                // The track is entered by moving toward positive local x while the position hits
                // the predetachedBounds collider as seen from the camera and the part is held at
                // fromAngle.
                if (getLocalMoveDirection().x > 0f
                    && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.z) == fromAngle.z)
                    {
                        AttachMove();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }
                }
            }

            if (state == State.attached_move)
            {
                // At the entry end, motion toward negative x while at toAngle takes the part off
                // the track.
                if (getLocalMoveDirection().x < 0f && predetachedBounds.transform.position == gameObject.transform.position)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.z) == toAngle.z)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundDetach);
                    }
                }
                // At the first child's position, motion toward positive x while at toAngle seats
                // it.
                if (getLocalMoveDirection().x > 0f && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.z) == toAngle.z)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    }
                }
            }


            // Unseating needs three things together: a touch, the part turned fully to toAngle,
            // and a pull toward negative x.
            if (state == State.attached && touchedDown)
            {
                if (Mathf.Round(gameObject.transform.localEulerAngles.z) == toAngle.z)
                {
                    if (getLocalMoveDirection().x < 0f)
                    {
                        AttachMove();
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    }
                }
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            // Any state short of seated ends in detached, so a part let go midway along the track
            // drops off it.
            if (state != State.attached)//  если не вставлен
            {
                Detach();
            } else
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            // Motion is applied before CheckState each frame.
            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(fromAngle);
                } else if (state == State.attached_move)
                {
                    deltaMove(toAngle);
                } else if (state == State.attached)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.z) != toAngle.z)
                    {
                        // The step is 500 times the frame time, about 8.3 at 60 frames per second.
                        SpringRotate(500f * Time.deltaTime, toAngle);
                    }
                }
            } else
            {
                if (state == State.attached)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.z) != fromAngle.z)
                    {
                        // A seated part that is released springs back to fromAngle, so it has to
                        // be held and turned to toAngle again before it can be unseated.
                        SpringRotate(500f * Time.deltaTime, fromAngle);
                    }
                }
               
            }

            CheckState();
        }
    }
}
