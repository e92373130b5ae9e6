/*
 * Runs the slide as a state machine in which each state is paired with a bounds object, assigned
 * to moveBoundsObj, that limits where the slide can move. onUpdate moves the slide by touch, or,
 * once it is released, pushes it back after a shot or returns it by spring, and then calls
 * CheckState. CheckState compares the exact position with bounds anchors and reads the local move
 * direction to switch states, play sounds and report progress to the game controller. It also
 * drives neighbouring parts: hammer rotation, barrel link calls, the safety, the slide stop and
 * the bullet emitter's feed cycle. The part references are fetched from m1911GameCtrl in onStart,
 * which must run first.
 */
using UnityEngine;

namespace Assets.Scripts
{
	/*
	 * Контроллер затвора м1911
	 * 
	 */

	public class m1911Slide : DetailController
	{
		/// <summary>
		/// Pairings used by the code: detached uses detachedBounds, predetached uses
		/// preDetachedBounds, attached_with_barrel uses attachedBlockedBounds or
		/// attachedWithBarrelBounds, attached_without_barrel uses attachedWithoutBarrelBounds, and
		/// attached_stoper uses attachedStoperBounds.
		/// </summary>
		public enum State
		{
			detached,//не соединен
			predetached,//отсоединяется
			attached_with_barrel,//соединен со стволом
			attached_without_barrel,//соединен без ствола
			attached_stoper,
		}
		/// <summary>
		/// Starts attached; onAllAttach pairs this state with attachedBlockedBounds and snaps the
		/// slide to that anchor.
		/// </summary>
		public State state = State.attached_with_barrel;

		/// <summary>
		/// Each bounds object serves two roles: it is a movement limit assigned to moveBoundsObj,
		/// and its transform position is an anchor that CheckState compares with the slide position
		/// for exact equality.
		/// </summary>
		public GameObject detachedBounds;
		public GameObject preDetachedBounds;
		public GameObject attachedWithBarrelBounds;
		public GameObject attachedBlockedBounds;
		public GameObject slideStopConnectPosition;
		public GameObject attachedWithoutBarrelBounds;
		public GameObject attachedStoperBounds;

		//зона, в которой можно начинать присоединение затвора к рамке
		public Collider connectZone;

		//зона, в которой можно включить предохранитель
		public Collider onSafetyZone;
		public GameObject connectPoint;
		
		public GameObject safetyStartPosition;

		//звук при упоре затвора в задержку
		public AudioClip soundBack;

		//стоит ли затвор на защедржке
		public bool stayOnZaderjka = false;

		//движется ли затвор из-за особенностей выстрела
		public bool isFireBack = false;

		//позиция толкателя затвора
		public Transform BulletPusherPos;

		//позиция выброса патрона
		public Transform BulletExtractPos;

		//подключенные детали
		m1911Hammer hammerObj;
		/// <summary>
		/// Resolved from the game controller in onStart; they stay null until then.
		/// </summary>
		m1911SlideStop slideStopObj;
		m1911Barrel barrelObj;
		m1911Safety safetyObj;
		m1911BulletEmmiter BulletEmmiterObj;
		m1911Magazine magazineObj;
		m1911RecoilGuide recoilGuide;
		m1911RecoilPlug recoilPlug;

		//звуки
		//звук при досыле затвора
		public AudioClip soundRelease;

		//звук при присоединении к рамке
		public AudioClip soundConnect;

		//звук при отсоединении от рамки
		public AudioClip soundDisconnect;

		//Start is called before the first frame update
		public override void onStart()
		{
			base.onStart();
			hammerObj = ((m1911GameCtrl)game).hammerObj;
			slideStopObj = ((m1911GameCtrl)game).slideStopObj;
			barrelObj = ((m1911GameCtrl)game).barrelObj;
			safetyObj = ((m1911GameCtrl)game).safetyObj;
			BulletEmmiterObj = ((m1911GameCtrl)game).BulletEmmiterObj;
			magazineObj = ((m1911GameCtrl)game).magazineObj;
			recoilGuide = ((m1911GameCtrl)game).recoilGuideObj;
			recoilPlug = ((m1911GameCtrl)game).recoilPlugObj;
		}

		public override void onAllDetach()
		{
			Detach();
			isFireBack = false;
			// Turns physics on so the loose slide can fall; onAllAttach, and onTouchUp when
			// attached, make the body kinematic again.
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			base.onAllDetach();
		}

