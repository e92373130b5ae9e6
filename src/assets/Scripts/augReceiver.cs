/*
 * Drives a receiver through attached, preattached and detached states, each selecting its bounds
 * object. While touched, it moves freely when detached and along its bounds when preattached;
 * attached gets no touch motion here. CheckState then reads position and the local x sign of the
 * move direction. Pushing forward at the preattach origin seats the receiver, pulling back past
 * the connect point frees it, and a detached receiver over the connect point rejoins as
 * preattached if the slide is attached, attachOnStop or preattached. Attaching also notifies the
 * slide, and the receiver lock is pushed.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augReceiver : DetailController
    {
        public enum State
        {
            attached,
            preattached,
            detached
        }

        public State state;

        public GameObject DetachBounds;

        public GameObject AttachBounds;

        public GameObject PreAttachBounds;

        public GameObject ConnectPoint;

        public AudioClip soundAttach;

        public AudioClip soundConnect;

        public AudioClip soundDisconnect;

        public AudioClip soundUnlock;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            // Physics is on while detached; onTouchUp keeps the rigidbody kinematic in the other
            // states.
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            this.Detach();
            this.transform.localEulerAngles = this.fromAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            this.Attach();
            this.transform.localEulerAngles = this.fromAngle;
        }

        public void Attach()
        {
            this.state = State.attached;
            this.moveBoundsObj = this.AttachBounds;
            this.transform.localEulerAngles = this.fromAngle;
            this.transform.position = this.AttachBounds.transform.position;
            // onTouchUp turns the rigidbody kinematic now that the state is attached, and
            // AttachOnStop then notifies the slide.
            this.onTouchUp();
            augGameCtrl.instance.slideObj.AttachOnStop();
        }

        /// <summary>
        /// Called by the receiver lock. Order matters: PreAttach switches moveBoundsObj first, so
        /// the 5% placement is measured along PreAttachBounds.
        /// </summary>
        public void Unlock()
        {
            this.PreAttach();
            this.setInCurrentBoundsPercentPosition(0.05f);
            this.GetComponent<AudioSource>().PlayOneShot(this.soundUnlock);
        }

        public void PreAttach()
        {
            this.state = State.preattached;
            this.moveBoundsObj = this.PreAttachBounds;
        }

        public void Detach()
        {
            this.state = State.detached;
            this.moveBoundsObj = this.DetachBounds;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (this.state != State.detached)
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        private void CheckState()
        {
            if (this.state == State.preattached)
            {
                // Sitting at the PreAttachBounds origin, within Vector3 == tolerance, and moving
                // in positive x seats the receiver; the lock is pushed once and attach progress
                // advances by 3.
                if (this.transform.position == this.PreAttachBounds.transform.position)
                {
                    if (this.getLocalMoveDirection().x > 0)
                    {
                        this.Attach();
                        augGameCtrl.instance.receiverLockObj.PushOnce();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundAttach);
                        game.moveAttachingProgress(3);
                    }
                }

                // Zero or negative relative x to the connect point, together with backward motion,
                // detaches the receiver with detach progress 4.
                if (this.getLocalRelativePosition(this.transform.position, this.ConnectPoint.transform.position).x <= 0)
                {
                    if (this.getLocalMoveDirection().x < 0)
                    {
                        this.Detach();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
                        game.moveDetachingProgress(4);
                    }
                }
            }

            if (this.state == State.detached)
            {
                if (this.getLocalMoveDirection().x > 0)
                {
                    if (this.isPointCollidesFromCamera(this.ConnectPoint.GetComponent<Collider>(), this.gameObject.transform.position))
                    {
                        // A detached receiver reconnects only while the slide is in one of these
                        // three states.
                        if ((augGameCtrl.instance.slideObj.state == augSlide.State.attached) || (augGameCtrl.instance.slideObj.state == augSlide.State.attachOnStop) || (augGameCtrl.instance.slideObj.state == augSlide.State.preattached))
                        {
                            this.PreAttach();
                            this.GetComponent<AudioSource>().PlayOneShot(this.soundConnect);
                        }
                    }
                }
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (this.touchedDown)
            {
                if (this.state == State.detached)
                {
                    this.freeMove(this.toAngle);
                }

                if (this.state == State.preattached)
                {
                    this.deltaMove(this.fromAngle);
                }
            }

            // Runs every frame, whether or not the receiver is touched.
            this.CheckState();
        }
    }
}
