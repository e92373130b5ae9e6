/*
 * Models a hinged sight that is turned by touch between fromAngle (closed) and toAngle (opened).
 * When let go, it is pulled toward its current state's angle with a step of 720 × Time.deltaTime.
 * CheckState then sets the state by whichever end the local y angle is nearer to. Any whole-weapon
 * attach or detach snaps it closed first.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class AKS74UKobraSights : DetailController
	{
		public enum State
		{
			opened,
			closed
		}

		public State state = State.closed;

		public AudioClip soundOpen;
		public AudioClip soundClose;

		public override void onStart()
		{
			base.onStart();
		}

		public override void onAllDetach()
		{
			Close();
			base.onAllDetach();
		}

		public override void onAllAttach()
		{
			Close();
			base.onAllAttach();
		}

		public void Close()
		{
			state = State.closed;
			gameObject.transform.localEulerAngles = fromAngle;
		}

		private void CheckState()
		{
			float deltaFrom = Mathf.Abs(gameObject.transform.localEulerAngles.y - fromAngle.y);
			float deltaTo = Mathf.Abs(gameObject.transform.localEulerAngles.y - toAngle.y);

			// A tie leaves the state unchanged, and the state guards make each clip play once per
			// switch rather than every frame.
			if (deltaTo < deltaFrom && state != State.opened)
			{
				state = State.opened;
				GetComponent<AudioSource>().PlayOneShot(soundOpen);
			}
			else if (deltaFrom < deltaTo && state != State.closed)
			{
				state = State.closed;
				GetComponent<AudioSource>().PlayOneShot(soundClose);
			}
		}

		public override void onUpdate()
		{
			base.onUpdate();
			if (touchedDown)
			{
				Rotate();
			}
			else
			{
				if (state == State.opened)
					SpringRotate(720.0f * Time.deltaTime, toAngle);
				else
					SpringRotate(720.0f * Time.deltaTime, fromAngle);
			}
			CheckState();
		}
	}
}
