/*
 * Makes a part spring back by rotation to fromAngle unless Open holds it at toAngle. Open sets
 * isOpened and snaps the angles, and Release clears the flag. Both onAllDetach and onAllAttach
 * release the part.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class Zashyolka : DetailController {
		
		private bool isOpened;
		
		public override void onStart () {
			base.onStart ();
		}
		
		public override void onAllDetach () {
			base.onAllDetach ();
			Release ();
		}
		
		public override void onAllAttach () {
			base.onAllAttach ();
			Release ();
		}
		
		public void Open () {
			isOpened = true;
			gameObject.transform.localEulerAngles = toAngle;
		}
		
		public void Release () {
			isOpened = false;
		}
		
		public override void onUpdate () {
			base.onUpdate ();
			// Passes a step of 360 degrees per second. At 0.02 s per frame that is a 7.2 degree
			// step toward fromAngle each frame.
			if (!isOpened && gameObject.transform.localEulerAngles != fromAngle) {
				SpringRotate (360f * Time.deltaTime, fromAngle);
			}
		}
	}
}
