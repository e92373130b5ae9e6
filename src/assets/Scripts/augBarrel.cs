/*
 * A touch-driven part with four states: attached, a rotate leg, a slide leg and detached. onUpdate
 * drags, slides or rotates it depending on state. CheckState then reads rotation progress on axis
 * 0 and the position against AttachBounds and its first child to change state, report progress and
 * play sounds. augBarrelLock calls Unlock to jump straight into the rotate leg. Reattaching from
 * detached also requires augGameCtrl's receiver to be attached.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class augBarrel : DetailController
    {
        public enum State
        {
            attached,
            preattach_rotate,
            preattach_move,
            detached
        }

        public State state;
        public GameObject DetachBounds;
        public GameObject AttachBounds;

        public AudioClip soundAttach;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundUnlock;

        /// <summary>
        /// fromAngle turned 30 degrees further on x.
        /// </summary>
        private Vector3 unlockAngle;
        /// <summary>
        /// The target x angle that a drag builds up in the rotate leg; it is kept between
        /// fromAngle.x and toAngle.x.
        /// </summary>
        Vector3 currentAngle = Vector3.zero;

        public override void onStart()
        {
            base.onStart();
            unlockAngle = fromAngle;
            unlockAngle.x += 30;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            Detach();
            // The rotation is reset after detaching, so a loose part starts from fromAngle.
            transform.localEulerAngles = fromAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            Attach();
            transform.localEulerAngles = fromAngle;
            transform.position = AttachBounds.transform.position;
        }

        /// <summary>
        /// Every non-detached state uses AttachBounds; only the detached state switches to
        /// DetachBounds.
        /// </summary>
        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = AttachBounds;
            currentAngle.x = fromAngle.x;
            transform.localEulerAngles = fromAngle;
            // Re-enables the second CapsuleCollider on the object, so at least two are required.
            GetComponents<CapsuleCollider>()[1].enabled = true;
            // Makes the body kinematic again, because the state is already attached when onTouchUp
            // runs.
            onTouchUp();
        }

        public void Unlock()
        {
            PreAttachRotate();
            transform.localEulerAngles = unlockAngle;
            // Starts the drag target at the unlock angle, so rotation continues from 30 degrees
            // in.
            currentAngle = unlockAngle;
            GetComponent<AudioSource>().PlayOneShot(soundUnlock);
        }

        public void PreAttachRotate()
        {
            state = State.preattach_rotate;
            moveBoundsObj = AttachBounds;
        }
        public void PreAttachMove()
        {
            state = State.preattach_move;
            moveBoundsObj = AttachBounds;
            // Sets the rotation target to the far end, matching the fully turned pose of the slide
            // leg.
            currentAngle.x = toAngle.x;
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = DetachBounds;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        void CheckState()
        {
            // When attached, once rotation passes 10% while moving -x, the rotate leg begins.
            if (state == State.attached && getFromToAnglePercentRotation(0) > 0.1f)
            {
                if (getLocalMoveDirection().x < 0)
                {
                    PreAttachRotate();
                }
            }

            // In the rotate leg, above 90% rotation with -x movement the part starts sliding.
            // Below 10% with +x movement it reattaches and reports attaching step 4.
            if (state == State.preattach_rotate)
            {
                if (getFromToAnglePercentRotation(0) > 0.9f)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        PreAttachMove();
                    }
                }
                if (getFromToAnglePercentRotation(0) < 0.1f)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        Attach();
                        game.moveAttachingProgress(4);
                        GetComponent<AudioSource>().PlayOneShot(this.soundAttach);
                    }
                }
            }
            if (state == State.preattach_move)
            {
                // In the slide leg, at AttachBounds moving +x returns to rotating; at the first
                // child moving -x detaches and reports step 3.
                if (transform.position == AttachBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        PreAttachRotate();
                    }
                }
                if (transform.position == AttachBounds.transform.GetChild(0).transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        Detach();
                        game.moveDetachingProgress(3);
                        GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
                    }
                }
            }
            if (state == State.detached)
            {
                // Connecting needs a +x drag onto the first child's collider as seen from the
                // camera, with the receiver attached.
                if (getLocalMoveDirection().x > 0 && isPointCollidesFromCamera(AttachBounds.transform.GetChild(0).GetComponent<Collider>(), gameObject.transform.position) && augGameCtrl.instance.receiverObj.state == augReceiver.State.attached)
                {
                    PreAttachMove();
                    GetComponent<AudioSource>().PlayOneShot(this.soundConnect);
                }
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(fromAngle);
                }
                if (state == State.preattach_move)
                {
                    deltaMove(toAngle);
                }
                if (state == State.preattach_rotate)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        // Mathf.Lerp clamps t to 1, so this adds 180 times deltaTime; at 60 fps
                        // that is about 3 degrees per frame.
                        currentAngle.x = Mathf.Lerp(currentAngle.x, currentAngle.x + 180.0f, Time.deltaTime);
                    }
                    if (getLocalMoveDirection().x > 0)
                    {
                        currentAngle.x = Mathf.Lerp(currentAngle.x, currentAngle.x - 180.0f, Time.deltaTime);
                    }
                    currentAngle.x = Mathf.Clamp(currentAngle.x, fromAngle.x, toAngle.x);
                    SpringRotate(360.0f * Time.deltaTime, currentAngle);
                }
            }
            else
            {
                // Only the attached state springs back when released; the other states hold their
                // pose.
                if (state == State.attached)
                {
                    SpringRotate(360.0f * Time.deltaTime, fromAngle);
                }
            }

            CheckState();
        }
    }
}
