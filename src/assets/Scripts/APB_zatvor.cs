using UnityEngine;

namespace Assets.Scripts {
    /// <summary>
    /// APB bolt. It reuses the APS bolt state machine and adds the tube and silencer parts it
    /// depends on.
    /// </summary>
    public class APB_zatvor : APS_zatvor {
        APB_trubka objTrubka;
        APB_glushak objGlushak;

        public override void onStart() {
            base.onStart();
            // The game must be an APBGameController, or this cast throws.
            objTrubka = ((APBGameController)game).objTrubka;
            objGlushak = ((APBGameController)game).objGlushak;
        }

        public override void Detach() {
            state = State.detached;
            // Detaching the bolt reports detaching step 5.
            moveBoundsObj = detachedBounds;
            ((APSGameController)game).moveDetachingProgress(5);
        }

        public override void Attach() {
            state = State.attached;
            // With the selector at hold, the bolt is limited to the blocked bounds.
            if (objPerevodchik.state == APS_perevodchik.State.hold) {
                moveBoundsObj = attachedBlockedBounds;
            } else {
                moveBoundsObj = attachedBounds;
            }
            // Rotation is reset because Attach is also reached from the rotated pre-attach states.
            gameObject.transform.localEulerAngles = fromAngle;
            // Attaching step 3 counts only with the trigger guard closed.
            if (objSkoba.state == APS_skoba.State.close) {
                ((APSGameController)game).moveAttachingProgress(3);
            }
        }

