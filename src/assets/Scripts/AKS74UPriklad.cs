/*
 * Drives a hinged detail that the user swings about its local z axis between fromAngle (opened)
 * and toAngle (closed). While it is touched, onUpdate turns horizontal drag into a target angle,
 * clamps that angle by the flip state of AKDummy and the state of KobraObj, and springs toward it.
 * When released, it springs to the angle of its current state. CheckState runs after every update
 * and switches the state to whichever end angle is nearer, playing a sound on each change. onStart
 * must run before onUpdate, because it fetches both objects from the game controller.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class AKS74UPriklad : DetailController
	{
		public enum State
		{
			closed,
			middle,
			opened
		}
		
		public Vector3 BlockedAngle;
		public Vector3 BlockedBySightsAngle;

		/// <summary>
		/// Target rotation that the drag accumulates into; only its z component is changed or
		/// clamped.
		/// </summary>
		private Vector3 prikladAngle = new Vector3();

		public State state = State.opened;

		RootDetail AKS74UObj;
		AKS74UKobraSights SightsObj;

		public AudioClip soundConnect;
		public AudioClip soundDisconnect;

		public override void onStart()
		{
			base.onStart();
			
			prikladAngle = new Vector3();
			AKS74UObj = ((AKS74UGameController)game).AKDummy;
			SightsObj = ((AKS74UGameController)game).KobraObj;
		}

		public override void onAllDetach()
		{
			// Both whole-assembly events put the detail back in the opened position before the
			// base handling runs.
			Open();
			base.onAllDetach();
		}
		
		public override void onAllAttach()
		{
			Open();
			base.onAllAttach();
		}

		public void Open()
		{
			state = State.opened;
			gameObject.transform.localEulerAngles = fromAngle;
			prikladAngle = fromAngle;

		}

		public void Close()
		{
			state = State.closed;
			gameObject.transform.localEulerAngles = toAngle;
			prikladAngle = toAngle;
		}

		private void CheckState()
		{
			float deltaFrom = Mathf.Abs(gameObject.transform.localEulerAngles.z - fromAngle.z);
			float deltaTo = Mathf.Abs(gameObject.transform.localEulerAngles.z - toAngle.z);
			// On a tie deltaMin equals both deltas, and opened wins because it is tested first.
			// Example: z 30, fromAngle.z 0 and toAngle.z 90 give deltas of 30 and 60, so the state
			// becomes opened.
			float deltaMin = Mathf.Min(deltaFrom, deltaTo);

			if (deltaMin == deltaFrom && state != State.opened)
			{
				state = State.opened;
				GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
			}
			else if (deltaMin == deltaTo && state != State.closed)
			{
				// Closing is refused while the sights are active and not opened, so the state
				// stays as it was and the release spring returns the detail to that angle.
				if (!SightsObj.gameObject.activeSelf || SightsObj.state == AKS74UKobraSights.State.opened)
				{
					state = State.closed;
					GetComponent<AudioSource>().PlayOneShot(soundConnect);
				}
			}

		}

		public override void onUpdate()
		{
			base.onUpdate();
			if (touchedDown)
			{
				// A drag in negative local x raises the angle; a move of 0.01 in x changes it by 1
				// degree.
				prikladAngle.z -= getLocalMoveDirection().x * 100.0f;

				// When AKDummy is not flipped, the swing stops at BlockedAngle.z instead of
				// toAngle.z.
				if (!AKS74UObj.isFlipped)
					prikladAngle.z = Mathf.Clamp(prikladAngle.z, fromAngle.z, BlockedAngle.z);
				else
				{
					if (SightsObj.gameObject.activeSelf && SightsObj.state != AKS74UKobraSights.State.opened)
						prikladAngle.z = Mathf.Clamp(prikladAngle.z, fromAngle.z, BlockedBySightsAngle.z);
					else prikladAngle.z = Mathf.Clamp(prikladAngle.z, fromAngle.z, toAngle.z);

				}
				SpringRotate(720.0f * Time.deltaTime, prikladAngle);
			}
			else
			{
				if (state == State.closed)
				{
					if (gameObject.transform.localEulerAngles.z != toAngle.z)
						SpringRotate(720.0f * Time.deltaTime, toAngle);
				}
				if (state == State.opened)
				{
					if (gameObject.transform.localEulerAngles.z != fromAngle.z)
						SpringRotate(720.0f * Time.deltaTime, fromAngle);
				}
				// Keeps the drag target at the current angle, so the next touch continues from
				// where the spring left off instead of jumping.
				prikladAngle.z = transform.localEulerAngles.z;

			}
			CheckState();
		}
	}
}
