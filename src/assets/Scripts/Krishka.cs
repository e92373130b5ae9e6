/*
 * Models a detachable cover as a four-state machine (detached, attached_move, attached_rotate,
 * attached) that onUpdate drives each frame. While touched, it moves freely when detached, slides
 * within its bound in attached_move and rotates otherwise. When untouched and attached, it springs
 * back to toAngle. CheckState then compares the drag direction, exact positions and rounded Y
 * angles to step between states, swapping moveBoundsObj and playing sounds. Final seating waits
 * for the linked Prujina to be attached, and a touch that ends outside attached drops the part
 * back to detached.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Krishka : DetailController
    {
        public override void onStart()
        {
            base.onStart();
        }

        /// <summary>
        /// detachedBounds becomes moveBoundsObj only while detached; predetachedBounds is used in
        /// every other state, and its first child marks the seated position.
        /// </summary>
        public GameObject detachedBounds;
        public GameObject predetachedBounds;

        public Prujina PrujinaObj;

        public State state = State.attached;
        public AudioClip soundAttach;
        public AudioClip soundDetach;
        public AudioClip soundPreattach;
        public AudioClip soundPredetach;

        public enum State
        {
            detached = 0,
            attached_move = 1,
            attached_rotate = 2,
            attached = 3
        }


        public override void onAllDetach()
        {
            Detach();

            // Detach itself leaves physics alone, so the rigidbody is made non-kinematic here to
            // let physics move the part.
            gameObject.GetComponent<Rigidbody>().isKinematic = false;


            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            Attach();

            gameObject.GetComponent<Rigidbody>().isKinematic = true;

            base.onAllAttach();
        }

        /// <summary>
        /// onTouchUp also reaches this whenever a touch ends outside attached, so the detaching
        /// progress call runs on each such release.
        /// </summary>
        public virtual void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            game.moveDetachingProgress(5);
        }

        public void AttachMove()
        {
            state = State.attached_move;
            moveBoundsObj = predetachedBounds;
        }

        public void AttachRotate()
        {
            state = State.attached_rotate;
            moveBoundsObj = predetachedBounds;
        }

        public virtual void Attach()
        {
            state = State.attached;
            moveBoundsObj = predetachedBounds;
            // Attach snaps rotation to toAngle and position to the seated point. The onTouchUp
            // call then sees the attached state and makes the rigidbody kinematic.
            gameObject.transform.localEulerAngles = toAngle;

            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
            onTouchUp();
            game.moveAttachingProgress(5);
        }

        /// <summary>
        /// Each transition needs a drag direction from getLocalMoveDirection plus an exact position
        /// or a rounded Y angle. Rounded angles are compared with float fields, so they match only
        /// when those fields hold whole degrees.
        /// </summary>
        private void CheckState()
        {

            if (state == State.detached)
            {
                if (getLocalMoveDirection().x < 0
                    && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {

                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                    {
                        AttachMove();
                        // Returning stops the new attached_move state from being tested again in
                        // the same frame.
                        return;
                    }

                }

            }

            if (state == State.attached_move)
            {
                if (getLocalMoveDirection().x > 0)
                {
                    // Backing out needs a +x and +z drag, the part exactly on predetachedBounds,
                    // and the angle at fromAngle.
                    if (getLocalMoveDirection().z > 0
                        && predetachedBounds.transform.position == gameObject.transform.position)
                    {

                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                        {

                            Detach();

                            this.GetComponent<AudioSource>().PlayOneShot(soundDetach);
                        }

                    }
                }

                if (getLocalMoveDirection().x < 0
                    && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
                {
                    AttachRotate();
                    this.GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                }

            }
            else if (state == State.attached_rotate)
            {
                if (getLocalMoveDirection().x > 0)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        AttachMove();
                    }
                }
                // Seating also needs the Prujina in its attached state; otherwise the part stays
                // in attached_rotate.
                if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y
                    && PrujinaObj.state == Prujina.State.attached)
                {
                    Attach();
                    this.GetComponent<AudioSource>().PlayOneShot(soundAttach);
                }
            }
            else if (state == State.attached)
            {
                // Turning back more than 2 degrees below toAngle with a negative rotate delta
                // unseats the part. With toAngle.y = 90, y = 87.5 qualifies and 88.5 does not.
                if (gameObject.transform.localEulerAngles.y < toAngle.y - 2 && getTouchRotateDelta() < 0)
                {
                    AttachRotate();
                    this.GetComponent<AudioSource>().PlayOneShot(soundPredetach);
                }
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            if (state == State.attached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            else
            {
                Detach();
            }



        }

        public override void onUpdate()
        {

            base.onUpdate();



            // While held, the state picks the motion: freeMove at toAngle when detached, deltaMove
            // at fromAngle in attached_move, and Rotate in attached_rotate and attached.
            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(toAngle);
                }
                else if (state == State.attached_move)
                {
                    deltaMove(fromAngle);
                }
                else
                {
                    Rotate();
                }
            }
            else
            {
                if (state == State.attached)
                {
                    // Springs back at 720 degrees per second, scaled by frame time.
                    SpringRotate(720 * Time.deltaTime, toAngle);
                }
            }


            // State checks run after this frame's motion, so they see the new pose.
            CheckState();


        }
    }
}
