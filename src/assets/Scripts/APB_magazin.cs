/*
 * Overrides Attach to place the magazin at the first child of attachedBounds, set up objZaderjka,
 * turn off its first collider and report attaching step 7.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class APB_magazin : APS_magazin
	{
		public override void Attach()
		{
			state = APS_magazin.State.attached;
			moveBoundsObj = attachedBounds;
			gameObject.transform.localEulerAngles = toAngle;
			gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
			objZaderjka.setUpZaderjka();			
			onTouchUp();		
			this.gameObject.GetComponents<Collider>()[0].enabled = false;
			((APSGameController)game).moveAttachingProgress(7);
		}
	}
}
