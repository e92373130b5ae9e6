/*
 * Open sets the angle to toAngle. Once Release clears isOpened, each onUpdate rotates the part
 * back toward fromAngle at 360 degrees per second. Both onAllAttach and onAllDetach release it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts {
	public class VSSZashyolka : DetailController {
		bool isOpened = false;

		public override void onStart(){
			base.onStart ();
		}
		
		public override void onAllDetach(){
			base.onAllDetach ();
			Release ();
		}
		
		public override void onAllAttach(){
			base.onAllAttach ();
			Release ();			
		}

		public void Open(){
			isOpened = true;			
			gameObject.transform.localEulerAngles = toAngle;
		}

		public void Release(){
			isOpened = false;
		}

		public override void onUpdate(){
			base.onUpdate ();

			if (!isOpened && gameObject.transform.localEulerAngles != fromAngle) {
				SpringRotate (360 * Time.deltaTime, fromAngle);
			}
		}
	}
}
