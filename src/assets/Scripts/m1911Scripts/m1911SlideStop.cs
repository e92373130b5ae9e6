/*
 * Controls the slide stop lever, both attaching it to and detaching it from the frame and rotating
 * it as the slide stop. There are two attached states (lever raised by an empty magazine, or
 * lowered), plus predetached and detached. onUpdate moves the lever by touch or by spring and then
 * calls CheckState. CheckState switches connection states using the rounded yaw and the move
 * direction, and in the attached states rotates the lever according to where its stop point lies
 * over the slide. The slide calls setUpStoper and isStoperReleased, while this class calls the
 * slide's OnSlideStopConnect and OnSlideStopPreConnect.
 */
using UnityEngine;

/*
 * Контроллер стоппера затвора пистолета м1911
 * Толкается магазином, если патроны кончились
 */
 
namespace Assets.Scripts
{
	public class m1911SlideStop : DetailController
	{
		public enum State
		{
			pushed_by_mag,//поднят магазином
			not_pushed_by_mag,//не поднят магазином
			predetached,//отсоединяется
			detached,//не соединен
		}
		public State state = State.not_pushed_by_mag;

		public Collider DisconnectZone;
		public Collider ConnectZone;
		public Collider slideStopZone;
		public GameObject disconnectPoint;

		public GameObject attachBounds;
		public GameObject detachBounds;

		public Transform SlideStopPoint;

		/// <summary>
		/// Only the y components are used, compared after rounding to whole degrees.
		/// </summary>
		public Vector3 toAttachAngle, toDetachAngle, onStopAngle, offStopAngle;
		/// <summary>
		/// Degrees of yaw per unit of zone size, set once in onStart. For example, offStop y 40,
		/// onStop y 10 and a zone size magnitude of 0.5 give 30 / 0.5 = 60.
		/// </summary>
		float OnDeltaCoeff;

		//плунжер задержки затвора
		public GameObject SlideStopPlunger;

		public GameObject SlideStopPlungerPushedPosition;
		public GameObject SlideStopPlungerReleasedPosition;

		//звук при начале отсоединения
		public AudioClip soundPreDisconnect;
		//звук при установке на место
		public AudioClip soundAttach;

		//звук при отсоединении
		public AudioClip soundDisconnect;

		//звук при присоединении к рамке
		public AudioClip soundConnect;

		//подключенные детали
		m1911Slide slideObj;
		m1911Barrel barrelObj;
		m1911Magazine magazineObj;
		m1911RecoilPlug recoilPlug;

		//Start is called before the first frame update
		public override void onStart()
		{
			base.onStart();
			OnDeltaCoeff = (offStopAngle.y - onStopAngle.y) / slideStopZone.bounds.size.magnitude;

			slideObj = ((m1911GameCtrl)game).slideObj;
			barrelObj = ((m1911GameCtrl)game).barrelObj;
			magazineObj = ((m1911GameCtrl)game).magazineObj;
			recoilPlug = ((m1911GameCtrl)game).recoilPlugObj;
		}

		public override void onAllDetach()
		{
			Detach();
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			base.onAllDetach();
		}

		public override void onAllAttach()
		{
			// Off sets the lowered state, the attach bounds and the pushed plunger position.
			Off();
			transform.localEulerAngles = toAttachAngle;
			transform.position = attachBounds.transform.position;
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			base.onAllAttach();
		}

		public void Off()
		{
			state = State.not_pushed_by_mag;
			moveBoundsObj = attachBounds;
			SlideStopPlunger.transform.position = SlideStopPlungerPushedPosition.transform.position;
		}
		/// <summary>
		/// Differs from Off only in the state it sets.
		/// </summary>
		public void On()
		{
			state = State.pushed_by_mag;
			moveBoundsObj = attachBounds;
			SlideStopPlunger.transform.position = SlideStopPlungerPushedPosition.transform.position;
		}

