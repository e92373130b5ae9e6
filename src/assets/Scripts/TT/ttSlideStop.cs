/*
 * Handles the slide stop's attach and detach states, its rotation about local Y, and how it
 * responds to the slide, the spring and the magazine. onUpdate moves it by drag or by small spring
 * moves along its up axis, then calls CheckState to run the transitions. Pushing a detached stop
 * into place while the barrel link is inside ConnectZone starts predetach. Turning a predetached
 * stop to the attach angle connects it. With the spring open, turning an attached stop to toAngle
 * returns it to predetach. While attached, it turns toward an angle derived from where
 * SlideStopPoint lies in the slide stop zone, chosen by touch, stayOnZaderjka and the spring
 * state. The slide calls setUpStoper and isStoperReleased to decide when the stoper engages and
 * releases.
 */
namespace Assets.Scripts
{
    using System;
    using System.Linq;
    using UnityEngine;

    public class ttSlideStop : DetailController
    {
        private ttSlide slideObj;
        private ttBarrel barrelObj;
        private ttSlideStopSpring slideStopSpringObj;
        private ttMagazine magazineObj;

        public Collider ConnectZone;
        public Collider slideStopZone;

        public GameObject attachBounds;

        public GameObject detachBounds;

        public State state = State.not_pushed_by_mag;
        public enum State
        {
            pushed_by_mag,
            not_pushed_by_mag,
            predetached,
            detached
        }

        public Transform SlideStopPoint;
        public Vector3 toAttachAngle;
        public Vector3 toDetachAngle;

        public Vector3 onStopAngle;
        public Vector3 offStopAngle;

        /// <summary>
        /// Degrees of Y rotation per unit of distance: the angle gap divided by the zone's bounds
        /// diagonal. For example, offStop 30, onStop 10 and a diagonal of 0.5 give 40. A zone of
        /// zero size gives an infinite or NaN value.
        /// </summary>
        private float OnDeltaCoeff;

        public AudioClip soundPreDisconnect;
        public AudioClip soundAttach;
        public AudioClip soundDisconnect;
        public AudioClip soundConnect;

        public override void onStart()
        {
            base.onStart();
            this.OnDeltaCoeff = (this.offStopAngle.y - this.onStopAngle.y) / slideStopZone.bounds.size.magnitude;
            this.slideObj = ((ttGameCtrl)this.game).slideObj;
            this.barrelObj = ((ttGameCtrl)this.game).barrelObj;
            this.slideStopSpringObj = ((ttGameCtrl)this.game).slideStopSpringObj;
            this.magazineObj = ((ttGameCtrl)this.game).magazineObj;
        }

        public override void onAllDetach()
        {
            this.Detach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            // Attaching resets the stop to not_pushed_by_mag, snaps it to the attach angle and
            // position and makes it kinematic before the base handler runs.
            this.Off();
            this.transform.localEulerAngles = this.toAttachAngle;
            this.transform.position = this.attachBounds.transform.position;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;

            base.onAllAttach();

        }

        /// <summary>
        /// Off and On differ only in state; both keep the attach bounds.
        /// </summary>
        public void Off()
        {
            this.state = State.not_pushed_by_mag;
            this.moveBoundsObj = this.attachBounds;
        }

        public void On()
        {
            this.state = State.pushed_by_mag;
            this.moveBoundsObj = this.attachBounds;
        }

        private void Connect()
        {
            // Connect also calls onTouchUp to end the drag and make the body kinematic. It reports
            // attaching progress with the value 6 only when the slide stop spring is closed.
            this.Off();
            this.transform.localEulerAngles = this.toAttachAngle;
            this.onTouchUp();
            if (this.slideStopSpringObj.state == ttSlideStopSpring.State.closed)
            {
                ((ttGameCtrl)this.game).moveAttachingProgress(6);
            }
        }

        public void Predetach()
        {
            // Only a move from detached calls the slide's OnSlideStopPreConnect; a return from an
            // attached state does not.
            if (this.state == State.detached)
            {
                this.slideObj.OnSlideStopPreConnect();
            }

            this.state = State.predetached;
            this.moveBoundsObj = this.attachBounds;
        }

