/*
 * Models a return spring with five states, running from detached through preattached and
 * preattached_rotate to attached_unlock and attached. Each frame, onUpdate moves, slides or
 * rotates it with the touch, or springs it when released. CheckState then advances the state from
 * drag direction, exact positions and rounded angles, and springScaleAnimation places
 * VozvratPinPos. State changes set moveBoundsObj and the radius of a second capsule collider, and
 * they depend on the Krishka being detached and the ZatvornayaRama being attached or blocked.
 * Releasing the spring at the exit point pushes it out with a physics force.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Prujina : DetailController
    {
        public override void onStart()
        {
            base.onStart();
        }

        public GameObject detachedBounds;
        public GameObject preattachedBounds;
        public GameObject attachedBounds;

        public Krishka KrishkaObj;
        public ZatvornayaRama ZatvornayaRamaObj;

        /// <summary>
        /// SpringLengthBounds and ZatvornayaRamaSpringEndPos decide where VozvratPinPos is placed
        /// each frame.
        /// </summary>
        public Transform SpringLengthBounds;
        public Transform ZatvornayaRamaSpringEndPos;
        public Transform VozvratPinPos;

        public State state = State.attached;

        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundRemove;
        public AudioClip soundPreattach;

        public enum State
        {
            detached = 0,
            preattached = 1,
            preattached_rotate = 2,
            attached_unlock = 3,
            attached = 4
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

        /// <summary>
        /// Used when the touch ends at the exit point: it detaches the spring, hands it to physics,
        /// and pushes it along the parent's right axis with force 100.
        /// </summary>
        private void DetachBySpring()
        {
            Detach();

            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            gameObject.GetComponent<Rigidbody>().AddForceAtPosition(transform.parent.right * 100, gameObject.transform.position);

            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0.2f;
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;

            // Index 1 needs a second CapsuleCollider on this object. Its radius is 0.2 in detached
            // and preattached, and 0 in the three inner states.
            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0.2f;
        }

        public void PreAttach()
        {
            state = State.preattached;
            moveBoundsObj = preattachedBounds;

            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0.2f;

            // Pre-attaching turns a blocked bolt frame back to attached.
            if (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked)
            {
                ZatvornayaRamaObj.Attach();
            }
        }

        public void PreAttachRotate()
        {
            state = State.preattached_rotate;
            moveBoundsObj = preattachedBounds;
            // Jumps to attachedBounds' own position, the point that the unlock and preattached
            // checks compare against.
            gameObject.transform.position = attachedBounds.transform.position;

            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0;
        }

        public void AttachUnlock()
        {
            state = State.attached_unlock;
            moveBoundsObj = attachedBounds;

            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0;
        }

        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            gameObject.transform.localEulerAngles = toAngle;
            gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
            game.moveAttachingProgress(4);

            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0f;

        }

        private void CheckState()
        {

            if (state == State.attached)
            {
                // Any -x drag away from the seated point unlocks the spring; returning keeps the
                // unlock branch from running in the same frame.
                if (getLocalMoveDirection().x < 0
                    && gameObject.transform.position != attachedBounds.transform.GetChild(0).transform.position)
                {

                    AttachUnlock();

                    this.GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    return;
                }
            }

            if (state == State.attached_unlock)
            {
                // Either a +x drag or a released touch re-seats the spring if it is back on the
                // seated point.
                if (getLocalMoveDirection().x > 0
                    || !touchedDown)
                {
                    if (gameObject.transform.position
                        == attachedBounds.transform.GetChild(0).transform.position)
                    {
                        Attach();

                        this.GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }

                }

                // Rotating out needs a +z drag, the Krishka already detached, and the spring
                // exactly at attachedBounds.
                if (getLocalMoveDirection().z > 0 && KrishkaObj.state == Krishka.State.detached
                    && attachedBounds.transform.position == gameObject.transform.position)
                {
                    PreAttachRotate();
                }
            }
            else if (state == State.preattached_rotate)
            {
                // Either a -z drag or a released touch returns it to attached_unlock once the
                // rounded angle reaches toAngle.
                if (getLocalMoveDirection().z < 0
                    || !touchedDown)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                    {
                        AttachUnlock();
                    }
                }
                if (getLocalMoveDirection().x > 0 && getLocalMoveDirection().z > 0)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        PreAttach();
                    }
                }

            }
            else if (state == State.preattached)
            {

                // A -x and -z drag onto attachedBounds' position starts the rotation step.
                if (getLocalMoveDirection().x < 0 && getLocalMoveDirection().z < 0
                    && attachedBounds.transform.position == gameObject.transform.position)
                {
                    PreAttachRotate();
                }
                if (getLocalMoveDirection().x > 0
                    || !touchedDown)
                {
                    if (preattachedBounds.transform.position == gameObject.transform.position)
                    {
                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                        {
                            // A drag out detaches the spring in place, while letting go at the
                            // exit point launches it through DetachBySpring. Both report detaching
                            // progress 6.
                            if (touchedDown)
                            {
                                Detach();
                            }
                            else
                            {
                                DetachBySpring();
                            }
                            this.GetComponent<AudioSource>().PlayOneShot(soundRemove);
                            game.moveDetachingProgress(6);
                        }
                    }
                }
            }
            else if (state == State.detached)
            {
                // Inserting needs a -x drag, the bolt frame attached or blocked, the spring over
                // preattachedBounds' collider, and the angle at toAngle.
                if (getLocalMoveDirection().x < 0 && (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached || ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked))
                {
                    if (isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                    {
                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                        {
                            PreAttach();

                            this.GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                        }
                    }
                }
            }


        }



        public override void onTouchUp()
        {
            base.onTouchUp();

            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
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
                }
                else if (state == State.preattached)
                {
                    deltaMove(fromAngle);
                }
                else if (state == State.preattached_rotate)
                {
                    Rotate();
                }
                else
                {
                    deltaMove(toAngle);
                }

            }
            else
            {
                // When released, attached_unlock and preattached are moved with springMove along
                // the parent's right axis at 10 units per second, using toAngle and fromAngle
                // respectively; preattached_rotate springs to toAngle.
                if (state == State.attached_unlock)
                {
                    springMove(transform.parent.right * Time.deltaTime * 10, toAngle);
                }
                if (state == State.preattached)
                {
                    springMove(transform.parent.right * Time.deltaTime * 10, fromAngle);
                }
                if (state == State.preattached_rotate)
                {
                    SpringRotate(720 * Time.deltaTime, toAngle);
                }
            }
            CheckState();

            // Runs after CheckState, so the pin follows the spring's final position for this
            // frame.
            springScaleAnimation();

        }

        /// <summary>
        /// While the spring is not detached, VozvratPinPos goes to the bolt frame's spring end when
        /// getLocalRelativePosition of the two points gives a negative x, and is then held within
        /// its own DetailController bounds. Otherwise, and always when detached, it sits at
        /// SpringLengthBounds.
        /// </summary>
        private void springScaleAnimation()
        {
            if (state != State.detached)
            {
                if (getLocalRelativePosition(SpringLengthBounds.position, ZatvornayaRamaSpringEndPos.position).x < 0)
                {
                    VozvratPinPos.position = ZatvornayaRamaSpringEndPos.position;
                    VozvratPinPos.gameObject.GetComponent<DetailController>().keepInBounds();

                }
                else
                {
                    VozvratPinPos.position = SpringLengthBounds.position;
                }
            }
            else
            {
                VozvratPinPos.position = SpringLengthBounds.position;
            }
        }
    }
}