		void Connect()
		{
			// Off resets the lever, the slide is moved to its slide-stop connect position, the
			// lever takes its attach angle, and onTouchUp makes the body kinematic as on release.
			Off();
			slideObj.OnSlideStopConnect();
			transform.localEulerAngles = toAttachAngle;
			//кораректировка ошибок интерполяции
			onTouchUp();
		}

		public void Predetach()
		{
			// From an attached state the slide is moved to its connect position; from detached,
			// the slide is pre-connected instead. In both cases the lever then goes predetached
			// with the plunger released.
			if (state == State.pushed_by_mag || state == State.not_pushed_by_mag)
				slideObj.OnSlideStopConnect();

			//если стоял отсоединенным, досылаем затвор
			if (state == State.detached)
				slideObj.OnSlideStopPreConnect();

			state = State.predetached;
			moveBoundsObj = attachBounds;
			SlideStopPlunger.transform.position = SlideStopPlungerReleasedPosition.transform.position;
		}

		public void Detach()
		{
			state = State.detached;
			moveBoundsObj = detachBounds;
			SlideStopPlunger.transform.position = SlideStopPlungerReleasedPosition.transform.position;
		}

		public bool isStoperReleased()
		{
			CheckState();
			// CheckState runs first so the angle is current. For example, a yaw of 39.6 rounds to
			// 40, which counts as released when offStopAngle.y is 40.
			return Mathf.Round(transform.localEulerAngles.y) <= offStopAngle.y;
		}

		public void setUpStoper()
		{
			// A raised lever drops when the magazine is absent or has ammo, unless the slide is
			// still on the stop with a magazine attached. The slide calls this right after
			// clearing stayOnZaderjka, so in that call the lever drops in either case.
			if (state == State.pushed_by_mag)
			{
				if (magazineObj.state != m1911Magazine.State.attached || magazineObj.ammo_size != 0)
				{
					if (!slideObj.stayOnZaderjka || magazineObj.state != m1911Magazine.State.attached)
						Off();
				}
			}
			//пустой магазин поднимает задержку
			if ((state == State.not_pushed_by_mag) && (magazineObj.state == m1911Magazine.State.attached) && (magazineObj.ammo_size == 0))
				On();
		}

