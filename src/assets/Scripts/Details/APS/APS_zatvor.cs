/*
 * A touch-driven part that walks through six states between fully attached and fully detached, and
 * swaps its movement bounds object on each change. Each frame, onUpdate moves it: a drag while
 * touched, a spring-back when released, or a rearward push while isFireBack is set. CheckState
 * then compares its position, rotation and drag direction with the bounds markers to choose the
 * next state. While attached, CheckState also moves the shared emitter's round between stages and
 * drives the kurok, zamedlitel, razobshitel and magazin parts. onStart must run first, because it
 * caches those parts from APSGameController.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_zatvor : DetailController
    {
        /// <summary>
        /// The values follow the disassembly path in order: PreDetach leads from detached to
        /// predetached, then to the rotate leg, the slide leg, attached_zaderzka and finally
        /// attached.
        /// </summary>
        public enum State
        {
            detached,
            predetached,
            preattached_rotate,
            preattached_move,
            attached_zaderzka,
            attached
        }

        /// <summary>
        /// Each state method below also sets moveBoundsObj, so the state and the movement range
        /// change together.
        /// </summary>
        public State state = State.attached;
        /// <summary>
        /// attachedBlockedBounds and attachedBounds share a switch point at attachedBounds'
        /// position, where CheckState swaps between them depending on drag direction.
        /// </summary>
        public GameObject attachedBlockedBounds;
        public GameObject attachedBounds;
        public GameObject attachedZaderzkaBounds;
        public GameObject preAttachedBounds;
        public GameObject preDetachedBounds;
        public GameObject detachedBounds;

        public GameObject VozvratPoint;
        /// <summary>
        /// WithSpringDetachPoint is used while objVozvrat is attached, and WithoutSpringDetachPoint
        /// while it is detached.
        /// </summary>
        public GameObject WithSpringDetachPoint, WithoutSpringDetachPoint;

        /// <summary>
        /// This reference point is compared with the emitter's bounds markers to decide when the
        /// round changes stage.
        /// </summary>
        public Transform BulletPos;

        /// <summary>
        /// Only the y component is read: a released rotation springs to toAngle above it and to
        /// fromAngle otherwise.
        /// </summary>
        public Vector3 middleAngle;
        /// <summary>
        /// Latched while the part sits on the attachedZaderzkaBounds position; leaving that spot
        /// calls objZaderjka.setUpZaderjka once.
        /// </summary>
        public bool stayOnZaderjka = false;

        /// <summary>
        /// Set by Fire; while it is set and the part is untouched, onUpdate pushes rearward instead
        /// of springing forward, until preAttachedBounds is reached or a touch clears it.
        /// </summary>
        public bool isFireBack = false;
        public bool onFirePosition = false;

        /// <summary>
        /// Passed into the zamedlitel strike on forward return; AttachZaderzka sets it and a touch
        /// while attached clears it.
        /// </summary>
        public bool fullZamedlitelStrike = false;

        /// <summary>
        /// fromAngle plus one degree on y; for example, fromAngle.y of 90 gives 91, the rounded
        /// angle at which the rotate leg counts as aligned.
        /// </summary>
        protected Vector3 preattachAngle;

        public AudioClip soundRelease, soundVzvod, soundConnect, soundDisconnect;
        protected APS_perevodchik objPerevodchik;
        protected APS_skoba objSkoba;
        protected APS_vozvrat objVozvrat;
        protected APS_zaderjka objZaderjka;
        protected APS_kurok objKurok;
        protected APS_razobshitel objRazobshitel;
        protected APS_zamedlitel objZamedlitel;
        protected APS_magazin objMagazin;
        protected APS_BulletEmmiter BulletEmmiterObj;

        public override void onStart()
        {
            base.onStart();
            preattachAngle = fromAngle;
            preattachAngle.y += 1;

            objPerevodchik = ((APSGameController)game).objPerevodchik;
            objSkoba = ((APSGameController)game).objSkoba;
            objVozvrat = ((APSGameController)game).objVozvrat;
            objZaderjka = ((APSGameController)game).objZaderjka;
            objKurok = ((APSGameController)game).objKurok;
            objRazobshitel = ((APSGameController)game).objRazobshitel;
            objZamedlitel = ((APSGameController)game).objZamedlitel;
            objMagazin = ((APSGameController)game).objMagazin;
            BulletEmmiterObj = ((APSGameController)game).BulletEmmiterObj;
        }

        /// <summary>
        /// Forced disassembly hands the body to physics by turning off kinematic mode and leaves
        /// the firing position before the base handler runs.
        /// </summary>
        public override void onAllDetach()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            onFirePosition = false;
            base.onAllDetach();
        }

        /// <summary>
        /// Attach chooses the bounds, but the position is always snapped to the blocked seat.
        /// </summary>
        public override void onAllAttach()
        {
            Attach();
            transform.position = attachedBlockedBounds.transform.position;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            onFirePosition = true;
            base.onAllAttach();
        }

        /// <summary>
        /// Every call reports detaching progress step 3, including the call from onAllDetach.
        /// </summary>
        public virtual void Detach()
        {
            state = State.detached;
            this.moveBoundsObj = detachedBounds;
            ((APSGameController)game).moveDetachingProgress(3);
        }

        public void PreDetach()
        {
            state = State.predetached;
            this.moveBoundsObj = preDetachedBounds;
            // Predetached is entered from the end of the rotate leg, so the rotation is snapped to
            // that end.
            transform.localEulerAngles = this.toAngle;
        }

        public void PreAttachRotate()
        {
            state = State.preattached_rotate;
            this.moveBoundsObj = preAttachedBounds;
            // Snaps to the pivot of the rotate leg. A round still in the magazin stage with the
            // magazin attached is unloaded from the emitter and added back to the magazin.
            this.transform.position = preDetachedBounds.transform.position;

            if (this.BulletEmmiterObj.state == BulletEmmiter.State.magazin && this.objMagazin.state == APS_magazin.State.attached)
            {
                this.BulletEmmiterObj.Unload();
                this.objMagazin.addOneBullet();
            }
        }
        public void PreAttachMove()
        {
            state = State.preattached_move;
            // The bounds are the same as in the rotate leg; only the state changes, so onUpdate
            // slides instead of rotating.
            this.moveBoundsObj = preAttachedBounds;
        }

        public void AttachZaderzka()
        {
            state = State.attached_zaderzka;
            this.moveBoundsObj = attachedZaderzkaBounds;
            fullZamedlitelStrike = true;
        }

        public virtual void Attach()
        {
            state = State.attached;
            // While the perevodchik is on hold, CheckState never leaves the blocked bounds,
            // because its rearward switch requires a state other than hold.
            if (this.objPerevodchik.state == APS_perevodchik.State.hold)
            {
                this.moveBoundsObj = attachedBlockedBounds;
            }
            else
            {
                this.moveBoundsObj = attachedBounds;
            }
            gameObject.transform.localEulerAngles = fromAngle;

            // Attaching progress step 2 is reported only when the skoba is closed.
            if (objSkoba.state == APS_skoba.State.close)
            {
                ((APSGameController)game).moveAttachingProgress(2);
            }
        }

        public void Fire()
        {
            // Has effect only when seated on the blocked bounds; the rearward motion itself
            // happens in onUpdate.
            if (state == State.attached)
            {
                if (this.moveBoundsObj == attachedBlockedBounds)
                {
                    this.isFireBack = true;
                }
            }
        }

        /// <summary>
        /// Runs once per frame after movement. Position tests use Unity's Vector3 equality, which
        /// allows only a tiny tolerance, so they succeed when the part rests on a marker, for
        /// example when it is clamped at a bounds end. The blocks are separate ifs, so several
        /// transitions can happen in one frame.
        /// </summary>
        protected virtual void CheckState()
        {
            // Latch and release of stayOnZaderjka; the release triggers setUpZaderjka only on the
            // frame the part leaves the spot.
            if (!stayOnZaderjka && transform.position == attachedZaderzkaBounds.transform.position)
            {
                stayOnZaderjka = true;
            }
            if (stayOnZaderjka && transform.position != attachedZaderzkaBounds.transform.position)
            {
                stayOnZaderjka = false;
                this.objZaderjka.setUpZaderjka();
            }

            if (state == State.attached)
            {
                // The round steps magazin, zatvor, emmited as BulletPos crosses the markers on
                // local x. Each test re-reads the emitter state, so OnZatvor and Emmit can both
                // fire in one frame.
                if (BulletEmmiterObj.state == Assets.Scripts.BulletEmmiter.State.magazin)
                {
                    if (getLocalRelativePosition(this.BulletPos.position, BulletEmmiterObj.magazinBounds.transform.position).x > 0)
                    {
                        BulletEmmiterObj.OnZatvor();
                    }
                }
                if (BulletEmmiterObj.state == Assets.Scripts.BulletEmmiter.State.zatvor)
                {
                    if (getLocalRelativePosition(this.BulletPos.position, BulletEmmiterObj.zatvorBounds.transform.GetChild(0).transform.position).x < 0)
                    {
                        BulletEmmiterObj.Emmit();
                    }
                }
                if (BulletEmmiterObj.state == Assets.Scripts.BulletEmmiter.State.emmited)
                {
                    // A new round is fed only when the magazin is attached, has ammo and its
                    // podavatel is not pushed down by this part.
                    if (getLocalRelativePosition(this.BulletPos.position, BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position).x > 0 && objMagazin.state == APS_magazin.State.attached && objMagazin.ammo_size > 0 && !objMagazin.objPodavatel.pushedDownByZatvor)
                    {
                        BulletEmmiterObj.OnMagazin();
                    }
                }
                // This check runs whatever the emitter state is, whenever BulletPos is behind the
                // magazin marker.
                if (getLocalRelativePosition(this.BulletPos.position, BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position).x < 0 && objMagazin.state == APS_magazin.State.attached && objMagazin.ammo_size > 0)
                {
                    objMagazin.checkPodavatelPushed();
                }

                objKurok.rotateByZatvor();

                // Pulling rearward onto the zaderzka spot locks the part there and plays the vzvod
                // sound.
                if (this.transform.position == attachedZaderzkaBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        AttachZaderzka();
                        gameObject.GetComponent<AudioSource>().PlayOneShot(this.soundVzvod);
                    }
                }
                // Leaving the seat rearward: free travel opens, the razobshitel turns on, and the
                // zamedlitel strike is full only if the part was released rather than held.
                if (objPerevodchik.state != APS_perevodchik.State.hold && this.moveBoundsObj == attachedBlockedBounds && transform.position == attachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        this.moveBoundsObj = attachedBounds;
                        onFirePosition = false;
                        this.objRazobshitel.isOn = true;
                        this.objZamedlitel.strikeDown(!this.touchedDown);
                        this.objZamedlitel.changeState();
                    }
                }
                // Returning forward onto the seat locks it again. The strike is full only if the
                // part is untouched and fullZamedlitelStrike was set.
                if (this.moveBoundsObj == attachedBounds && transform.position == attachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        this.moveBoundsObj = attachedBlockedBounds;
                        onFirePosition = true;
                        this.objZamedlitel.strikeDown(!this.touchedDown && fullZamedlitelStrike);
                        this.objZamedlitel.changeState();
                        gameObject.GetComponent<AudioSource>().PlayOneShot(this.soundRelease);
                    }
                }
            }
            // From the zaderzka lock, moving forward reattaches only once the zaderjka is
            // released. With the skoba open, pulling rearward to preAttachedBounds starts the
            // slide leg.
            if (state == State.attached_zaderzka)
            {
                if (this.transform.position == attachedZaderzkaBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0 && ((APSGameController)this.game).objZaderjka.isZaderjkaReleased())
                    {
                        Attach();
                    }
                }
                if (this.objSkoba.state == APS_skoba.State.open && this.transform.position == preAttachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        PreAttachMove();
                    }
                }
            }
            // Slide leg: moving forward from preAttachedBounds re-locks at zaderzka. At
            // preDetachedBounds, a move in +z starts the rotate leg and plays the disconnect
            // sound.
            if (state == State.preattached_move)
            {
                if (this.transform.position == preAttachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        AttachZaderzka();
                    }
                }
                if (this.transform.position == preDetachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().z > 0)
                    {
                        PreAttachRotate();
                        gameObject.GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
                    }
                }
            }
            if (state == State.preattached_rotate)
            {
                // At the aligned angle, rotating back or letting go returns to sliding; at
                // toAngle, moving +x or letting go enters predetached.
                if (Mathf.Round(transform.localEulerAngles.y) == preattachAngle.y)
                {
                    if (this.getTouchRotateDelta() < 0 || !touchedDown)
                    {
                        PreAttachMove();
                        gameObject.GetComponent<AudioSource>().PlayOneShot(this.soundConnect);
                    }
                }
                if (Mathf.Round(transform.localEulerAngles.y) == toAngle.y)
                {
                    if (getLocalMoveDirection().x > 0 || !this.touchedDown )
                    {
                        PreDetach();
                    }
                }
            }
            if (state == State.predetached)
            {
                // Rotating back from predetached needs -x and -z movement together with the kurok
                // in boevoy_vzvod.
                if (this.transform.position == preDetachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        if (getLocalMoveDirection().z < 0 && objKurok.state == APS_kurok.State.boevoy_vzvod)
                        {
                            PreAttachRotate();
                        }
                    }
                }
                // Pulling +x detaches: without the vozvrat, once the part is past its detach
                // point; with it, exactly at its point.
                if (getLocalMoveDirection().x > 0)
                {
                    if (this.objVozvrat.state == APS_vozvrat.State.detached)
                    {
                        if (getLocalRelativePosition(this.transform.position, this.WithoutSpringDetachPoint.transform.position).x > 0)
                        {
                            Detach();
                        }
                    }
                    if (this.objVozvrat.state != APS_vozvrat.State.detached && this.transform.position == WithSpringDetachPoint.transform.position)
                    {
                        Detach();
                        // If the part was released at the detach point, it becomes physical and
                        // gets a 40-unit impulse.
                        if (!this.touchedDown)
                        {
                            gameObject.GetComponent<Rigidbody>().isKinematic = false;
                            gameObject.GetComponent<Rigidbody>().AddRelativeForce(-this.transform.parent.forward * 40.0f, ForceMode.Impulse);
                        }
                    }
                }
            }
            if (state == State.detached)
            {
                // A detached part dragged in -x onto the matching detach collider, as seen from
                // the camera, returns to predetached; with the vozvrat attached, this part also
                // attaches the vozvrat.
                if (getLocalMoveDirection().x < 0)
                {
                    if (objVozvrat.state == APS_vozvrat.State.detached && isPointCollidesFromCamera(this.WithoutSpringDetachPoint.GetComponent<Collider>(), this.transform.position))
                    {
                        PreDetach();
                    }
                    if (objVozvrat.state == APS_vozvrat.State.attached && isPointCollidesFromCamera(this.WithSpringDetachPoint.GetComponent<Collider>(), this.transform.position))
                    {
                        PreDetach();
                        objVozvrat.AttachByZatvor();
                    }
                }
            }
            
        }

        /// <summary>
        /// A touch cancels a pending fire-back. While attached, it clears the full-strike flag, so
        /// the next forward return gives a partial strike unless AttachZaderzka sets the flag
        /// again.
        /// </summary>
        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            this.isFireBack = false;
            if (state == State.attached)
            {
                fullZamedlitelStrike = false;
            }
        }
        public override void onTouchUp()
        {
            base.onTouchUp();
            // The body stays kinematic in every state except detached, where physics owns it.
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // While touched: the detached part moves freely, the rotate leg turns between toAngle
            // and preattachAngle, predetached slides at toAngle, and the other states slide at
            // fromAngle.
            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(this.toAngle);
                }
                else
                {
                    if (state == State.preattached_rotate)
                    {
                        Rotate(this.toAngle, this.preattachAngle);
                    }
                    else if (state == State.predetached)
                    {
                        deltaMove(this.toAngle);
                    }
                    else
                    {
                        deltaMove(this.fromAngle);
                    }
                }
            }            
            else
            {
                // The spring-back runs only with the vozvrat present and no fire-back. Predetached
                // moves at 100 per second, the rotate leg turns at 720 degrees per second toward
                // the nearer end, and the other states move at 80 scaled by TimeScale.
                if (this.objVozvrat.state != APS_vozvrat.State.detached && !this.isFireBack) 
                {
                    if (state == State.predetached)
                    {
                        springMove((this.transform.parent.right) * Time.deltaTime * 100.0f, toAngle);
                    }
                    else if (state == State.preattached_rotate)
                    {
                        if (this.transform.localEulerAngles.y > middleAngle.y)
                        {
                            SpringRotate(720.0f * Time.deltaTime, toAngle);
                        }
                        else
                        {
                            SpringRotate(720.0f * Time.deltaTime, fromAngle);
                        }
                    }
                    else if (state != State.detached)
                    {
                        springMove((this.transform.parent.right) * Time.deltaTime * 80.0f * ((APSGameController)this.game).TimeScale, fromAngle);
                    }
                }

                if (this.isFireBack)
                {
                    // Fire-back runs at twice the forward spring speed, 160 against 80, and ends
                    // on reaching preAttachedBounds.
                    springMove(-(this.transform.parent.right) * Time.deltaTime * 160.0f * ((APSGameController)this.game).TimeScale, fromAngle);
                    if (transform.position == this.preAttachedBounds.transform.position)
                    {
                        this.isFireBack = false;
                    }
                }
                
            }
            // Runs last, so transitions see this frame's position.
            CheckState();
        }
    }
}
