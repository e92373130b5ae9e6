/*
 * Slide of the aug model, with five states. It is attached on its rails; attachOnStop holds it
 * back at the PreAttachBounds origin; preattached and predetached move it along PreAttachBounds;
 * detached leaves it free. CheckState runs after movement each frame: losing the receiver puts an
 * attached slide on the stop, dragging back from the stop starts removal, reaching
 * PreAttachBounds' first child in -x detaches it, and reaching its origin in +x puts it on the
 * stop. Fitting needs the receiver detached and the USM attached. When released and attached, the
 * slide is either thrown back by a shot or follows the reloader's pusher point.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augSlide : DetailController
    {
        public enum State
        {
            attached,
            detached,
            preattached,
            /// <summary>
            /// preattached and predetached share the same bounds; only preattached awards attach
            /// progress when it reaches the stop.
            /// </summary>
            predetached,
            attachOnStop
        }

        public State state;

        public GameObject DetachBounds;

        public GameObject AttachBounds;

        public GameObject PreAttachBounds;

        /// <summary>
        /// Set by Fire, and cleared once the slide reaches AttachBounds' origin or on reset.
        /// </summary>
        public bool isFireback;

        public AudioClip soundConnect;

        public AudioClip soundDisconnect;

        public AudioClip soundAttach;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            this.Detach();
            this.isFireback = false;
            this.transform.localEulerAngles = this.fromAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            this.Attach();
            this.isFireback = false;
            this.transform.position = this.AttachBounds.transform.GetChild(0).transform.position;
        }

        public void Attach()
        {
            this.state = State.attached;
            this.moveBoundsObj = this.AttachBounds;
            this.transform.localEulerAngles = this.fromAngle;
            this.onTouchUp();
        }

        /// <summary>
        /// Acts only from the stop or from pre-attach; in any other state it does nothing.
        /// </summary>
        public void AttachOnStop()
        {
            if (this.state == State.attachOnStop || this.state == State.preattached)
            {
                this.Attach();
            }
        }

        public void OnStop()
        {
            this.state = State.attachOnStop;
            this.moveBoundsObj = this.PreAttachBounds;
            this.transform.localEulerAngles = this.fromAngle;
            // Places the slide at PreAttachBounds' origin, the same point CheckState treats as the
            // stop.
            this.transform.position = this.PreAttachBounds.transform.position;
            this.isFireback = false;
        }

        public void PreAttach()
        {
            this.state = State.preattached;
            this.moveBoundsObj = this.PreAttachBounds;
        }

        public void PreDetach()
        {
            this.state = State.predetached;
            this.moveBoundsObj = this.PreAttachBounds;
        }

        public void Detach()
        {
            this.state = State.detached;
            this.moveBoundsObj = this.DetachBounds;
        }

        public void Fire()
        {
            // Only an attached slide can be thrown back, and the piston fires with it.
            if (this.state == State.attached)
            {
                this.isFireback = true;
                augGameCtrl.instance.pistonObj.Fire();
            }
        }

        public bool isOnBattery()
        {
            // On battery means attached and exactly at AttachBounds' first child. Vector3 == in
            // Unity compares approximately, so the forward spring must land on that point.
            return this.state == State.attached && this.transform.position == this.AttachBounds.transform.GetChild(0).transform.position;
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
            if (this.state == State.attached)
            {
                // If the receiver leaves attached state, the slide drops onto the stop.
                if (augGameCtrl.instance.receiverObj.state != augReceiver.State.attached)
                {
                    this.OnStop();
                }
            }

            if (this.state == State.attachOnStop)
            {
                if (this.touchedDown && this.getLocalMoveDirection().x < 0)
                {
                    this.PreDetach();
                }
            }

            if (this.state == State.predetached || this.state == State.preattached)
            {
                // The first child is the removal end. The return keeps the checks below from
                // acting on the new detached state in the same frame.
                if (this.transform.position == this.PreAttachBounds.transform.GetChild(0).transform.position)
                {
                    if (this.getLocalMoveDirection().x < 0)
                    {
                        this.Detach();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
                        game.moveDetachingProgress(5);
                        return;
                    }
                }

                // The origin is the stop point. Coming forward to it from either pre-state ends on
                // the stop.
                if (this.transform.position == this.PreAttachBounds.transform.position)
                {
                    if (this.getLocalMoveDirection().x > 0)
                    {
                        if (this.state == State.preattached)
                        {
                            this.GetComponent<AudioSource>().PlayOneShot(this.soundAttach);
                            game.moveAttachingProgress(2);
                        }

                        this.OnStop();
                    }
                }
            }

            if (this.state == State.detached)
            {
                if (this.getLocalMoveDirection().x > 0)
                {
                    if (this.isPointCollidesFromCamera(this.PreAttachBounds.transform.GetChild(0).GetComponent<Collider>(), this.gameObject.transform.position))
                    {
                        // Fitting needs the receiver removed and the USM in place.
                        if (augGameCtrl.instance.receiverObj.state == augReceiver.State.detached && augGameCtrl.instance.usmObj.state == augUSM.State.attached)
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
                else
                {
                    // Every non-detached state is dragged at fromAngle, limited by the current
                    // moveBoundsObj.
                    this.deltaMove(this.fromAngle);
                }
            }
            else if (this.state == State.attached)
            {
                GameObject pusherPoint = augGameCtrl.instance.reloaderObj.SlidePusherPoint;

                if (this.isFireback)
                {
                    // Thrown back along +right at 35 units per second times game.TimeScale until
                    // the slide reaches AttachBounds' origin.
                    this.springMove(this.transform.right * Time.deltaTime * 35 * game.TimeScale, this.fromAngle);
                    if (this.transform.position == this.AttachBounds.transform.position)
                    {
                        this.isFireback = false;
                    }
                }
                else
                {
                    // the reloader's pusher holds the slide from the front: it pushes it back, and the spring
                    // brings the slide forward no further than the pusher
                    float gap = -this.getLocalRelativePosition(pusherPoint.transform.position, this.transform.position).x;
                    // A negative gap means the pusher point is on the slide's rear side, so the
                    // slide is moved straight to it. Otherwise it steps toward the first child by
                    // at most gap. For example, with deltaTime 0.02 and TimeScale 1 the step is
                    // 0.3, but a gap of 0.1 limits it to 0.1, so the slide stops at the pusher.
                    if (gap < 0)
                    {
                        this.springMove(pusherPoint.transform.position - this.transform.position, this.fromAngle);
                    }
                    else if (this.transform.position != this.AttachBounds.transform.GetChild(0).transform.position)
                    {
                        this.springMove(-this.transform.right * Mathf.Min(Time.deltaTime * 15 * game.TimeScale, gap), this.fromAngle);
                    }
                }
            }

            this.CheckState();
        }
    }
}
