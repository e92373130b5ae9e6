/*
 * A button with pushed and released positions. Touching it moves it to pushPosition, calls
 * MagazinObj.Push and plays a sound. Releasing the touch returns it with the release sound.
 * PushOnce does a timed push with no sounds and no magazine call.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1ZashyolkaMag : DetailController {

		public enum State
		{
			pushed, // нажат
			released // отпущен
		}

		/// <summary>
		/// With no initializer this starts as pushed, the first enum value, until a reset calls
		/// Release.
		/// </summary>
		public State state;
		
		public Transform pushPosition;
		public Transform releasePosition;

		public AudioClip SoundOnPush;
		public AudioClip SoundOnRelease;

		private m4a1Magazin MagazinObj;
		
		public override void onStart()
		{
			base.onStart();
			
			MagazinObj = ((m4a1GameController) game).MagazinObj;
		}
		
		public override void onAllDetach()
		{
			base.onAllDetach();
			
			Release();
		}

		public override void onAllAttach()
		{
			base.onAllAttach();
			
			Release();
		}

		public void PushOnce()
		{
			Push();
			// Invoke finds the method by its name string, so this string must match the Release
			// method name, and Release runs 0.2 seconds later.
			Invoke ("Release", 0.2f);
		}

		public void Push()
		{
			gameObject.transform.position = pushPosition.position;
			state = State.pushed;
		}
		
		public void Release()
		{
			gameObject.transform.position = releasePosition.position;
			state = State.released;
		}
		
		public override void onTouchDown (Vector3 touch_position, Vector3 pivot_point, int touchIndex)
		{
			base.onTouchDown(touch_position, pivot_point, touchIndex);
			
			Push();
			// Only a touch pushes the magazine, and PushOnce does not.
			MagazinObj.Push ();

			GetComponent<AudioSource>().PlayOneShot(SoundOnPush);
		}
		
		
		public override void onTouchUp ()
		{
			base.onTouchUp ();
			
			Release();

			GetComponent<AudioSource>().PlayOneShot(SoundOnRelease);
		}

	}
}
