/*
 * Hold sets the hold angle and state, blocks objUdarnik and reports attaching step 4.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class APB_perevodchik : APS_perevodchik
	{
		public override void Hold()
		{
			gameObject.transform.localEulerAngles = holdAngle;
			stateAngle = holdAngle;
			state = State.hold;
			objUdarnik.Block();
			onTouchUp();
			((APSGameController)game).moveAttachingProgress(4);
		}	
	}
}
