/*
 * Runs the slide as a state machine over detached, predetached and three attached states, each
 * tied to its own bounds object through moveBoundsObj. onUpdate moves the slide in one of three
 * ways: by the user's drag, by an automatic move along -right after Fire, or by a move along
 * +right when the recoil guide is on the slide and the bushing is attached. It then calls
 * CheckState. CheckState compares the slide's position with the bounds objects and the local move
 * direction to switch state, notify the barrel, slide stop and hammer, play sounds and report
 * progress to the game controller. It also steps the bullet emitter through its states as the
 * pusher point passes fixed marks. Other parts read stayOnZaderjka and isOnFirePosition and call
 * Fire and OnSlideStopPreConnect.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class ttSlide : DetailController
    {
        public GameObject detachedBounds;

        public GameObject preDetachedBounds;

        public GameObject attachedWithBarrelBounds;

        public GameObject attachedBlockedBounds;

        public GameObject attachedWithoutBarrelBounds;

        public GameObject attachedStoperBounds;

        public Collider connectZone;

        public GameObject connectPoint;

        public State state = State.attached_with_barrel;
        public enum State
        {
            detached,
            predetached,
            attached_with_barrel,
            attached_without_barrel,
            attached_stoper
        }

        /// <summary>
        /// Set in CheckState when the slide reaches the stoper bounds position. It is cleared when
        /// the slide leaves that position, which also triggers the slide stop's setUpStoper once.
        /// </summary>
        public bool stayOnZaderjka;

        /// <summary>
        /// Set by Fire only in attached_with_barrel. While it is set and the slide is not held,
        /// onUpdate moves the slide along -right. It clears on touch down, on reaching the stoper
        /// bounds' first child, and in both attach and detach handlers.
        /// </summary>
        public bool isFireBack;

        public Transform BulletPusherPos;

        public Transform BulletExtractPos;

        private ttHammer hammerObj;

        private ttSlideStop slideStopObj;

        private ttBarrel barrelObj;

        private ttBulletEmmiter BulletEmmiterObj;

        private ttMagazine magazineObj;

        private ttRecoilGuide recoilGuideObj;

        private ttBushing bushingObj;

        private ttHousing housingObj;

        public AudioClip soundBack;

        public AudioClip soundRelease;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;

        public override void onStart()
        {
            base.onStart();
            this.hammerObj = ((ttGameCtrl)this.game).hammerObj;
            this.slideStopObj = ((ttGameCtrl)this.game).slideStopObj;
            this.barrelObj = ((ttGameCtrl)this.game).barrelObj;
            this.BulletEmmiterObj = ((ttGameCtrl)this.game).BulletEmmiterObj;
            this.magazineObj = ((ttGameCtrl)this.game).magazineObj;
            this.recoilGuideObj = ((ttGameCtrl)this.game).recoilGuideObj;
            this.bushingObj = ((ttGameCtrl)this.game).bushingObj;
            this.housingObj = ((ttGameCtrl)this.game).housingObj;
        }

        public override void onAllDetach()
        {
            // Detaching resets state and bounds, stops any automatic move and makes the Rigidbody
            // non-kinematic before the base handler runs.
            this.Detach();
            this.isFireBack = false;

            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            // The base handler runs first, and then the slide is forced to attached_with_barrel.
            // The blocked bounds are set explicitly because AttachWithBarrel leaves the bounds
            // unchanged when the state was neither predetached nor attached_without_barrel.
            base.onAllAttach();
            this.AttachWithBarrel();
            this.isFireBack = false;
            this.moveBoundsObj = this.attachedBlockedBounds;
            this.transform.position = this.attachedBlockedBounds.transform.position;
            this.transform.localEulerAngles = this.toAngle;

            // An attached slide is kinematic, so only the movement helpers move it.
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }

        public void Detach()
        {
            this.state = State.detached;
            this.moveBoundsObj = this.detachedBounds;
        }

        public void PreDetach()
        {
            this.state = State.predetached;
            this.moveBoundsObj = this.preDetachedBounds;
            // The barrel is told the slide is leaving unless it is already detached.
            if (this.barrelObj.state != ttBarrel.State.detached)
            {
                this.barrelObj.OnSlideDetaching();
            }
        }

        public void OnSlideStopPreConnect()
        {
            // Only a predetached or attached_with_barrel slide is re-seated at the blocked bounds;
            // a predetached one also has its bounds switched to blocked by AttachWithBarrel.
            if (this.state == State.predetached ||
                this.state == State.attached_with_barrel)
            {
                this.AttachWithBarrel();
                this.transform.position = this.attachedBlockedBounds.transform.position;
            }

            if (this.barrelObj.state != ttBarrel.State.detached)
            {
                this.barrelObj.OnSlideStopPreConnect();
            }
        }

        public void AttachWithBarrel()
        {
            // The new bounds depend on the state being left. Predetached gets the blocked bounds,
            // attached_without_barrel gets the with-barrel bounds, and any other state keeps its
            // current bounds.
            if (this.state == State.predetached)
            {
                this.moveBoundsObj = this.attachedBlockedBounds;
            }
            if (this.state == State.attached_without_barrel)
            {
                this.moveBoundsObj = this.attachedWithBarrelBounds;
            }

            this.state = State.attached_with_barrel;

        }

        public void AttachWithoutBarrel()
        {
            this.state = State.attached_without_barrel;
            this.moveBoundsObj = this.attachedWithoutBarrelBounds;
        }

        public void AttachStoper()
        {
            this.state = State.attached_stoper;
            this.moveBoundsObj = this.attachedStoperBounds;
        }

        /// <summary>
        /// True only when the slide is attached with the barrel and still limited to the blocked
        /// bounds, not switched to the with-barrel bounds.
        /// </summary>
        public bool isOnFirePosition()
        {
            return
                this.state == State.attached_with_barrel &&
                this.moveBoundsObj == this.attachedBlockedBounds;
        }

        public void Fire()
        {
            // Fire has no effect in any state other than attached_with_barrel.
            if (this.state == State.attached_with_barrel)
            {
                 this.isFireBack = true;
            }
        }

        private void CheckState()
        {
            // Edge detection on stayOnZaderjka. Unity's approximate Vector3 equality with the
            // stoper bounds position sets the flag, and leaving that position clears it and calls
            // setUpStoper once.
            if (!this.stayOnZaderjka)
            {
                if (this.transform.position == this.attachedStoperBounds.transform.position)
                {
                    this.stayOnZaderjka = true;
                }
            }
            else
            {
                if (this.transform.position != this.attachedStoperBounds.transform.position)
                {
                    this.stayOnZaderjka = false;
                    this.slideStopObj.setUpStoper();
                }
            }

            // Detached to predetached needs all of these: the connect point overlaps the connect
            // zone as seen from the camera, the move is in negative local z and negative local x,
            // the barrel is attached_unmove, and the housing is attached.
            if (this.state == State.detached)
            {
                if (this.isPointCollidesFromCamera(this.connectZone, this.connectPoint.transform.position))
                {
                    if (this.getLocalMoveDirection().z < 0)
                    {
                        if (this.getLocalMoveDirection().x < 0)
                        {
                            if (this.barrelObj.state == ttBarrel.State.attached_unmove &&
                                this.housingObj.state == ttHousing.State.attached)
                            {
                                this.PreDetach();
                                this.GetComponent<AudioSource>().PlayOneShot(this.soundConnect);
                                ((ttGameCtrl)this.game).moveAttachingProgress(5);
                            }
                        }
                    }
                }
            }

            if (this.state == State.predetached)
            {

                // Predetached to attached happens at the blocked bounds position while moving in
                // negative x. The barrel is asked to AttachMove only when neither the slide stop
                // nor the barrel is detached.
                if (this.transform.position == this.attachedBlockedBounds.transform.position)
                {
                    if (this.getLocalMoveDirection().x < 0)
                    {
                        this.AttachWithBarrel();

                        if (this.slideStopObj.state != ttSlideStop.State.detached)
                        {
                            if (this.barrelObj.state != ttBarrel.State.detached)
                            {
                                this.barrelObj.AttachMove();
                            }
                        }

                    }
                }

                // The slide detaches at the predetached bounds position when moving in positive x
                // and positive z, and then reports detaching progress with the value 4.
                if (this.transform.position == this.preDetachedBounds.transform.position)
                {
                    if (this.getLocalMoveDirection().x > 0)
                    {
                        if (this.getLocalMoveDirection().z > 0)
                        {
                            this.Detach();
                            ((ttGameCtrl)this.game).moveDetachingProgress(4);
                            this.GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
                        }
                    }
                }
            }


            // In every attached state, the hammer is rotated by the slide on each check.
            if (this.state == State.attached_with_barrel ||
                this.state == State.attached_without_barrel ||
                this.state == State.attached_stoper)
            {

                this.hammerObj.rotateBySlide();

            }


            if (this.state == State.attached_with_barrel)
            {


                // At the without-barrel bounds position, moving in negative x switches to
                // attached_without_barrel, but only while the slide stop is present.
                if (this.transform.position == this.attachedWithoutBarrelBounds.transform.position)
                {
                    if (this.getLocalMoveDirection().x < 0)
                    {
                        if (this.slideStopObj.state != ttSlideStop.State.detached)
                        {
                            this.AttachWithoutBarrel();
                        }
                    }
                }

                // With the slide stop detached, moving in positive x at the blocked position
                // starts predetach, and a barrel in attached_move is set to AttachUnMove.
                if (this.transform.position == this.attachedBlockedBounds.transform.position)
                {
                    if (this.slideStopObj.state == ttSlideStop.State.detached)
                    {
                        if (this.getLocalMoveDirection().x > 0)
                        {
                            this.PreDetach();
                            if (this.barrelObj.state == ttBarrel.State.attached_move)
                            {
                                this.barrelObj.AttachUnMove();
                            }
                        }
                    }
                }

                // The bounds widen from blocked to with-barrel at the with-barrel position when
                // moving in negative x. This is refused while the hammer is safety_locked, so
                // isOnFirePosition stays true.
                if (this.moveBoundsObj == this.attachedBlockedBounds)
                {
                    if (this.transform.position == this.attachedWithBarrelBounds.transform.position)
                    {
                        if (this.getLocalMoveDirection().x < 0)
                        {
                            if (this.hammerObj.state != ttHammer.State.safety_locked)
                            {
                                this.moveBoundsObj = this.attachedWithBarrelBounds;
                            }
                        }
                    }
                }

                // Moving in positive x at that same position narrows the bounds back to blocked.
                // The release sound plays only when the slide is not held and the slide stop is in
                // place.
                if (this.moveBoundsObj == this.attachedWithBarrelBounds)
                {
                    if (this.transform.position == this.attachedWithBarrelBounds.transform.position)
                    {
                        if (this.getLocalMoveDirection().x > 0)
                        {
                            this.moveBoundsObj = this.attachedBlockedBounds;
                            if (!this.touchedDown)
                            {
                                if (this.slideStopObj.state != ttSlideStop.State.detached)
                                {
                                    this.GetComponent<AudioSource>().PlayOneShot(this.soundRelease);
                                }
                            }
                        }
                    }
                }
            }

            // At the without-barrel position, moving in positive x returns to
            // attached_with_barrel, which switches the bounds to the with-barrel bounds. At the
            // stoper position, moving in negative x locks the slide on the stoper with a sound.
            if (this.state == State.attached_without_barrel)
            {
                if (this.transform.position == this.attachedWithoutBarrelBounds.transform.position)
                {
                    if (this.getLocalMoveDirection().x > 0)
                    {
                        this.AttachWithBarrel();
                    }
                }

                if (this.transform.position == this.attachedStoperBounds.transform.position)
                {
                    if (this.getLocalMoveDirection().x < 0)
                    {
                        this.AttachStoper();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundBack);
                    }
                }
            }

            // The slide leaves the stoper only when moving in positive x and the slide stop
            // reports its stoper released.
            if (this.state == State.attached_stoper)
            {
                if (this.transform.position == this.attachedStoperBounds.transform.position)
                {
                    if (this.getLocalMoveDirection().x > 0)
                    {
                        if (this.slideStopObj.isStoperReleased())
                        {
                            this.AttachWithoutBarrel();
                        }
                    }
                }
            }

            // Emitter cycle, judged by the pusher point's local x against marks. magazin becomes
            // zatvor once the pusher is past the magazine bounds on positive x. zatvor triggers
            // Emmit once the pusher is behind the extract position. emmited returns to magazin
            // once the pusher is behind the magazine bounds' first child, and only with an
            // attached magazine whose ammo_size is above zero.
            if (this.state == State.attached_stoper ||
                this.state == State.attached_with_barrel ||
                this.state == State.attached_without_barrel)
            {
                if (this.BulletEmmiterObj.state == BulletEmmiter.State.magazin)
                {
                    if (this.getLocalRelativePosition(
                        this.BulletPusherPos.position,
                        this.BulletEmmiterObj.magazinBounds.transform.position).x > 0)
                    {
                        this.BulletEmmiterObj.OnZatvor();
                    }
                }

                if (this.BulletEmmiterObj.state == BulletEmmiter.State.zatvor)
                {
                    if (this.getLocalRelativePosition(
                        this.BulletPusherPos.position,
                        this.BulletExtractPos.position).x < 0)
                    {
                        this.BulletEmmiterObj.Emmit();
                    }
                }

                if (this.BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                {
                    if (this.getLocalRelativePosition(
                        this.BulletPusherPos.position,
                        this.BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position).x < 0)
                    {
                        if (this.magazineObj.state == ttMagazine.State.attached &&
                            this.magazineObj.ammo_size > 0)
                        {
                            this.BulletEmmiterObj.OnMagazin();
                        }
                    }
                }
            }
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            // Grabbing the slide cancels any automatic move started by Fire.
            this.isFireBack = false;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            // A released slide becomes kinematic again unless it is detached, in which case it
            // stays under physics.
            if (this.state != State.detached)
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            // A held slide moves freely when detached and follows the drag through deltaMove when
            // attached, except while an automatic move is running.
            if (this.touchedDown)
            {
                if (this.state == State.detached)
                {
                    this.freeMove(this.toAngle);
                }
                else
                {
                    if (!this.isFireBack)
                    {
                        this.deltaMove(this.toAngle);
                    }
                }
            }
            else
            {
                if (this.isFireBack)
                {
                    if (this.state == State.attached_with_barrel ||
                        this.state == State.attached_without_barrel ||
                        this.state == State.attached_stoper)
                    {
                        // The step passed to springMove is -right scaled by deltaTime × TimeScale
                        // × 8; for example, at 60 frames per second and TimeScale 1 it has length
                        // about 0.133. The move ends once the slide reaches the stoper bounds'
                        // first child.
                        this.springMove(
                            -this.transform.right * Time.deltaTime * ((ttGameCtrl)this.game).TimeScale * 8,
                            this.fromAngle);
                        if (this.transform.position == this.attachedStoperBounds.transform.GetChild(0).transform.position)
                        {
                            this.isFireBack = false;
                        }
                    }
                }
                else
                if (this.state != State.detached &&
                    this.state != State.predetached &&
                    this.recoilGuideObj.state == ttRecoilGuide.State.attached_on_slide &&
                    this.bushingObj.state == ttBushing.State.attached)
                {
                    // With the slide attached and not held, the recoil guide on the slide and the
                    // bushing attached, the step is +right at half the factor of the Fire move (4
                    // instead of 8).
                    this.springMove(
                    this.transform.right * Time.deltaTime * ((ttGameCtrl)this.game).TimeScale * 4,
                            this.fromAngle);
                }
            }
            // CheckState runs after movement, so transitions see this update's position.
            this.CheckState();
        }
    }
}