        protected override void CheckState() {
            // Задаем положения weigthed и нормального остановов в зависимости от состояния глушака
            if (objGlushak.state == APB_glushak.State.detached || objGlushak.state == APB_glushak.State.preattached) {
                preDetachedBounds.transform.GetChild(0).transform.position = objGlushak.ZatvorStoporPoint.transform.position;
            } else {
                preDetachedBounds.transform.GetChild(0).transform.position = WithSpringDetachPoint.transform.position;
            }

            // Синхронизируем позиции задержки с остальными объектами
            if (!stayOnZaderjka && transform.position == attachedZaderzkaBounds.transform.position) {
                stayOnZaderjka = true;
            }
            if (stayOnZaderjka && transform.position != attachedZaderzkaBounds.transform.position) {
                stayOnZaderjka = false;
                objZaderjka.setUpZaderjka();
            }

            // Привязанное к затвору состояние
            if (state == State.attached) {

                // Пока пуля в исходном положении
                if (BulletEmmiterObj.state == APS_BulletEmmiter.State.magazin) {

                    // Выпихиваем пулю в магазин, когда магазин находится снизу
                    if (getLocalRelativePosition(BulletPos.position, BulletEmmiterObj.magazinBounds.transform.position).x > 0) {
                        BulletEmmiterObj.OnZatvor();
                    }
                }

                // Пока затвор - вернулся, а пулю не вытащили
                if (BulletEmmiterObj.state == APS_BulletEmmiter.State.zatvor) {

                    // Выталкиваем пулю, когда затвор не вернулся
                    if (getLocalRelativePosition(BulletPos.position, BulletEmmiterObj.zatvorBounds.transform.GetChild(0).transform.position).x < 0) {
                        BulletEmmiterObj.Emmit();
                    }
                }

                // Если вытащили пулю
                if (BulletEmmiterObj.state == APS_BulletEmmiter.State.emmited) {

                    // Выталкиваем пулю, когда она полностью выдернута
                    if (getLocalRelativePosition(BulletPos.position, BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position).x > 0 && objMagazin.state == APS_magazin.State.attached && objMagazin.ammo_size > 0 && !objMagazin.objPodavatel.pushedDownByZatvor) {
                        BulletEmmiterObj.OnMagazin();
                    }

                }

                // Карректируем положение подавателя
                if (getLocalRelativePosition(BulletPos.position, BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position).x < 0 && objMagazin.state == APS_magazin.State.attached && objMagazin.ammo_size > 0) {
                    objMagazin.checkPodavatelPushed();
                }

                // The hammer follows the bolt on every attached frame.
                objKurok.rotateByZatvor();

				// Exact position equality depends on the bolt being clamped onto the bounds point.
				// Moving back onto it locks the bolt on the slide stop.
				if (transform.position == attachedZaderzkaBounds.transform.position) {
					if (getLocalMoveDirection().x < 0) {
                        AttachZaderzka();
						GetComponent<AudioSource>().PlayOneShot(soundVzvod);
					}
				}

                // Сбрасываем открытие перевода через движение по оси X
                if (objPerevodchik.state != APS_perevodchik.State.hold && moveBoundsObj == attachedBlockedBounds && transform.position == attachedBounds.transform.position) {
                    if (getLocalMoveDirection().x < 0) {
                        moveBoundsObj = attachedBounds;
                        onFirePosition = false;
                        objRazobshitel.isOn = true;
                        // The decelerator gets a full strike only when the finger is lifted.
                        objZamedlitel.strikeDown(!touchedDown);
                        objZamedlitel.changeState();
                    }
                }

                // Открываем перевод через движение по оси X
                if (moveBoundsObj == attachedBounds && transform.position == attachedBounds.transform.position) {
                    if (getLocalMoveDirection().x > 0) {
                        moveBoundsObj = attachedBlockedBounds;
                        onFirePosition = true;
                        // Opening needs both a released finger and fullZamedlitelStrike for a full
                        // strike.
                        objZamedlitel.strikeDown(!touchedDown && fullZamedlitelStrike);
                        objZamedlitel.changeState();
                        GetComponent<AudioSource>().PlayOneShot(soundRelease);
                    }
                }
            }

            // Привязанное к задержке состояние
            if (state == State.attached_zaderzka) {

                // Сброс задержки при движении по оси X
                if (transform.position == attachedZaderzkaBounds.transform.position) {
                    if (getLocalMoveDirection().x > 0 && objZaderjka.isZaderjkaReleased()) {
                        Attach();
                    }
                }

                // Движение к предварительному положению для взвода задержки
                if (objSkoba.state == APS_skoba.State.open && transform.position == preAttachedBounds.transform.position) {
                    if (getLocalMoveDirection().x < 0) {
                        PreAttachMove();
                    }
                }
            }

            // Состояние предварительной привязки движением
            if (state == State.preattached_move) {

                // Взвод задержки
                if (transform.position == preAttachedBounds.transform.position) {
                    if (getLocalMoveDirection().x > 0) {
                        AttachZaderzka();
                    }
                }

                // Движение к начальному положению для перехода в поворот вокруг вращения малого шплинта
                if (transform.position == preDetachedBounds.transform.position) {
                    if (getLocalMoveDirection().z > 0) {
                        PreAttachRotate();
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    }
                }
            }

            // Состояние предварительной привязки вращением
            if (state == State.preattached_rotate) {

                // Возврат назад к движению
                if (Mathf.Round(transform.localEulerAngles.y) == preattachAngle.y) {
                    // Lifting the finger also drops the bolt back to the move state.
                    if (getTouchRotateDelta() < 0 || !touchedDown) {
                        PreAttachMove();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }
                }

                // Сброс и переход в состояние к возврату при достижении последней угловой отметки
                if (Mathf.Round(transform.localEulerAngles.y) == toAngle.y) {
                    // Releasing at the end angle also moves on to pre-detach.
                    if (getLocalMoveDirection().x > 0 || !touchedDown) {
                        PreDetach();
                    }
                }
            }

            // При выдергивании с поворотом диска
            if (state == State.predetached) {

                // Возврат к привязанному состоянию
                if (transform.position == preDetachedBounds.transform.position) {
                    if (getLocalMoveDirection().x < 0) {
                        // Going back to rotation is allowed only with the hammer cocked.
                        if (getLocalMoveDirection().z < 0 && objKurok.state == APS_kurok.State.boevoy_vzvod) {
                            PreAttachRotate();
                        }
                    }
                }

                // Отсоединение
                if (getLocalMoveDirection().x > 0) {

                    // Если возвратная пружина не привязана
                    if (objVozvrat.state == APS_vozvrat.State.detached) {

                        // Если затвор выведен за точку привязки возвратной пружины с на-весу
                        if (getLocalRelativePosition(transform.position, WithoutSpringDetachPoint.transform.position).x > 0) {
                            Detach();
                        }

                        // Если в то же время возвратная пружина привязана
                    } else if (transform.position == WithSpringDetachPoint.transform.position) {
                        Detach();

                        // Если не держим на пальце, придаём затвору импульс назад
                        if (touchedDown == false) {
                            // The body is made non-kinematic first, or the impulse of 40 along the
                            // parent's back direction would have no effect.
                            gameObject.GetComponent<Rigidbody>().isKinematic = false;
                            gameObject.GetComponent<Rigidbody>().AddRelativeForce(-transform.parent.forward * 40, ForceMode.Impulse);
                        }
                    }
                }
            }

            // Отсоединённое состояние
            if (state == State.detached) {

                // Переход к предварительному положению при движении на пальце перед задержкой
                if (getLocalMoveDirection().x < 0 && objTrubka.state == APB_trubka.State.attached) {

                    // При свободном возвратном кронштейне
                    if (objVozvrat.state == APS_vozvrat.State.detached && isPointCollidesFromCamera(WithoutSpringDetachPoint.GetComponent<Collider>(), transform.position)) {
                        PreDetach();
                    }

                    // При привязаннном возвратном кронштейне
                    if (objVozvrat.state == APB_vozvrat.State.attached && isPointCollidesFromCamera(WithSpringDetachPoint.GetComponent<Collider>(), transform.position)) {
                        PreDetach();
                        // The spring is re-attached together with the bolt.
                        objVozvrat.AttachByZatvor();
                    }
                }
            }
        }
    }
}
