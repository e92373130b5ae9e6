/*
 * Drives a handle that turns about its local y axis, with toAngle counted as opened and fromAngle
 * as closed. While touched it follows the base Rotate. When released it springs toward its state's
 * angle at 360 degrees per second. CheckState then sets the state to the nearer end and plays a
 * sound on change. Full detach and full attach both reset it to opened.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class SR3MRuchka : DetailController
	{
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;

		public enum State{closed, opened};
		public State state = State.opened;

		public override void onStart ()
		{
			base.onStart ();	
		}
		
		public override void onAllDetach ()
		{
			Open();
			base.onAllDetach ();
		}
		
		public override void onAllAttach ()
		{
			Open();
			base.onAllAttach ();
		}
		
		public void Open()
		{
			state = State.opened;
			gameObject.transform.localEulerAngles = toAngle;
		}
		
		public void Close()
		{
			state = State.closed;
			gameObject.transform.localEulerAngles = fromAngle;
		}
		
		private void CheckState()
		{
			float springToAngle = Mathf.Abs(gameObject.transform.localEulerAngles.y - toAngle.y);
			float springFromAngle = Mathf.Abs(gameObject.transform.localEulerAngles.y - fromAngle.y);
			float minSpringAngle = Mathf.Min (springFromAngle, springToAngle);

			// When both ends are equally near, opened wins because it is tested first.
			if (minSpringAngle == springToAngle && state != State.opened)
			{
				state = State.opened;
				GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
			}
			else if (minSpringAngle == springFromAngle && state != State.closed)
			{
				state = State.closed;
				GetComponent<AudioSource>().PlayOneShot(soundConnect);
			}				
		}
		
		public override void onUpdate ()
		{
			base.onUpdate ();

			if (touchedDown)
			{
				Rotate ();
			}
			else
			{
				if (state == State.closed)
					SpringRotate (360f * Time.deltaTime, fromAngle);
				if (state == State.opened)
					SpringRotate (360f * Time.deltaTime, toAngle);
			}
			
			CheckState ();
		}
	}
}
