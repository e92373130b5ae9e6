/*
 * Drives a folding part that the user drags around its local z axis between an opened end at
 * fromAngle and a closed end at toAngle. Each frame onUpdate follows the drag within clamped
 * limits, or springs back to the end that matches the state. CheckState then sets the state to the
 * nearer end and plays a sound when it changes. The root and PSO details come from the game
 * controller and limit how far the part can close.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class SR3MPriklad : DetailController
	{
		/// <summary>
		/// Drag target. Only its z changes, and on release it is reset to the current z, so the
		/// next drag starts from the real angle.
		/// </summary>
		private Vector3 prikladAngle;
		private RootDetail SR3MObj;
		private VSSPSO PsoObj;
	
		public Vector3 BlockedAngle;
		public Vector3 BlockedByPSOAngle;
		
		public AudioClip soundConnect;
		public AudioClip soundDisconnect;

		public enum State{closed, middle, opened};
		public State state = State.opened;

		public override void onStart ()
		{
			base.onStart ();	
			
			prikladAngle = new Vector3 ();
			SR3MObj = ((SR3MGameController) game).VSSRoot;
			PsoObj = ((SR3MGameController) game).PSO;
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
			// Example: with fromAngle.z 0, toAngle.z 90 and current 50, the distances are 50 and
			// 40, so closed wins. On a tie, opened wins because it is tested first.
			float springFromAngle = Mathf.Abs(gameObject.transform.localEulerAngles.z - fromAngle.z);
			float springToAngle = Mathf.Abs(gameObject.transform.localEulerAngles.z - toAngle.z);
			float minSpringAngle = Mathf.Min (springFromAngle, springToAngle);

			if (minSpringAngle == springFromAngle && state != State.opened)
			{
				state = State.opened;
				GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
			}
			else if (minSpringAngle == springToAngle && state != State.closed)
			{
				// Closing is refused while the PSO detail is active and not detached.
				if (!PsoObj.gameObject.activeSelf || PsoObj.state == VSSPSO.State.detached)
				{
					state = State.closed;
					GetComponent<AudioSource>().PlayOneShot(soundConnect);
				}
			}				
		}
		
		public override void onUpdate ()
		{
			base.onUpdate ();

			if (touchedDown)
			{
				// Horizontal drag moves the target 100 degrees per unit. When unflipped the limit
				// is BlockedAngle; when flipped with the PSO fitted it is BlockedByPSOAngle;
				// otherwise it is toAngle.
				prikladAngle.z -= getLocalMoveDirection().x * 100.0F;
				if (!SR3MObj.isFlipped)
					prikladAngle.z = Mathf.Clamp (prikladAngle.z, fromAngle.z, BlockedAngle.z);
				else if (PsoObj.gameObject.activeSelf && PsoObj.state != VSSPSO.State.detached)
					prikladAngle.z = Mathf.Clamp (prikladAngle.z, fromAngle.z, BlockedByPSOAngle.z);
				else prikladAngle.z = Mathf.Clamp (prikladAngle.z, fromAngle.z, toAngle.z);
				
				SpringRotate (720f * Time.deltaTime, prikladAngle);
			}
			else
			{
				if (state == State.closed)
				{
					if (gameObject.transform.localEulerAngles.z != toAngle.z)
						SpringRotate (720f * Time.deltaTime, toAngle);
				}
				
				if (state == State.opened)
				{
					if (gameObject.transform.localEulerAngles.z != fromAngle.z)
						SpringRotate (720f * Time.deltaTime, fromAngle);
				}
				prikladAngle.z = transform.localEulerAngles.z;
			}
			
			CheckState ();
		}
	}
}
