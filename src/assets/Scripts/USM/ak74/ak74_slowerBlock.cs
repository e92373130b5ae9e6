/*
 * Rotates the slower block from the hammer's getSlowerBlockInfluencePercent and drives the slower
 * it owns, calling the slower's onStart and onUpdate from its own.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ak74_slowerBlock : DetailController
    {
        public ak74_slower slowerObj;

		Vector3 stateAngle;
		float maxDeltaYAngle;

		public override void onStart ()
		{
			base.onStart ();
			stateAngle = Vector3.zero;
			maxDeltaYAngle = toAngle.y - fromAngle.y;
			slowerObj.onStart ();
		}

		public override void onUpdate ()
		{
            float percentTransition = Assets.Scripts.ak74_USM.instance.ak74HammerObj.getSlowerBlockInfluencePercent();

			stateAngle.y = fromAngle.y + maxDeltaYAngle * percentTransition;

			SpringRotate (360 * Time.deltaTime, stateAngle);

			// The slower updates after the block, within the same frame.
			slowerObj.onUpdate ();
		}
	}
}