        public void Detach()
        {
            this.state = State.detached;
            this.moveBoundsObj = this.detachBounds;
        }

        public bool isStoperReleased()
        {
            // CheckState runs first, and then the rounded local Y angle is compared with
            // offStopAngle.y. For example, 29.6 rounds to 30 and counts as released when
            // offStopAngle.y is 30.
            this.CheckState();
            return Mathf.Round(this.transform.localEulerAngles.y) <= this.offStopAngle.y;
        }

        public void setUpStoper()
        {
            // A pushed stop drops to Off when no magazine is attached, or when the attached
            // magazine has ammo and the slide is not staying on the stoper. An attached empty
            // magazine keeps it pushed.
            if (this.state == State.pushed_by_mag)
            {
                if (this.magazineObj.state != ttMagazine.State.attached ||
                    this.magazineObj.ammo_size != 0)
                {
                    if (!this.slideObj.stayOnZaderjka ||
                        this.magazineObj.state != ttMagazine.State.attached)
                    {
                        this.Off();
                    }
                }
            }

            // An attached magazine with ammo_size zero pushes a stop that is not pushed.
            if (this.state == State.not_pushed_by_mag)
            {
                if (this.magazineObj.state == ttMagazine.State.attached &&
                    this.magazineObj.ammo_size == 0)
                {
                    this.On();
                }
            }
        }

        /// <summary>
        /// Scratch target angle that CheckState fills when SlideStopPoint is inside the zone.
        /// </summary>
        private Vector3 tmpV = Vector3.zero;
        private void CheckState()
        {
            // While predetached, moving in positive z with the rounded Y angle at toAttachAngle.y
            // connects the stop. At toDetachAngle.y, moving in positive x and negative z detaches
            // it and reports progress 3.
            if (this.state == State.predetached)
            {
                if (this.getLocalMoveDirection().z > 0)
                {
                    if (Mathf.Round(this.transform.localEulerAngles.y) == this.toAttachAngle.y)
                    {
                        this.Connect();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundAttach);
                    }
                }
                if (Mathf.Round(this.transform.localEulerAngles.y) == this.toDetachAngle.y)
                {
                    if (this.getLocalMoveDirection().x > 0)
                    {
                        if (this.getLocalMoveDirection().z < 0)
                        {
                            this.Detach();
                            ((ttGameCtrl)this.game).moveDetachingProgress(3);
                            this.GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
                        }
                    }
                }
            }

            // A detached stop becomes predetached when it is moved in positive z and negative x
            // over the attach bounds' first child collider as seen from the camera, with the slide
            // and barrel present and the barrel link inside ConnectZone.
            if (this.state == State.detached)
            {
                if (this.getLocalMoveDirection().z > 0)
                {
                    if (this.getLocalMoveDirection().x < 0)
                    {
                        if (this.isPointCollidesFromCamera(
                            this.attachBounds.transform.GetChild(0).GetComponent<Collider>(),
                            this.transform.position))
                        {
                            if (this.slideObj.state != ttSlide.State.detached)
                            {
                                if (this.barrelObj.state != ttBarrel.State.detached)
                                {
                                    if (this.ConnectZone.bounds.Contains(this.barrelObj.BarrelLinkObj.transform.position))
                                    {
                                        this.Predetach();
                                        this.GetComponent<AudioSource>().PlayOneShot(this.soundConnect);
                                    }
                                }
                            }
                        }
                    }
                }
            }