		void CheckState()
		{
			//управление подключением
			{
				// While predetached, the lever is reinstalled when disconnectPoint is in
				// DisconnectZone, it moves toward +z and its rounded yaw equals the attach angle;
				// this reports attaching step 6. It is removed when the yaw equals the detach
				// angle while it moves toward +x and -z; this reports detaching step 4.
				if (state == State.predetached)
				{
					if (DisconnectZone.bounds.Contains(disconnectPoint.transform.position))
					{
						if (getLocalMoveDirection().z > 0)
						{
							if (Mathf.Round(transform.localEulerAngles.y) == toAttachAngle.y)
							{
								//установка задержки на место
								Connect();

								GetComponent<AudioSource>().PlayOneShot(soundAttach);
								((m1911GameCtrl)game).moveAttachingProgress(6);
							}
						}
					}
					if (Mathf.Round(transform.localEulerAngles.y) == toDetachAngle.y)
					{
						if (getLocalMoveDirection().x > 0)
						{
							if (getLocalMoveDirection().z < 0)
							{
								Detach();
								((m1911GameCtrl)game).moveDetachingProgress(4);
								
								GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
							}
						}
					}
				}

				if (state == State.detached)
				{
					if (getLocalMoveDirection().z > 0)
					{
						// Reconnecting needs movement toward +z and -x, the lever inside the
						// attach anchor child's collider as seen from the camera, the slide and
						// barrel both attached, and the barrel link inside ConnectZone.
						if (getLocalMoveDirection().x < 0 && isPointCollidesFromCamera(attachBounds.transform.GetChild(0).GetComponent<Collider>(), transform.position))
						{
							if (slideObj.state != m1911Slide.State.detached && barrelObj.state != m1911Barrel.State.detached)
							{
								if (ConnectZone.bounds.Contains(barrelObj.BarrelLinkObj.transform.position))
								{
									Predetach();
									GetComponent<AudioSource>().PlayOneShot(soundConnect);
								}
							}
						}
					}
				}
			}
			//задержка затвора
			{
				if (state == State.not_pushed_by_mag || state == State.pushed_by_mag)
				{
					// Stop rotation is handled only while SlideStopPoint lies within the slide's
					// box collider bounds.
					if (slideObj.GetComponent<BoxCollider>().bounds.Contains(SlideStopPoint.position))
					{
						if (slideStopZone.bounds.Contains(SlideStopPoint.position))
						{
							Vector3 offZaderjkaRotateAngle = offStopAngle;
							// The target angle is lowered in proportion to the distance from the
							// zone's minimum corner. For example, with offStop y 40, OnDeltaCoeff
							// 60 and a distance of 0.2, the target is 40 - 60 × 0.2 × 1.4 = 23.2.
							offZaderjkaRotateAngle.y -= OnDeltaCoeff * (slideStopZone.bounds.min - SlideStopPoint.position).magnitude*1.4f;

							// A raised lever that is not held springs toward the target at 720
							// degrees per second; otherwise it is rotated between the target and
							// toAngle.
							if (!touchedDown && state == State.pushed_by_mag)
								SpringRotate(720f * Time.deltaTime, offZaderjkaRotateAngle);
							else
								Rotate(offZaderjkaRotateAngle, toAngle);
						}
						else
						{
							if (touchedDown)
							{
								Rotate(offStopAngle, toAngle);
							}

							if (!touchedDown && state == State.pushed_by_mag)
								SpringRotate(720f * Time.deltaTime, offStopAngle);

							// A lowered lever springs back only while its rounded yaw is above
							// offStopAngle.y.
							if (!touchedDown && state == State.not_pushed_by_mag)
								if (Mathf.Round(transform.localEulerAngles.y) > offStopAngle.y)
									SpringRotate(720f * Time.deltaTime, offStopAngle);
						}
						
						
					}
					
				}

				if (state == State.pushed_by_mag || state == State.not_pushed_by_mag)
				{
					if (DisconnectZone.bounds.Contains(disconnectPoint.transform.position))
					{
						if (getLocalMoveDirection().z < 0)
						{
							if (Mathf.Round(transform.localEulerAngles.y) == toAngle.y)
							{
								// Pulling the lever out needs its yaw at toAngle, movement toward
								// -z, and either the slide being held or the recoil plug not
								// attached.
								if (slideObj.touchedDown || recoilPlug.state != m1911RecoilPlug.State.attached)
								{
									Predetach();
									GetComponent<AudioSource>().PlayOneShot(soundPreDisconnect);
								}
							}
						}
					}
				}
			}
		}

		public override void onTouchUp()
		{
			base.onTouchUp();
			if (state != State.detached)
				gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}

		// Update is called once per frame
		public override void onUpdate()
		{
			base.onUpdate();

			if (touchedDown)
			{
				if (state == State.predetached)
				{
					// While held in predetached, the lever rotates between its attach and detach
					// angles and slides along -up at 0.1 units per second until it exactly reaches
					// the attach anchor's child.
					Rotate(toAttachAngle, toDetachAngle);
					if(transform.position!=attachBounds.transform.GetChild(0).transform.position)
						springMove(-transform.up * Time.deltaTime * 0.1f, transform.localEulerAngles);
				}
				if (state == State.detached)
					freeMove(toDetachAngle);
			}

			if (!touchedDown)
			{
				if (state == State.predetached)
				{
					if (transform.position != attachBounds.transform.GetChild(0).transform.position)
						springMove(-transform.up * Time.deltaTime * 0.1f, transform.localEulerAngles);
				}

				// Released attached levers are pushed back up along +up toward the attach anchor.
				if (state == State.pushed_by_mag || state == State.not_pushed_by_mag)
				{
					if (transform.position != attachBounds.transform.position)
						springMove(transform.up * Time.deltaTime * 0.1f, transform.localEulerAngles);
				}
			}

			// Runs after movement, so the state checks see this frame's pose.
			CheckState();
		}
	}
}
