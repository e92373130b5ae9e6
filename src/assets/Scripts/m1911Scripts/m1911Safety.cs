/*
 * Toggles the M1911 thumb safety on each tap. Engaging (zero) happens only when
 * slideObj.isOnSafetyPosition() is true and also calls slideObj.OnSafety(); disengaging (onFire)
 * needs no check. The touch ends at once, and each onUpdate turns the lever toward zeroAngle or
 * onFireAngle for the current state.
 */
using UnityEngine;

/*
 * Контроллер флажкового предохранителя пистолета м1911
 * Включается только при затворе в крайнем переднем положении
 */
namespace Assets.Scripts
{
	public class m1911Safety : DetailController
	{
		public enum State
		{
			zero,//включен
			onFire,//выключен
		}
		public State state = State.onFire;

		public Vector3 zeroAngle;
		public Vector3 onFireAngle;

		//звук при переключении
		public AudioClip soundToggle;

		m1911Slide slideObj;

		public override void onStart()
		{
			base.onStart();
			slideObj = ((m1911GameCtrl)game).slideObj;
		}

		public override void onAllDetach()
		{
			base.onAllDetach();
			Zero();
			// Sets the angle directly, so the lever starts at its rest pose instead of swinging
			// there after a reset.
			transform.localEulerAngles = zeroAngle;
		}

		public override void onAllAttach()
		{
			base.onAllAttach();
			OnFire();
			transform.localEulerAngles = onFireAngle;
		}

		public void Zero()
		{
			state = State.zero;
		}

		public void OnFire()
		{
			state = State.onFire;
		}

		public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			base.onTouchDown(touch_position, pivot_point, touchIndex);

			if (state == State.onFire)
			{
				if (slideObj.isOnSafetyPosition())
				{
					Zero();
					slideObj.OnSafety();
					GetComponent<AudioSource>().PlayOneShot(soundToggle);
				}
			}
			else
			{
				OnFire();
				GetComponent<AudioSource>().PlayOneShot(soundToggle);
			}

			onTouchUp();
		}

		public override void onUpdate()
		{
			base.onUpdate();

			// The step scales with frame time: 720 × 1/60 gives 12 at 60 fps.
			if (state == State.zero)
				SpringRotate(720f * Time.deltaTime, zeroAngle);
			else
				SpringRotate(720f * Time.deltaTime, onFireAngle);
		}
	}
}