            if (this.state == State.pushed_by_mag ||
                this.state == State.not_pushed_by_mag)
            {
                // Inside the zone, the target Y is offStopAngle.y minus the coefficient × 1.5 ×
                // the distance from the zone's min corner. For example, with coefficient 40 and
                // distance 0.1, 30 − 40 × 0.1 × 1.5 gives 24.
                if (this.slideStopZone.bounds.Contains(
                    this.SlideStopPoint.position))
                {
                    this.tmpV = this.offStopAngle;
                    this.tmpV.y -= this.OnDeltaCoeff * 
                        (this.slideStopZone.bounds.min - this.SlideStopPoint.position).magnitude * 1.5f;

                    // A released, unpushed stop springs toward toAngle in steps of 720 ×
                    // deltaTime, but only while the slide is not on the stoper and the spring is
                    // closed. A released, pushed stop springs toward the zone-derived angle. In
                    // every other case Rotate is given that angle and toAngle.
                    if (!this.touchedDown && 
                        this.state == State.not_pushed_by_mag &&
                        !this.slideObj.stayOnZaderjka &&
                        this.slideStopSpringObj.state == ttSlideStopSpring.State.closed)
                    {
                        this.SpringRotate(720 * Time.deltaTime, this.toAngle);
                    }
                    else
                    if (!this.touchedDown && this.state == State.pushed_by_mag)
                    {
                        this.SpringRotate(720 * Time.deltaTime, this.tmpV);
                    }
                    else
                    {
                        Rotate(tmpV, toAngle);
                    }
                }
                else
                {
                    // Outside the zone, a held stop uses offStopAngle. A released one springs to
                    // toAngle or to offStopAngle under the same conditions as inside the zone.
                    if (this.touchedDown)
                    {
                        Rotate(offStopAngle, toAngle);
                    }

                    if (!this.touchedDown &&
                        this.state == State.not_pushed_by_mag &&
                        !this.slideObj.stayOnZaderjka &&
                        this.slideStopSpringObj.state == ttSlideStopSpring.State.closed)
                    {
                        this.SpringRotate(720 * Time.deltaTime, this.toAngle);
                    }

                    if (!this.touchedDown && this.state == State.pushed_by_mag)
                    {
                        this.SpringRotate(720 * Time.deltaTime, this.offStopAngle);
                    }
                }

                // With the spring opened, turning an attached stop to toAngle.y while moving in
                // negative z sends it back to predetach.
                if (this.slideStopSpringObj.state == ttSlideStopSpring.State.opened)
                {
                    if (this.getLocalMoveDirection().z < 0)
                    {
                        if (Mathf.Round(this.transform.localEulerAngles.y) == this.toAngle.y)
                        {
                            this.Predetach();
                            this.GetComponent<AudioSource>().PlayOneShot(this.soundPreDisconnect);
                        }
                    }
                }

            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            // A released stop becomes kinematic unless it is detached.
            if (this.state != State.detached)
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (this.touchedDown)
            {
                // A held, predetached stop rotates between the attach and detach angles and drifts
                // along -up in steps of 0.1 × deltaTime until it reaches the attach bounds' first
                // child.
                if (this.state == State.predetached)
                {
                    this.Rotate(this.toAttachAngle, this.toDetachAngle);
                    if (this.transform.position != this.attachBounds.transform.GetChild(0).transform.position)
                    {
                        this.springMove(
                            -this.transform.up * Time.deltaTime * 0.1f,
                            this.transform.localEulerAngles);
                    }
                }
                if (this.state == State.detached)
                {
                    // A held, detached stop moves freely with the detach angle.
                    this.freeMove(this.toDetachAngle);
                }
            }
            else
            {
                // A released, predetached stop keeps drifting along -up toward the attach bounds'
                // first child.
                if (this.state == State.predetached)
                {
                    if (this.transform.position != this.attachBounds.transform.GetChild(0).transform.position)
                    {
                        this.springMove(
                             -this.transform.up * Time.deltaTime * 0.1f,
                             this.transform.localEulerAngles);
                    }
                }
                // A released, attached stop is spring-moved along +up until it sits at the attach
                // bounds position.
                if (this.state == State.pushed_by_mag ||
                    this.state == State.not_pushed_by_mag)
                {
                    if (this.transform.position != this.attachBounds.transform.position)
                    {
                        this.springMove(
                             this.transform.up * Time.deltaTime * 0.1f,
                             this.transform.localEulerAngles);
                    }
                }
            }

            // Transitions are checked after movement so that they see this update's pose.
            this.CheckState();
        }
    }
}
