/*
 * Simulates one PM part through six states, from detached through predetached, preattached_rotate,
 * preattached_move and attached_zaderzka to attached. onUpdate moves it by touch, by a spring pull
 * toward fromAngle or toAngle, or by fire recoil. CheckState then compares position, move
 * direction and rounded rotation against bound GameObjects to switch state and swap moveBoundsObj.
 * While attached, it also carries the round through BulletEmmiterObj, rotates objKurok and flips
 * onFirePosition, which PMGameController reads. Sibling parts are fetched from PMGameController in
 * onStart, and Detach and Attach report progress steps 4 and 2 back to it.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_zatvor : DetailController
    {
        public enum State
        {
            detached, predetached,
            preattached_rotate, preattached_move,
            attached_zaderzka, attached
        };

        /// <summary>
        /// moveBoundsObj is switched among these per state. CheckState tests arrival by comparing
        /// transform.position with their positions using Vector3 ==, which Unity treats as
        /// approximately equal, so transitions need the movement code to land on them.
        /// </summary>
        public GameObject attachedBlockedBounds, attachedBounds,
            attachedZaderzkaBounds, preAttachedBounds, preDetachedBounds, detachedBounds;

        /// <summary>
        /// The two detach points gate leaving and re-entering predetached; which one applies
        /// depends on whether objVozvrat is detached.
        /// </summary>
        public GameObject VozvratPoint, WithSpringDetachPoint, WithoutSpringDetachPoint;
        public State state = State.attached;
        public Transform BulletPos;
        /// <summary>
        /// In preattached_rotate, middleAngle.y is the local y angle above which the spring rotates
        /// the part back. wrongFireAngle is applied when recoil ends at preDetachedBounds with
        /// objSkoba open.
        /// </summary>
        public Vector3 middleAngle, wrongFireAngle;
        protected Vector3 preattachAngle;

        /// <summary>
        /// stayOnZaderjka records resting at attachedZaderzkaBounds so objZaderjka is told once on
        /// leaving. isFireBack is set by Fire and cleared by touch or when recoil stops.
        /// fullZamedlitelStrike is set by AttachZaderzka and cleared on touch down while attached.
        /// </summary>
        public bool stayOnZaderjka = false, isFireBack = false, onFirePosition = false, fullZamedlitelStrike;

        protected PM_predohr objPredohr;
        protected PM_skoba objSkoba;
        protected PM_vozvrat objVozvrat;
        protected PM_zaderjka objZaderjka;
        protected PM_kurok objKurok;
        protected PM_magazin objMagazin;
        protected PM_BulletEmmiter BulletEmmiterObj;
        protected PM_spusk objSpusk;

        public AudioClip soundRelease, soundVzvod, soundConnect, soundDisconnect;

        public override void onStart()
        {
            base.onStart();
            // preattachAngle is fromAngle with y raised by 1; CheckState compares it against
            // Mathf.Round of the current local y.
            preattachAngle = fromAngle;
            preattachAngle.y += 1;

            { //получить external ссылку на объект
                objPredohr = ((PMGameController)game).objPredohr;
                objSkoba = ((PMGameController)game).objSkoba;
                objVozvrat = ((PMGameController)game).objVozvrat;
                objZaderjka = ((PMGameController)game).objZaderjka;
                objKurok = ((PMGameController)game).objKurok;
                objMagazin = ((PMGameController)game).objMagazin;
                BulletEmmiterObj = ((PMGameController)game).BulletEmmiterObj;
                objSpusk = ((PMGameController)game).objSpusk;
            }
        }

        public override void onAllDetach()
        {
            Detach();
            // A detached part gets a non-kinematic Rigidbody so physics moves it.
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            onFirePosition = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            Attach();
            // Full assembly snaps the part onto attachedBlockedBounds and makes it kinematic,
            // which is the position marked onFirePosition.
            this.transform.position = attachedBlockedBounds.transform.position;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            onFirePosition = true;
            base.onAllAttach();
        }

        public virtual void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            // Progress step 4 is reported only with objSkoba closed; detaching while it is open
            // reports nothing.
            if (objSkoba.state == PM_skoba.State.close)
            {
                ((PMGameController)game).moveDetachingProgress(4);
            }
        }

        public void PreDetach()
        {
            state = State.predetached;
            moveBoundsObj = preDetachedBounds;
            this.transform.localEulerAngles = toAngle;
        }

        public void PreAttachRotate()
        {
            state = State.preattached_rotate;
            moveBoundsObj = preAttachedBounds;
            // Snaps the part to preDetachedBounds. If the round is still in the magazin state
            // while objMagazin is attached, it is unloaded and its count returned to the magazine.
            this.transform.position = preDetachedBounds.transform.position;

            if ((BulletEmmiterObj.state == BulletEmmiter.State.magazin) && (objMagazin.state == PM_magazin.State.attached))
            {
                BulletEmmiterObj.Unload();
                objMagazin.addOneBullet();
            }
        }

        public void PreAttachMove()
        {
            state = State.preattached_move;
            moveBoundsObj = preAttachedBounds;
        }

        public void AttachZaderzka()
        {
            state = State.attached_zaderzka;
            moveBoundsObj = attachedZaderzkaBounds;
            fullZamedlitelStrike = true;
        }

        public virtual void Attach()
        {
            state = State.attached;
            
            // objPredohr in hold selects attachedBlockedBounds; otherwise attachedBounds, from
            // which CheckState can pull the part back.
            if (objPredohr.state == PM_predohr.State.hold)
            {
                moveBoundsObj = attachedBlockedBounds;
            }
            else
            {
                moveBoundsObj = attachedBounds;
            }
            this.gameObject.transform.localEulerAngles = fromAngle; 

            if (objSkoba.state == PM_skoba.State.close)
            {
                ((PMGameController)game).moveAttachingProgress(2);
            }
        }

        public void MoveBySkoba()
        {
            // This applies only while the part rests in attached_zaderzka, is untouched and
            // objVozvrat is detached, with objSkoba being touched. In that case, a negative local
            // x relative to attachedZaderzkaBounds puts the part back on it.
            if (state == State.attached_zaderzka && !touchedDown && (objVozvrat.state == PM_vozvrat.State.detached) && objSkoba.touchedDown)
            {
                if (getLocalRelativePosition(this.transform.position, attachedZaderzkaBounds.transform.position).x < 0)
                {
                    this.transform.position = attachedZaderzkaBounds.transform.position;
                }
            }
        }

        public void Fire()
        {
            // Recoil starts only from attached state on attachedBlockedBounds; any other state or
            // bounds makes Fire do nothing.
            if (state == State.attached && moveBoundsObj == attachedBlockedBounds)
            {
                isFireBack = true;
            }
        }


        protected virtual void CheckState()
        {
            MoveBySkoba();

            // Together these two checks fire on edges: stayOnZaderjka turns true on arrival at
            // attachedZaderzkaBounds, and objZaderjka.setUpZaderjka is called once, on the first
            // frame the position differs.
            if (!stayOnZaderjka && this.transform.position == attachedZaderzkaBounds.transform.position)
            {
                stayOnZaderjka = true;
            }

            if (stayOnZaderjka && this.transform.position != attachedZaderzkaBounds.transform.position)
            {
                stayOnZaderjka = false;
                objZaderjka.setUpZaderjka();
            }

            if (state == State.attached)
            {
                if (BulletEmmiterObj.state == BulletEmmiter.State.magazin)
                {
                    // BulletPos moving to the positive local x side of magazinBounds picks the
                    // round up onto this part.
                    if (getLocalRelativePosition(BulletPos.position, BulletEmmiterObj.magazinBounds.transform.position).x > 0)
                    {
                        BulletEmmiterObj.OnZatvor();
                    }
                }


                if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor)
                {
                    // BulletPos moving to the negative x side of zatvorBounds' first child emits
                    // the round.
                    if (getLocalRelativePosition(BulletPos.position, BulletEmmiterObj.zatvorBounds.transform.GetChild(0).transform.position).x < 0)
                    {
                        BulletEmmiterObj.Emmit();
                    }
                }

                if (BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                {
                    // A new round is fed only from the positive side of magazinBounds' first
                    // child, with the magazine attached and not empty and objPodavatel not held
                    // down by this part.
                    if ((getLocalRelativePosition(BulletPos.position, BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position).x > 0) &&
                         (objMagazin.state == PM_magazin.State.attached) &&
                         (objMagazin.ammo_size > 0) &&
                         !objMagazin.objPodavatel.pushedDownByZatvor)
                    {
                        BulletEmmiterObj.OnMagazin();
                    }
                }

                if ((getLocalRelativePosition(BulletPos.position, BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position).x < 0) &&
                    (objMagazin.state == PM_magazin.State.attached) &&
                    (objMagazin.ammo_size > 0))
                {
                    // On the negative side of that child, with rounds left, objMagazin checks
                    // whether its podavatel is pushed.
                    objMagazin.checkPodavatelPushed();
                }

                objKurok.rotateByZatvor();

               
                if (this.transform.position == attachedZaderzkaBounds.transform.position)
                {
                    // Arriving at attachedZaderzkaBounds while moving in negative local x engages
                    // attached_zaderzka and plays soundVzvod.
                    if (getLocalMoveDirection().x < 0)
                    {
                        AttachZaderzka();
                        GetComponent<AudioSource>().PlayOneShot(soundVzvod);
                    }
                }

                if (objPredohr.state != PM_predohr.State.hold)
                {
                    // With objPredohr out of hold, reaching attachedBounds in negative x frees the
                    // part onto attachedBounds and clears onFirePosition. A trigger already
                    // pulled, with FireAnglePercent above zero, sets razobsitelIsOn.
                    if (moveBoundsObj == attachedBlockedBounds && this.transform.position == attachedBounds.transform.position)
                    {
                        if (getLocalMoveDirection().x < 0)
                        {
                            moveBoundsObj = attachedBounds;
                            onFirePosition = false;

                            if (objSpusk.FireAnglePercent > 0)
                            {
                                objSpusk.razobsitelIsOn = true;
                            }
                        }
                    }
                }

                if (moveBoundsObj == attachedBounds && this.transform.position == attachedBounds.transform.position)
                {
                    // Returning to attachedBounds with positive x motion locks the part back on
                    // attachedBlockedBounds, marks onFirePosition and plays soundRelease.
                    if (getLocalMoveDirection().x > 0)
                    {
                        moveBoundsObj = attachedBlockedBounds;
                        onFirePosition = true;
                        GetComponent<AudioSource>().PlayOneShot(soundRelease);
                    }
                }
            }

            if (state == State.attached_zaderzka)
            {
                if (this.transform.position == attachedZaderzkaBounds.transform.position)
                {
                    // Leaving attached_zaderzka for attached needs positive motion and objZaderjka
                    // released.
                    if (getLocalMoveDirection().x > 0 && objZaderjka.isZaderjkaReleased())
                    {
                        Attach();
                    }
                }

                // Only with objSkoba open does reaching preAttachedBounds in negative x lead on to
                // preattached_move, the path toward removal.
                if ((objSkoba.state == PM_skoba.State.open) && (this.transform.position == preAttachedBounds.transform.position))
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        PreAttachMove();
                    }
                }
            }


            if (state == State.preattached_move)
            {
                // Positive motion at preAttachedBounds goes back to attached_zaderzka, while
                // positive local z at preDetachedBounds starts the rotation stage.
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
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    }
                }
            }

            if (state == State.preattached_rotate)
            {
                // Reaching preattachAngle.y while rotating back, or on release, completes the turn
                // into preattached_move with soundConnect. Reaching toAngle.y with positive x
                // motion, or on release, goes to predetached.
                if (Mathf.Round(this.transform.localEulerAngles.y) == preattachAngle.y)
                {
                    if (getTouchRotateDelta() < 0 || !touchedDown)
                    {
                        PreAttachMove();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }
                }

                if (Mathf.Round(this.transform.localEulerAngles.y) == toAngle.y)
                {
                    if (getLocalMoveDirection().x > 0 || !touchedDown)
                    {
                        PreDetach();
                    }
                }
            }



            if (state == State.predetached)
            {
                if (this.transform.position == preDetachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        // The part turns back only when moved in both negative x and negative z at
                        // preDetachedBounds while objKurok is at boevoy_vzvod.
                        if (getLocalMoveDirection().z < 0 && objKurok.state == PM_kurok.State.boevoy_vzvod)
                        {
                            PreAttachRotate();
                        }
                    }
                }


                if (getLocalMoveDirection().x > 0)
                {
                    // Without objVozvrat, the part detaches once past WithoutSpringDetachPoint in
                    // positive x. With objVozvrat, it detaches only on reaching
                    // WithSpringDetachPoint, and an untouched part is then thrown by an impulse of
                    // 38 along the parent's negative forward.
                    if (objVozvrat.state == PM_vozvrat.State.detached)
                    {
                        if (getLocalRelativePosition(this.transform.position, WithoutSpringDetachPoint.transform.position).x > 0)
                        {
                            Detach();
                        }
                    }

                    if (objVozvrat.state != PM_vozvrat.State.detached)
                    {
                        if (this.transform.position == WithSpringDetachPoint.transform.position)
                        {
                            Detach();

                            if (!this.touchedDown)
                            {
                                this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                                this.gameObject.GetComponent<Rigidbody>().AddRelativeForce(-this.transform.parent.forward * 38, ForceMode.Impulse);
                            }
                        }
                    }

                }
            }


            if (state == State.detached)
            {
                if (getLocalMoveDirection().x < 0)
                {
                    // A detached part moved in negative x re-enters predetached when its position
                    // falls inside the matching detach point's collider as seen from the camera;
                    // with objVozvrat attached, objVozvrat.AttachByZatvor is also called.
                    if (objVozvrat.state == PM_vozvrat.State.detached)
                    {
                        if (isPointCollidesFromCamera(WithoutSpringDetachPoint.GetComponent<Collider>(), this.transform.position))
                        {
                            PreDetach();
                        }
                    }

                    if (objVozvrat.state == PM_vozvrat.State.attached)
                    {
                        if (isPointCollidesFromCamera(WithSpringDetachPoint.GetComponent<Collider>(), this.transform.position))
                        {
                            PreDetach();
                            objVozvrat.AttachByZatvor();
                        }
                    }
                }
            }
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            // Any touch cancels recoil, and while attached it also clears fullZamedlitelStrike.
            isFireBack = false;

            if (state == State.attached)
            {
                fullZamedlitelStrike = false;
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            // Release restores kinematic movement except when detached, so a detached part stays
            // under physics.
            if (state != State.detached)
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            // While touched, the movement follows the state: free movement when detached, rotation
            // toward preattachAngle in preattached_rotate, and delta movement along toAngle in
            // predetached or fromAngle otherwise.
            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(toAngle);
                }

                else if (state == State.preattached_rotate)
                {
                    Rotate(toAngle, preattachAngle);
                }

                else if (state == State.predetached)
                {
                    deltaMove(toAngle);
                }

                else
                {
                    deltaMove(fromAngle);
                }
            }
            else
            {
                // Untouched, not recoiling and with objVozvrat present, a spring pull returns the
                // part. The pull steps along parent right by deltaTime times 3 in predetached, and
                // rotates by 720 times deltaTime while y exceeds middleAngle.y in
                // preattached_rotate. Elsewhere it steps by deltaTime times 4 scaled by TimeScale.
                if ((objVozvrat.state != PM_vozvrat.State.detached) && !isFireBack)
                {
                    if (state == State.predetached)
                    {
                        springMove(this.transform.parent.right * Time.deltaTime * 3, toAngle);
                    }

                    else if (state == State.preattached_rotate)
                    {
                        if (this.transform.localEulerAngles.y > middleAngle.y)
                        {
                            SpringRotate(720 * Time.deltaTime, toAngle);
                        }
                    }

                    else if (state != State.detached)
                    {
                        springMove(this.transform.parent.right * Time.deltaTime * 4 * ((PMGameController)game).TimeScale, fromAngle);
                    }
                }

                if (isFireBack)
                {
                    if (state == State.attached || state == State.attached_zaderzka || state == State.preattached_move)
                    {
                        // Recoil pushes along negative parent right at eight times deltaTime
                        // scaled by TimeScale. It stops at preAttachedBounds with objSkoba closed.
                        // At preDetachedBounds with objSkoba open, it instead switches to
                        // preattached_rotate and sets wrongFireAngle.
                        springMove(-this.transform.parent.right * Time.deltaTime * 8 * ((PMGameController)game).TimeScale, fromAngle);

                        if (this.transform.position == preAttachedBounds.transform.position && objSkoba.state == PM_skoba.State.close)
                        {
                            isFireBack = false;
                        }

                        if (this.transform.position == preDetachedBounds.transform.position && (objSkoba.state == PM_skoba.State.open))
                        {
                            PreAttachRotate();
                            this.transform.localEulerAngles = wrongFireAngle;
                            isFireBack = false;
                        }
                    }
                }
            }

            // CheckState runs after the movement above, so transitions see this frame's new
            // position.
            CheckState();
        }
    }
}
