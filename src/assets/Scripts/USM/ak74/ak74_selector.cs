/*
 * Runs the fire selector with three positions: single, multi and hold. Each frame calcStateAngle
 * snaps the state to the nearest of the three angles and plays a click on change. The lever then
 * follows the user's drag, allowed only while the trigger reports released rotation, or springs
 * back to its state angle. The upper limit is cut to preholdAngle while the slider is in
 * attached_reload.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ak74_selector : DetailController
    {
		public enum State {
			single,
			multi,
			hold
		}

		public State state;

		public Vector3 singleAngle;
		public Vector3 multiAngle;
		public Vector3 preholdAngle;
		public Vector3 holdAngle;

		Vector3 stateAngle;

		public AudioClip SoundOnPosition;

		public override void onStart ()
		{
			base.onStart ();
			GetComponent<AudioSource>().clip = SoundOnPosition;

			// Replaces the inspector singleAngle and holdAngle with the rotation limits.
			singleAngle = fromAngle;
			holdAngle = toAngle;
		}

		public override void onAllDetach ()
		{
			base.onAllDetach ();
			Single ();
		}

		public override void onAllAttach ()
		{
			base.onAllAttach ();
			Hold ();
		}

		public void Single() {
			gameObject.transform.localEulerAngles = singleAngle;
			stateAngle = singleAngle;
			state = State.single;
		}
		public void Multi() {
			gameObject.transform.localEulerAngles = multiAngle;
			stateAngle = multiAngle;
			state = State.multi;
		}
		public void Hold() {
			gameObject.transform.localEulerAngles = holdAngle;
			stateAngle = holdAngle;
			state = State.hold;
		}

		public override void onUpdate ()
		{
			base.onUpdate ();
			// Keeps the lever short of hold while the slider is in attached_reload.
			if (pp19GameCtrl.instance.pp19SliderObj.state == pp19Slider.State.attached_reload) {
				toAngle = preholdAngle;
			} else {
				toAngle = holdAngle;
			}

			calcStateAngle ();

			// Dragging only works while the trigger is near its released angle. Otherwise the
			// lever springs to the snapped position.
			if (touchedDown && Assets.Scripts.ak74_USM.instance.ak74TriggerObj.onReleasedRotation()) {
				RotateToDirection ();
			} else {
				SpringRotate (360 * Time.deltaTime, stateAngle);
			}
		}

		void calcStateAngle() {
			float delta1 = Mathf.Abs (gameObject.transform.localEulerAngles.y - singleAngle.y);
			float delta2 = Mathf.Abs (gameObject.transform.localEulerAngles.y - multiAngle.y);
			float delta3 = Mathf.Abs (gameObject.transform.localEulerAngles.y - holdAngle.y);

			// Example: angle 10 with single 0, multi 15 and hold 40 gives deltas 10, 5 and 30, so
			// multi is chosen. A branch fires only when the state changes, so the click plays once
			// per switch.
			float mindelta = Mathf.Min (Mathf.Min (delta1, delta2), delta3);

			if (mindelta == delta1 && state!=State.single) {
				state = State.single;
				stateAngle = singleAngle;
				transform.localEulerAngles = stateAngle;
				GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);

			} else if (mindelta == delta2 && state!=State.multi) {
				state = State.multi;
				stateAngle = multiAngle;
				transform.localEulerAngles = stateAngle;
				GetComponent<AudioSource>().PlayOneShot (GetComponent<AudioSource>().clip);

			} else if (mindelta == delta3 && state!=State.hold) {
				state = State.hold;
				stateAngle = holdAngle;
				transform.localEulerAngles = stateAngle;
				GetComponent<AudioSource>().PlayOneShot (GetComponent<AudioSource>().clip);
				// Every entry into hold advances attaching progress by 5.
				game.moveAttachingProgress (5);
			}
		}
	}
}
