/*
 * Runs the hammer as a five-state machine over its local y angle. Each state sets a
 * fromAngle/toAngle pair through the On*, Fire and FireBack methods. onUpdate either rotates with
 * the touch or springs toward toAngle, then CheckState reads the rounded angle and the sear to
 * change state. rotateBySlide lets the slide push the hammer back, and a finished fall in fire
 * strikes the firing pin when the slide is in firing position. The sear, pin and slide references
 * come from onStart.
 */
using UnityEngine;

/*
 * Контроллер курка пистолета м1911
 * Взводится затвором, удерживается шепталом, при спуске бьет по ударнику
 */
namespace Assets.Scripts
{
	public class m1911Hammer : DetailController
	{
		public enum State
		{
			fire_back,//откинут после удара
			fire,//падает на ударник
			safety_locked,//на предохранительном взводе
			safety,//между взводами
			cocked,//на боевом взводе
		}
		public State state = State.safety_locked;

		/// <summary>
		/// The clamps and ReturnFromFire rely on the y values rising in this order: maxAngle,
		/// CockedAngle, SafetyAngle, fireBackAngle.
		/// </summary>
		public Vector3 fireBackAngle;
		public Vector3 SafetyLockedAngle;
		public Vector3 SafetyAngle;
		public Vector3 CockedAngle;
		public Vector3 maxAngle;

		//точка затвора, толкающая курок
		public GameObject objSlidePusherPoint;

		//звуки
		public AudioClip soundOnCock;
		public AudioClip soundOnSafety;
		public AudioClip soundFire;

		//подключенные детали
		m1911Sear searObj;
		m1911FiringPin firingPinObj;
		m1911Slide slideObj;

		public override void onStart()
		{
			base.onStart();
			searObj = ((m1911GameCtrl)game).searObj;
			firingPinObj = ((m1911GameCtrl)game).firingPinObj;
			slideObj = ((m1911GameCtrl)game).slideObj;
		}

		public override void onAllDetach()
		{
			OnSafetyLocked();
			transform.localEulerAngles = SafetyLockedAngle;
		}

		public override void onAllAttach()
		{
			OnSafetyLocked();
			transform.localEulerAngles = SafetyLockedAngle;
			base.onAllAttach();
		}

		public void FireBack()
		{
			state = State.fire_back;
			fromAngle = maxAngle;
			toAngle = fireBackAngle;
		}

		public void Fire()
		{
			state = State.fire;
			fromAngle = maxAngle;
			toAngle = fireBackAngle;
		}

		public void OnSafetyLocked()
		{
			state = State.safety_locked;
			fromAngle = CockedAngle;
			toAngle = SafetyLockedAngle;
		}

		public void OnSafety()
		{
			state = State.safety;
			fromAngle = CockedAngle;
			toAngle = SafetyAngle;
		}

		public void OnCock()
		{
			state = State.cocked;
			fromAngle = maxAngle;
			toAngle = CockedAngle;
		}

		//затвор при откате отводит курок назад
		public void rotateBySlide()
		{
			// The wider the angle between the pusher point and the parent's forward axis, the
			// smaller the target y. For example, fireBackAngle.y 60 and a 40° angle give 20, which
			// is then clamped between maxAngle.y and the current state's rest angle.
			toAngle.y = fireBackAngle.y - Vector3.Angle(objSlidePusherPoint.transform.position - transform.position, transform.parent.forward);

			if (state == State.cocked)
				toAngle.y = Mathf.Clamp(toAngle.y, maxAngle.y, CockedAngle.y);
			if (state == State.safety)
				toAngle.y = Mathf.Clamp(toAngle.y, maxAngle.y, SafetyAngle.y);
			if (state == State.safety_locked)
				toAngle.y = Mathf.Clamp(toAngle.y, maxAngle.y, SafetyLockedAngle.y);
			if (state == State.fire_back || state == State.fire)
				toAngle.y = Mathf.Clamp(toAngle.y, maxAngle.y, fireBackAngle.y);

			// Only a released hammer is pushed, and only toward smaller y; a hammer caught in fire
			// is then given a state from where it now sits.
			if (!touchedDown)
			{
				if (toAngle.y < transform.localEulerAngles.y)
				{
					SpringRotate(2500f * Time.deltaTime, toAngle);
					if (state == State.fire)
						ReturnFromFire();
				}
			}

			CheckState();
		}

		void CheckState()
		{
			if (state == State.fire)
			{
				// The fall ends when the rounded y equals fireBackAngle.y. The sound and the pin
				// strike need the hammer released, so a hand-lowered hammer lands in fire_back
				// silently.
				if (Mathf.Round(transform.localEulerAngles.y) == fireBackAngle.y)
				{
					FireBack();

					if (!touchedDown)
					{
						GetComponent<AudioSource>().PlayOneShot(soundFire);

						if (slideObj.isOnFirePosition())
							firingPinObj.Fire();
					}
				}
			}

			if (state == State.fire_back)
			{
				// Once the rounded y drops below SafetyAngle.y the hammer catches at the safety
				// notch; the click plays only if the sear is on the hammer.
				if (Mathf.Round(transform.localEulerAngles.y) < SafetyAngle.y)
				{
					OnSafety();
					if (searObj.state == m1911Sear.State.onHammer)
						GetComponent<AudioSource>().PlayOneShot(soundOnSafety);
				}
			}

			if (state == State.safety_locked)
			{
				if (!searObj.isOnSafety())
					OnSafety();
			}

			if (state == State.safety)
			{
				if (Mathf.Round(transform.localEulerAngles.y) <= CockedAngle.y)
				{
					OnCock();
					if (searObj.state == m1911Sear.State.onHammer)
						GetComponent<AudioSource>().PlayOneShot(soundOnCock);
				}
				else if (searObj.isOnSafety())
				{
					OnSafetyLocked();
				}
				else if (Mathf.Round(transform.localEulerAngles.y) == SafetyAngle.y)
				{
					if (!touchedDown)
						Fire();
					else if (getTouchRotateDelta() > 0)
						FireBack();
				}
			}

			if (state == State.cocked)
			{
				//шептало сошло с боевого взвода
				if (!searObj.isCocked())
					OnSafety();
			}
		}

		void ReturnFromFire()
		{
			// Sorts the current angle into three inclusive bands. For example, with CockedAngle.y
			// 10 and SafetyAngle.y 30, a y of 20 gives safety and a y of 10 gives cocked.
			if (transform.localEulerAngles.y >= maxAngle.y && transform.localEulerAngles.y <= CockedAngle.y)
				OnCock();

			if (transform.localEulerAngles.y > CockedAngle.y && transform.localEulerAngles.y <= SafetyAngle.y)
				OnSafety();

			if (transform.localEulerAngles.y > SafetyAngle.y && transform.localEulerAngles.y <= fireBackAngle.y)
				FireBack();
		}

		public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			base.onTouchDown(touch_position, pivot_point, touchIndex);
			// Grabbing a falling hammer stops the fall and picks a state from its current angle.
			if (state == State.fire)
				ReturnFromFire();
		}

		public override void onUpdate()
		{
			base.onUpdate();

			if (touchedDown)
				Rotate();
			else
				SpringRotate(1000f * Time.deltaTime * ((m1911GameCtrl)game).TimeScale, toAngle);

			CheckState();
		}
	}
}
