/*
 * Controls a reload handle with two modes. In onSlide it moves along onSlideBounds; in onRotate it
 * uses onRotateBounds and turns between fromAngle and toAngle. Each frame onUpdate moves it by
 * touch, or, when released, springs it back while the receiver is attached and the slide pusher
 * has caught up. CheckState then switches modes and plays sounds once per crossing using three
 * flags, and finally the hand object's x angle follows the rotation percent. Releasing past a
 * third of the rotation snaps it fully to toAngle.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augReloader : DetailController
    {
        public enum State
        {
            onSlide,
            onRotate
        }

        public State state;

        public GameObject onSlideBounds;

        public GameObject onRotateBounds;

        public GameObject handObj;

        public GameObject SlidePusherPoint;

        public AudioClip soundUp;

        public AudioClip soundReloadBack;

        public AudioClip soundReloadForward;

        /// <summary>
        /// Each sound flag is re-armed when the handle leaves its position and cleared when the
        /// sound plays, so each sound fires once per arrival.
        /// </summary>
        private bool canSoundForward;

        public bool canSoundBack;

        private bool canSoundFixedUp;

        /// <summary>
        /// Target rotation for onRotate, eased by the touch direction and clamped between
        /// fromAngle.x and toAngle.x; only its x changes.
        /// </summary>
        private Vector3 currentAngle = Vector3.zero;

        /// <summary>
        /// Holds the hand's starting x, which onUpdate overwrites every frame from the rotation
        /// percent.
        /// </summary>
        private Vector3 handAngle = Vector3.zero;

        public override void onStart()
        {
            base.onStart();

            this.handAngle.x = this.handObj.transform.localEulerAngles.x;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            // The reset leaves the handle in onRotate mode at toAngle, placed at the onSlideBounds
            // origin, with the forward sound armed and the back sound disarmed.
            this.onRotate();
            this.currentAngle.x = this.toAngle.x;
            this.transform.localEulerAngles = this.toAngle;
            this.transform.position = this.onSlideBounds.transform.position;
            this.canSoundForward = true;
            this.canSoundBack = false;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            // onSlide resets currentAngle.x to fromAngle.x. The handle sits at the slide bounds'
            // first child with the back sound armed.
            this.onSlide();
            this.transform.localEulerAngles = this.fromAngle;
            this.transform.position = this.onSlideBounds.transform.GetChild(0).transform.position;
            this.canSoundForward = false;
            this.canSoundBack = true;
        }

        public void onSlide()
        {
            this.state = State.onSlide;
            this.moveBoundsObj = this.onSlideBounds;
            this.currentAngle.x = this.fromAngle.x;
        }

        public void onRotate()
        {
            this.state = State.onRotate;
            this.moveBoundsObj = this.onRotateBounds;
            this.canSoundForward = true;
            // The back sound plays only when armed, and it is re-armed only after moving past 20%
            // along the slide.
            if (this.canSoundBack)
            {
                this.GetComponent<AudioSource>().PlayOneShot(this.soundReloadBack);
                this.canSoundBack = false;
            }
        }

        private void CheckState()
        {
            if (this.state == State.onSlide)
            {
                if (!this.canSoundBack)
                {
                    if (this.getInCurrentBoundsPercentPosition() > 0.2f)
                    {
                        this.canSoundBack = true;
                    }
                }

                // At the slide bounds origin and moving in positive local x, the handle switches
                // to onRotate.
                if (this.getLocalMoveDirection().x > 0)
                {
                    if (this.transform.position == this.onSlideBounds.transform.position)
                    {
                        this.onRotate();
                    }
                }

                // The forward sound plays on reaching the first child and is re-armed once the
                // handle drops back under 90%.
                if (this.transform.position == this.onSlideBounds.transform.GetChild(0).transform.position)
                {
                    if (this.canSoundForward)
                    {
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundReloadForward);
                        this.canSoundForward = false;
                    }
                }

                if (!this.canSoundForward)
                {
                    if (this.getInCurrentBoundsPercentPosition() < 0.9f)
                    {
                        this.canSoundForward = true;
                    }
                }
            }

            if (this.state == State.onRotate)
            {
                // Returning to onSlide needs backward x motion, the slide bounds origin and less
                // than a third of the rotation.
                if (this.getLocalMoveDirection().x < 0)
                {
                    if (this.transform.position == this.onSlideBounds.transform.position)
                    {
                        if (this.getFromToAnglePercentRotation(0) < 0.33f)
                        {
                            this.onSlide();
                        }
                    }
                }

                // Below 0.33 this re-arms soundUp, which then plays once when the held handle
                // moves in positive z at or past 0.33.
                if (this.getFromToAnglePercentRotation(0) < 0.33f)
                {
                    this.canSoundFixedUp = true;
                }

                if (this.touchedDown)
                {
                    if (this.getLocalMoveDirection().z > 0)
                    {
                        if (this.getFromToAnglePercentRotation(0) >= 0.33f)
                        {
                            if (this.canSoundFixedUp)
                            {
                                this.canSoundFixedUp = false;
                                this.GetComponent<AudioSource>().PlayOneShot(this.soundUp);
                            }
                        }
                    }
                }
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (this.state == State.onRotate)
            {
                // Released at 0.33 or more, the handle snaps to toAngle; below that, the angle is
                // left for the spring in onUpdate.
                if (this.getFromToAnglePercentRotation(0) >= 0.33f)
                {
                    this.transform.localEulerAngles = this.toAngle;
                }
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (this.touchedDown)
            {
                if (this.state == State.onSlide)
                {
                    this.deltaMove(this.fromAngle);
                }

                if (this.state == State.onRotate)
                {
                    // Rotation follows touch only while the receiver is attached. deltaMove gets
                    // the current angles, which leaves rotation to SpringRotate.
                    if (augGameCtrl.instance.receiverObj.state == augReceiver.State.attached)
                    {
                        this.deltaMove(this.transform.localEulerAngles);

                        if (this.getLocalMoveDirection().z > 0)
                        {
                            // Lerp from x toward x + 90 at Time.deltaTime adds 90 * deltaTime per
                            // frame, which is 1.5 degrees at 60 fps. The clamp below then keeps
                            // the value within the from and to angles.
                            this.currentAngle.x = Mathf.Lerp(this.currentAngle.x, this.currentAngle.x + 90, Time.deltaTime);
                        }

                        if (this.getLocalMoveDirection().z < 0)
                        {
                            this.currentAngle.x = Mathf.Lerp(this.currentAngle.x, this.currentAngle.x - 90, Time.deltaTime);
                        }

                        this.currentAngle.x = Mathf.Clamp(this.currentAngle.x, this.fromAngle.x, this.toAngle.x);
                        this.SpringRotate(360 * Time.deltaTime, this.currentAngle);
                    }
                }
            }
            else
            {
                if (augGameCtrl.instance.receiverObj.state == augReceiver.State.attached)
                {
                    if (augGameCtrl.instance.slideObj.state == augSlide.State.attached || augGameCtrl.instance.slideObj.state == augSlide.State.attachOnStop)
                    {
                        // Spring-back waits until the slide pusher point's relative x against the
                        // slide is at least -0.01.
                        if (this.getLocalRelativePosition(this.SlidePusherPoint.transform.position, augGameCtrl.instance.slideObj.transform.position).x >= -0.01f)
                        {
                            // In onSlide the handle moves toward the first child at five times the
                            // time scale. In onRotate it does so only while under a third of the
                            // rotation.
                            if (this.state == State.onSlide && this.transform.position != this.onSlideBounds.transform.GetChild(0).transform.position)
                            {
                                this.springMove(-this.transform.right * Time.deltaTime * game.TimeScale * 5, this.currentAngle);
                            }

                            if (this.state == State.onRotate)
                            {
                                if (this.getFromToAnglePercentRotation(0) < 0.33f)
                                {
                                    this.springMove(-this.transform.right * Time.deltaTime * game.TimeScale * 5, this.currentAngle);
                                }
                            }
                        }
                    }
                }
            }


            this.CheckState();

            // The hand's x tilt is the rotation percent times -8, so 0.5 gives -4 degrees.
            this.handAngle.x = -this.getFromToAnglePercentRotation(0) * 8;
            this.handObj.transform.localEulerAngles = this.handAngle;
        }
    }
}
