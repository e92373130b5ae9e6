/*
 * Sets the hand guard lock angle each frame: closed unless the hand guard is predetached, then
 * open at an angle chosen by whether pp19Rama is flipped.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19HandGuardLock : DetailController
    {
		public Vector3 openAngleUnflipped;
		public Vector3 openAngleFlipped;
		public Vector3 closedAngle;

		public override void onUpdate ()
		{
			base.onUpdate ();
			if (pp19GameCtrl.instance.pp19HandGuardObj.state != pp19HandGuard.State.predetached) {
				transform.localEulerAngles = closedAngle;
			} else {
				if(pp19GameCtrl.instance.pp19Rama.isFlipped == true)
					transform.localEulerAngles = openAngleFlipped;
				else
					transform.localEulerAngles = openAngleUnflipped;
			}
		}
	}
}
