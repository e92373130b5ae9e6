/*
 * Drives the Glock17 slide as a state machine. Each onUpdate first moves the slide, by touch or by
 * springMove when released or firing, then calls CheckState, which compares the new position and
 * the move direction with the bounds objects to step between detached, predetached, preattached,
 * attached and attached_zaderzka. Every state change swaps moveBoundsObj to that state's bounds
 * object, and some changes also push the barrel, recoil spring and bullet emitter into matching
 * states. Sibling parts are read from Glock17GameController in onStart, so the controller's fields
 * must be set by then. Fire only sets isFireBack, and the untouched branch of onUpdate turns that
 * into a fast backward move.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_slide : DetailController
    {
        /// <summary>
        /// One bounds object per State, assigned to moveBoundsObj on each transition; the first
        /// child of attachedZaderzkaBounds is also the point where a fire stroke ends and the
        /// collider that a detached slide must hit to reconnect.
        /// </summary>
        public GameObject attachedBounds;
        public GameObject attachedZaderzkaBounds;
        public GameObject preAttachedBounds;
        public GameObject preDetachedBounds;
        public GameObject detachedBounds;

        /// <summary>
        /// SlideReleaseLockPoint is the local x threshold for IsSlideLockBlocked,
        /// SlideReleaseLockSlidePos is where DeblockFromSlideLock places the slide, and
        /// ConnectToFramePoint is the point tested for reconnection while detached.
        /// </summary>
        public GameObject SlideReleaseLockPoint;
        public GameObject SlideReleaseLockSlidePos;
        public GameObject ConnectToFramePoint;

        /// <summary>
        /// Filled in onStart from the game controller and null before it, so no state method or
        /// CheckState may run earlier.
        /// </summary>
        private Glock17_barrel barrelObj;
        private Glock17_recoilSpring recoilObj;
        private Glock17_firingPin firingPinObj;
        private Glock17_slideLock slideLockObj;
        private Glock17_slideStoper slideStoperObj;
        private Glock17_bulletEmmiter BulletEmmiterObj;
        private Glock17_magazine magazineObj;

        /// <summary>
        /// BulletPusherPos is compared along local x with the magazine bounds and with
        /// BulletExtractPos to step the bullet emitter through its magazin, zatvor and emmited
        /// states.
        /// </summary>
        public Transform BulletPusherPos;
        public Transform BulletExtractPos;

        /// <summary>
        /// isFireBack is set by Fire and cleared by a touch or when the stroke ends; stayOnZaderjka
        /// marks that the slide sits on the attachedZaderzkaBounds point; onFirePosition lets
        /// soundForward play only on the frame the slide first passes the lock point.
        /// </summary>
        public bool isFireBack = false;
        public bool stayOnZaderjka = false;
        public bool onFirePosition = false;

        //Sound
        public AudioClip soundForward;
        public AudioClip soundBack;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;

        public State state = State.attached;

        /// <summary>
        /// Outside onAllAttach and onAllDetach, CheckState moves only between neighbours in this
        /// order, and DeblockFromSlideLock goes from attached to preattached; each step needs both
        /// a matching position and a matching move direction.
        /// </summary>
        public enum State
        {
            detached,
            predetached,
            preattached,
            attached,
            attached_zaderzka
        }

        public override void onStart()
        {

            base.onStart();

            // The explicit cast throws if game holds any other controller type.
            barrelObj = ((Glock17GameController)game).barrelObj;
            recoilObj = ((Glock17GameController)game).recoilSpringObj;
            firingPinObj = ((Glock17GameController)game).firingPinObj;
            slideLockObj = ((Glock17GameController)game).slideLockObj;
            slideStoperObj = ((Glock17GameController)game).slideStoperObj;
            BulletEmmiterObj = ((Glock17GameController)game).bulletEmmiterObj;
            magazineObj = ((Glock17GameController)game).magazineObj;

        }

        public override void onAllDetach()
        {

            // Detach switches the bounds; the non-kinematic Rigidbody then lets physics move the
            // loose slide, and both flags are cleared so no stroke or sound carries over.
            Detach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            isFireBack = false;
            onFirePosition = false;

            base.onAllDetach();
        }

        public override void onAllAttach()
        {

            // Attach runs first so the barrel and recoil spring follow; onFirePosition starts true
            // so the next CheckState does not play soundForward for this snap.
            Attach();
            transform.position = attachedBounds.transform.position;
            transform.localEulerAngles = fromAngle;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;

            isFireBack = false;
            onFirePosition = true;

            base.onAllAttach();
        }

        /// <summary>
        /// Changes only state and bounds; unlike Attach it leaves the barrel and recoil spring
        /// untouched.
        /// </summary>
        public virtual void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
        }

        public void PreDetach()
        {
            state = State.predetached;
            moveBoundsObj = preDetachedBounds;

            // A barrel still in preattached gets AttachUnMove as the slide moves toward removal.
            if (barrelObj.state == Glock17_barrel.State.preattached)
            {
                barrelObj.AttachUnMove();
            }
        }

        public void PreAttach()
        {
            state = State.preattached;
            moveBoundsObj = preAttachedBounds;

            // Undoes what Attach set up: a moving barrel gets AttachUnMove, a deformed recoil
            // spring gets AttachFixed, and a bullet in the magazin state is unloaded while the
            // magazine is attached.
            if (barrelObj.state == Glock17_barrel.State.attached_move)
            {
                barrelObj.AttachUnMove();
            }

            if (recoilObj.state == Glock17_recoilSpring.State.attached_deform)
            {
                recoilObj.AttachFixed();
            }

            if ((BulletEmmiterObj.state == BulletEmmiter.State.magazin) && (magazineObj.state == Glock17_magazine.State.attached))
            {
                BulletEmmiterObj.Unload();
            }
        }

        /// <summary>
        /// Mirror of PreAttach: AttachMove for an attached_unmove barrel and AttachDeform for an
        /// attached_fixed spring; the return spring in onUpdate needs attached_deform.
        /// </summary>
        public virtual void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;

            if (barrelObj.state == Glock17_barrel.State.attached_unmove)
            {
                barrelObj.AttachMove();
            }

            if (recoilObj.state == Glock17_recoilSpring.State.attached_fixed)
            {
                recoilObj.AttachDeform();
            }
        }

        /// <summary>
        /// Changes only state and bounds; Glock17_slideStoper checks this state before playing
        /// soundOn.
        /// </summary>
        public void AttachZaderzka()
        {
            state = State.attached_zaderzka;
            moveBoundsObj = attachedZaderzkaBounds;
        }

        public bool isSlideOnFirePosition()
        {

            // Unity's Vector3 == allows only a very small tolerance, so the slide must sit on the
            // attachedBounds point rather than merely near it.
            return state == State.attached && transform.position == attachedBounds.transform.position;

        }

        public bool IsSlideLockBlocked()
        {
            // True only when attached and getLocalRelativePosition of the slide against
            // SlideReleaseLockPoint is positive on x.
            return state == State.attached &&
                    getLocalRelativePosition(transform.position, SlideReleaseLockPoint.transform.position).x > 0;


        }

        /// <summary>
        /// Called by Glock17_slideLock when its lever first reaches the released side; a blocked
        /// slide is moved to preattached and placed at SlideReleaseLockSlidePos.
        /// </summary>
        public void DeblockFromSlideLock()
        {
            if (IsSlideLockBlocked())
            {
                PreAttach();
                transform.position = SlideReleaseLockSlidePos.transform.position;
            }
        }

        public void Fire()
        {
            // Ignored when detached, predetached or attached_zaderzka; the emitter fires at once,
            // and the stroke itself happens in later onUpdate frames.
            if ((state == State.attached) || (state == State.preattached))
            {
                isFireBack = true;
                BulletEmmiterObj.Fire();
            }
        }

        /// <summary>
        /// Runs at the end of every onUpdate. The blocks run in order and each reads the state left
        /// by the ones before it.
        /// </summary>
        private void CheckState()
        {
            // Arriving at the attachedZaderzkaBounds point sets the flag, and leaving it calls
            // setUpZaderjka once so Glock17_slideStoper can re-evaluate its on or off state.
            if (!stayOnZaderjka && transform.position == attachedZaderzkaBounds.transform.position)
            {
                stayOnZaderjka = true;
            }

            if (stayOnZaderjka && transform.position != attachedZaderzkaBounds.transform.position)
            {
                stayOnZaderjka = false;
                slideStoperObj.setUpZaderjka();
            }

            if (state == State.detached)
            {
                // Reconnection needs motion toward negative local x and z and ConnectToFramePoint
                // colliding, through isPointCollidesFromCamera, with the child collider of
                // attachedZaderzkaBounds.
                if (getLocalMoveDirection().x < 0)
                {
                    if (getLocalMoveDirection().z < 0)
                    {
                        if (isPointCollidesFromCamera(attachedZaderzkaBounds.transform.GetChild(0).GetComponent<Collider>(), ConnectToFramePoint.transform.position))
                        {
                            PreDetach();
                            GetComponent<AudioSource>().PlayOneShot(soundConnect);
                        }
                    }
                }
            }

            if (state == State.predetached)
            {
                // At preAttachedBounds moving toward negative x the slide advances; at
                // preDetachedBounds moving toward positive x it comes off, plays soundDisconnect
                // and reports detaching progress to the controller.
                if (transform.position == preAttachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        PreAttach();
                    }
                }

                if (transform.position == preDetachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                        ((Glock17GameController)game).moveDetachingProgress(3);
                    }
                }
            }

            if (state == State.preattached)
            {
                // Reaching attachedBounds while moving toward negative x attaches the slide and
                // reports attaching progress.
                if (transform.position == attachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        Attach();
                        ((Glock17GameController)game).moveAttachingProgress(3);
                    }
                }

                // Moving back toward positive x from preAttachedBounds returns to predetached,
                // unless the firing pin is in onTrigger.
                if (transform.position == preAttachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        //Удержание боевой пружины

                        if (firingPinObj.state != Glock17_firingPin.State.onTrigger)
                        {
                            PreDetach();
                        }
                    }
                }

            }

            if (state == State.attached)
            {
                // soundForward plays only on the frame the slide first passes the lock point;
                // onFirePosition clears whenever it is not past, so the next arrival plays again.
                if (IsSlideLockBlocked())
                {
                    if (!onFirePosition)
                    {
                        GetComponent<AudioSource>().PlayOneShot(soundForward);
                    }
                    onFirePosition = true;
                }
                if (!IsSlideLockBlocked())
                {
                    onFirePosition = false;
                }

                // Reaching the attachedZaderzkaBounds point while moving toward negative x enters
                // attached_zaderzka with soundBack.
                if (transform.position == attachedZaderzkaBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        AttachZaderzka();
                        GetComponent<AudioSource>().PlayOneShot(soundBack);
                    }
                }

                // Moving forward from attachedBounds leaves attached only while the slide lock
                // lever reports released; otherwise the slide stays attached.
                if (transform.position == attachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        if (slideLockObj.checkIsReleased())
                        {
                            PreAttach();
                        }
                    }
                }



            }

            if (state == State.attached_zaderzka)
            {

                // The only way out of attached_zaderzka: moving toward positive x from that point
                // while the stoper's angle reports released.
                if (transform.position == attachedZaderzkaBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        if (slideStoperObj.isZaderjkaReleased())
                        {
                            Attach();
                        }
                    }
                }

            }

            // The bullet cycle follows BulletPusherPos on local x: positive against the magazine
            // bounds calls OnZatvor, negative against BulletExtractPos calls Emmit, and negative
            // against the magazine bounds child calls OnMagazin, but only for an attached magazine
            // with ammo_size above 0.
            if ((state == State.attached) || (state == State.attached_zaderzka))
            {
                if (BulletEmmiterObj.state == BulletEmmiter.State.magazin)
                {
                    if ((getLocalRelativePosition(BulletPusherPos.transform.position, BulletEmmiterObj.magazinBounds.transform.position).x > 0))
                    {
                        BulletEmmiterObj.OnZatvor();
                    }
                }
                if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor)
                {

                    if ((getLocalRelativePosition(BulletPusherPos.transform.position, BulletExtractPos.transform.position).x < 0))
                    {
                        BulletEmmiterObj.Emmit();
                    }
                }

                if (BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                {

                    if ((getLocalRelativePosition(BulletPusherPos.transform.position, BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position).x < 0)
                        && (magazineObj.state == Glock17_magazine.State.attached)
                        && (magazineObj.ammo_size > 0))
                    {
                        BulletEmmiterObj.OnMagazin();
                    }
                }
            }
        }



        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            // Grabbing the slide cancels a pending fire stroke.
            isFireBack = false;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            // A mounted slide goes back to kinematic on release, so only a detached one stays
            // under physics.
            if (state != State.detached) GetComponent<Rigidbody>().isKinematic = true;
        }

        // Update is called once per frame
        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
            {

                // While held, no fire stroke survives; a detached slide uses freeMove toward
                // toAngle, and any other state uses deltaMove with fromAngle.
                if (isFireBack && touchedDown)
                {
                    isFireBack = false;
                }

                if (state == State.detached)
                {
                    freeMove(toAngle);
                }
                else
                {
                    deltaMove(fromAngle);
                }

            }
            else
            {

                // With the firing pin in onTrigger, a released preattached slide is pulled toward
                // negative transform.right at base speed until it sits on attachedBounds; every
                // spring speed below is scaled by the controller's TimeScale.
                if ((state == State.preattached) && (firingPinObj.state == Glock17_firingPin.State.onTrigger)
                    && (transform.position != attachedBounds.transform.position))
                {
                    springMove(-transform.right * Time.deltaTime * ((Glock17GameController)game).TimeScale, fromAngle);
                }

                if (isFireBack)
                {


                    if ((state == State.preattached) || (state == State.attached) || (state == State.attached_zaderzka))
                    {
                        // The fire stroke runs at eight times base speed and ends at the child
                        // point of attachedZaderzkaBounds; firingPinObj.OnTrigger runs there only
                        // when TimeScale is exactly 1.
                        springMove(-transform.right * Time.deltaTime * ((Glock17GameController)game).TimeScale * 8, fromAngle);

                        if ((transform.position == attachedZaderzkaBounds.transform.GetChild(0).transform.position))
                        {
                            isFireBack = false;
                            if (((Glock17GameController)game).TimeScale == 1)
                            {
                                firingPinObj.OnTrigger();
                            }
                        }
                    }
                }
                else if ((state == State.attached) || (state == State.attached_zaderzka))
                {
                    // Without a stroke, an attached slide springs toward positive transform.right
                    // at four times base speed, but only while the recoil spring is
                    // attached_deform.
                    if (recoilObj.state == Glock17_recoilSpring.State.attached_deform)
                    {
                        springMove(transform.right * Time.deltaTime * ((Glock17GameController)game).TimeScale * 4, fromAngle);
                    }
                }

            }

            // CheckState comes after movement, so its transitions see this frame's position.
            CheckState();
        }

    }
}
