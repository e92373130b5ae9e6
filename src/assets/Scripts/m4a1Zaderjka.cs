/*
 * A two-state part shown by rotation: set_on at fromAngle and set_off at toAngle, with a sound
 * only on an actual change. Touching it forces set_off. Releasing it calls trySetUp, which sets it
 * on only when the magazine is attached and empty and either LowerObj is not attached or
 * ZatvornayaRamaObj is not attached. Both reset handlers turn it off and move it to StartPosition.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Zaderjka : DetailController
	{
		public enum State
		{
			set_off,
			set_on
		}

		/// <summary>
		/// With no initializer this starts as set_off, the first enum value.
		/// </summary>
		public State state;

		public AudioClip SoundOnPush;
		public AudioClip SoundOnRelease;
		
		public Transform StartPosition;

		private m4a1Magazin MagazinObj;
		private m4a1ZatvornayaRama ZatvornayaRamaObj;
		private m4a1Lower LowerObj;
		
		public override void onStart()
		{
			base.onStart();

			MagazinObj = ((m4a1GameController) game).MagazinObj;
			ZatvornayaRamaObj = ((m4a1GameController) game).ZatvornayaRamaObj;
			LowerObj = ((m4a1GameController) game).LowerObj;
		}
		
		public override void onAllDetach()
		{
			base.onAllDetach();
			
			SetOff();
			transform.position = StartPosition.position;
		}

		public override void onAllAttach()
		{
			base.onAllAttach();

			SetOff();
			transform.position = StartPosition.position;
		}

		public void SetOff()
		{
			// Repeated SetOff calls are silent, since the release sound needs the set_on state.
			if ( state == State.set_on )
			{
				GetComponent<AudioSource>().PlayOneShot(SoundOnRelease);
			}

			gameObject.transform.localEulerAngles = toAngle;
			state = State.set_off;
		}
		
		public void SetOn()
		{
			if ( state == State.set_off )
			{
				GetComponent<AudioSource>().PlayOneShot(SoundOnPush);
			}

			gameObject.transform.localEulerAngles = fromAngle;
			state = State.set_on;
		}
		
		public override void onTouchDown (Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			base.onTouchDown(touch_position, pivot_point, touchIndex);
			
			SetOff();
		}


		// метод вернуть задержку в исходное положение.
		public override void onTouchUp ()
		{
			base.onTouchUp ();
			
			trySetUp();
		}

		public void trySetUp()
		{
			// Resetting first makes the result depend only on current conditions. From set_on, a
			// passing check plays the release sound and then the push sound.
			SetOff ();
			if ( MagazinObj.state == m4a1Magazin.State.attached && MagazinObj.ammo_size == 0 )
			{
				// With LowerObj detached, only the magazine test matters.
				if ( LowerObj.state == m4a1Lower.State.attached )
				{
					if ( ZatvornayaRamaObj.state != m4a1ZatvornayaRama.State.attached )
					{
						SetOn();
					}
				}
				else
				{
					SetOn();
				}
			}
		}
		
	}
}