		public override void onAllAttach()
		{
			base.onAllAttach();
			// AttachWithBarrel changes moveBoundsObj only when leaving predetached or
			// attached_without_barrel, so the bounds are set explicitly on the next lines.
			AttachWithBarrel();
			isFireBack = false;
			moveBoundsObj = attachedBlockedBounds;
			// Snaps to the blocked anchor, the position isOnFirePosition treats as ready to fire.
			transform.position = attachedBlockedBounds.transform.position;
			transform.localEulerAngles = toAngle;

			gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}

		public void Detach()
		{
			state = State.detached;
			moveBoundsObj = detachedBounds;
		}

		public void PreDetach()
		{
			state = State.predetached;
			moveBoundsObj = preDetachedBounds;
			// The barrel is notified only while it is attached.
			if (barrelObj.state != m1911Barrel.State.detached)
				barrelObj.OnSlideDetaching();
		}

		public void OnSlideStopPreConnect()
		{
			if (state == State.predetached || state == State.attached_with_barrel)
			{
				AttachWithBarrel();
				// Snaps the slide forward to the blocked anchor only from predetached or
				// attached_with_barrel; other states keep their position.
				transform.position = attachedBlockedBounds.transform.position;
			}
			if (barrelObj.state != m1911Barrel.State.detached)
				barrelObj.OnSlideStopPreConnect();
		}

		public void OnSlideStopConnect()
		{
			// Moves to the slide-stop connect position whatever the current state.
			transform.position = slideStopConnectPosition.transform.position;

			if (barrelObj.state != m1911Barrel.State.detached)
				barrelObj.OnSlideStopConnect();
		}

		public void AttachWithBarrel()
		{
			// From attached_with_barrel, detached or attached_stoper, the state changes but
			// moveBoundsObj keeps its previous value.
			if (state == State.predetached)
				moveBoundsObj = attachedBlockedBounds;

			if (state == State.attached_without_barrel)
				moveBoundsObj = attachedWithBarrelBounds;

			state = State.attached_with_barrel;
		}

		public void AttachWithoutBarrel()
		{
			state = State.attached_without_barrel;
			moveBoundsObj = attachedWithoutBarrelBounds;
		}

		public void AttachStoper()
		{
			state = State.attached_stoper;
			moveBoundsObj = attachedStoperBounds;
		}

		//стоит ли затвор в положении для выстрела
		public bool isOnFirePosition()
		{
			// A slide in attached_with_barrel on the wider attachedWithBarrelBounds does not
			// count; the blocked bounds are required too.
			return (state == State.attached_with_barrel) && (moveBoundsObj == attachedBlockedBounds);
		}

		public bool isOnSafetyPosition()
		{
			// True if the safety start point is inside onSafetyZone, or the slide is detached, or
			// the slide is predetached with connectPoint on the positive local-x side of
			// safetyStartPosition.
			return (onSafetyZone.bounds.Contains(safetyStartPosition.transform.position))
				||(state == State.detached)
				|| (state == State.predetached && getLocalRelativePosition(connectPoint.transform.position, safetyStartPosition.transform.position).x > 0);
		}

		public void OnSafety()
		{
			// Uses the negative-x side, the reverse of isOnSafetyPosition; at exactly zero neither
			// test passes.
			if (state == State.attached_with_barrel || (state == State.predetached && getLocalRelativePosition(connectPoint.transform.position, safetyStartPosition.transform.position).x < 0))
			{
				OnSlideStopPreConnect();
			}
		}

		public void Fire()
		{
			if (state == State.attached_with_barrel)
			{
				// Firing only in attached_with_barrel; isFireBack makes onUpdate drive the slide
				// back until it reaches the stoper anchor's first child.
				isFireBack = true;
				BulletEmmiterObj.Fire();
			}
		}

		void CheckState()
		{
			//стоит ли затвор на задержке
			if (!stayOnZaderjka && transform.position == attachedStoperBounds.transform.position)
				stayOnZaderjka = true;

			// When the slide leaves the stop anchor, the flag is cleared before setUpStoper is
			// called, so the slide stop sees the slide as off the stop when deciding whether to
			// drop.
			if (stayOnZaderjka && transform.position != attachedStoperBounds.transform.position)
			{
				stayOnZaderjka = false;
				slideStopObj.setUpStoper();
			}

			//условия прохождения сцепления
			{
				//присоединение и отсоединение затвора от рамки
				{
					// Starting to attach needs all of these in the same frame: detached,
					// connectPoint inside connectZone as seen from the camera, movement toward
					// negative local z and x, and the barrel in attached_unmove. Then the slide
					// goes predetached, plays a sound and reports attaching step 5.
					if (state == State.detached && isPointCollidesFromCamera(connectZone, connectPoint.transform.position))
					{
						if (getLocalMoveDirection().z < 0)
						{
							if (getLocalMoveDirection().x < 0)
							{
								if (barrelObj.state == m1911Barrel.State.attached_unmove)
								{
									PreDetach();
									GetComponent<AudioSource>().PlayOneShot(soundConnect);
									((m1911GameCtrl)game).moveAttachingProgress(5);
								}
							}
						}
					}

					if (state == State.predetached)
					{
						// While predetached, moving connectPoint to the negative-x side of the
						// safety start point with the safety in its zero state triggers the
						// safety's OnFire.
						if (getLocalRelativePosition(connectPoint.transform.position, safetyStartPosition.transform.position).x < 0 && safetyObj.state == m1911Safety.State.zero)
							safetyObj.OnFire();

						// Reaching the blocked anchor while moving toward -x completes the attach;
						// the barrel gets AttachMove only if both the slide stop and the barrel
						// are attached.
						if (transform.position == attachedBlockedBounds.transform.position)
						{
							if (getLocalMoveDirection().x < 0)
							{
								AttachWithBarrel();
								if (slideStopObj.state != m1911SlideStop.State.detached && barrelObj.state != m1911Barrel.State.detached)
									barrelObj.AttachMove();
							}
						}

						// The reverse path: at the predetached anchor, moving toward +x and +z,
						// the slide detaches and reports detaching step 5.
						if (transform.position == preDetachedBounds.transform.position)
						{
							if (getLocalMoveDirection().x > 0)
							{
								if (getLocalMoveDirection().z > 0)
								{
									Detach();
									((m1911GameCtrl)game).moveDetachingProgress(5);
									GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
								}
							}
						}
					}

					
				}

				//движение затвора по рамке
				{
					if (state == State.attached_with_barrel || state == State.attached_without_barrel || state == State.attached_stoper)
					{
						// Called every frame in each attached state, so the hammer follows the
						// slide's position.
						hammerObj.rotateBySlide();
					}
					
					if (state == State.attached_with_barrel)
					{
						// Moving back (-x) at the without-barrel anchor with the slide stop
						// attached moves the slide into attached_without_barrel.
						if (transform.position == attachedWithoutBarrelBounds.transform.position)
						{
							if (getLocalMoveDirection().x < 0)
							{
								if (slideStopObj.state != m1911SlideStop.State.detached)
								{
									AttachWithoutBarrel();
								}
							}
						}
						
						// With the slide stop removed and the safety not in its zero state,
						// pushing forward (+x) at the blocked anchor starts detaching; a moving
						// barrel is switched to unmove.
						if (transform.position == attachedBlockedBounds.transform.position)
						{
							if (slideStopObj.state == m1911SlideStop.State.detached)
							{
								if (getLocalMoveDirection().x > 0)
								{
									if (safetyObj.state != m1911Safety.State.zero)
									{
										PreDetach();
										if (barrelObj.state == m1911Barrel.State.attached_move)
											barrelObj.AttachUnMove();
									}
								}
							}
						}
						

						// Widens the bounds from blocked to with-barrel when the slide, at the
						// with-barrel anchor, moves toward -x and the safety is not in its zero
						// state, so the slide can travel further back.
						if (safetyObj.state != m1911Safety.State.zero)
						{
							if(moveBoundsObj == attachedBlockedBounds)
							{
								if (transform.position == attachedWithBarrelBounds.transform.position)
								{
									if (getLocalMoveDirection().x < 0)
									{
										moveBoundsObj = attachedWithBarrelBounds;
									}
								}
							}
						}


						//считаем вход в сцепление
						{
							// The narrowing counterpart: reaching the with-barrel anchor while
							// moving +x locks the bounds back to blocked. The release sound plays
							// only when the slide is not held and the slide stop is attached.
							if (moveBoundsObj == attachedWithBarrelBounds)
							{
								if (transform.position == attachedWithBarrelBounds.transform.position)
								{
									if (getLocalMoveDirection().x > 0)
									{
										moveBoundsObj = attachedBlockedBounds;
										if(!touchedDown && slideStopObj.state != m1911SlideStop.State.detached)//также мы получим звук при толкании затвора назад
											GetComponent<AudioSource>().PlayOneShot(soundRelease);
										
									}
								}
							}
						}
					}
					// Forward (+x) at its own anchor returns the slide to attached_with_barrel;
					// back (-x) at the stoper anchor puts the slide onto the stop with the
					// soundBack clip.
					if (state == State.attached_without_barrel)
					{
						if (transform.position == attachedWithoutBarrelBounds.transform.position)
						{
							if (getLocalMoveDirection().x > 0)
							{
								AttachWithBarrel();
							}
						}
						if (transform.position == attachedStoperBounds.transform.position)
						{
							if (getLocalMoveDirection().x < 0)
							{
								AttachStoper();
								GetComponent<AudioSource>().PlayOneShot(soundBack);
							}
						}
					}
					if (state == State.attached_stoper)
					{
						if (transform.position == attachedStoperBounds.transform.position)
						{
							if (getLocalMoveDirection().x > 0)
							{
								// Leaves the stop only when moving forward and the slide stop
								// reports its lever lowered.
								if (slideStopObj.isStoperReleased())
								{
									AttachWithoutBarrel();
								}
							}
						}
						
					}
				}

				//подача патрона
				{
					// Feed cycle through the emitter states magazin, zatvor and emmited. The
					// pusher passing to the positive-x side of the magazine bounds takes the round
					// into the slide. The pusher going to the negative-x side of the extract point
					// ejects it. The pusher going to the negative-x side of the magazine bounds'
					// first child, with the magazine attached and ammo_size above zero, queues the
					// next round.
					if (state == State.attached_stoper || state == State.attached_with_barrel || state == State.attached_without_barrel)
					{
						if (BulletEmmiterObj.state == BulletEmmiter.State.magazin)
						{
							if (getLocalRelativePosition(BulletPusherPos.position, BulletEmmiterObj.magazinBounds.transform.position).x > 0)
								BulletEmmiterObj.OnZatvor();
						}

						if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor)
						{
							if (getLocalRelativePosition(BulletPusherPos.position, BulletExtractPos.position).x < 0)
								BulletEmmiterObj.Emmit();
						}

						if (BulletEmmiterObj.state == BulletEmmiter.State.emmited)
						{
							if (getLocalRelativePosition(BulletPusherPos.position, BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position).x < 0 && magazineObj.state == m1911Magazine.State.attached && magazineObj.ammo_size > 0)
								BulletEmmiterObj.OnMagazin();
						}
					}
				}
			}//условия прохождения сцепления
		}

		public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			base.onTouchDown(touch_position, pivot_point, touchIndex);
			// Grabbing the slide cancels the recoil push, so the touch takes over.
			isFireBack = false;
		}

		public override void onTouchUp()
		{
			base.onTouchUp();
			// Stays non-kinematic only when detached, so a loose slide keeps its physics after
			// release.
			if (state != State.detached)
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}

		// Update is called once per frame
		public override void onUpdate()
		{
			base.onUpdate();

			if (touchedDown)
			{
				if (state == State.detached)
					freeMove(toAngle);
				else
				{
					// Touch movement along the bounds is skipped while the recoil push is active.
					if (!isFireBack)
						deltaMove(toAngle);
				}
			}

			if (!touchedDown)
			{
				//эффект отката при выстреле в сторону ствола
				if(isFireBack)
				{
					if (state == State.attached_with_barrel || state == State.attached_without_barrel || state == State.attached_stoper)
					{
						// The recoil moves toward -right at 8 units per second scaled by
						// TimeScale, and ends only when the position exactly equals the stoper
						// anchor's first child.
						springMove(-transform.right * Time.deltaTime * ((m1911GameCtrl)game).TimeScale * 8, fromAngle);
                        if (transform.position == attachedStoperBounds.transform.GetChild(0).transform.position)
                        {
							isFireBack = false;
						}
							
					}
				}
				else//в противном случае возвращаем затвор пружиной
				{
					if (state != State.detached && state != State.predetached)
					{
						if (recoilGuide.state == m1911RecoilGuide.State.attached_on_slide && recoilPlug.state == m1911RecoilPlug.State.attached)
						{
							// The spring return runs at 4 units per second, half the recoil speed,
							// and only when the recoil guide is on the slide and the recoil plug
							// is attached; otherwise a released slide stays where it was left.
							springMove(transform.right * Time.deltaTime * ((m1911GameCtrl)game).TimeScale * 4, fromAngle);
						}
					}
				}
			}

			// Runs after movement, so the transitions test this frame's position.
			CheckState();
		}
	}
}
