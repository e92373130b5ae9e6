/*
 * Sets the back sear's angle each frame from the hammer and trigger. In single-fire mode its Y
 * angle moves between fromAngle and toAngle by the hammer's back-sear influence minus the
 * trigger's, clamped to 0..1. In other modes it turns toward a blocked-position marker. isCocked
 * tells the hammer whether the sear still holds it.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
    public class ak74_backSear : DetailController
    {
        public GameObject ak74BackSearLookToBlockedPoint;

		Vector3 stateAngle;
		float maxDeltaYAngle;

		public GameObject HitchPoint;
		public BoxCollider CockedZoneObj;

		public override void onStart ()
		{
			base.onStart ();
			stateAngle = Vector3.zero;
			// Full Y travel of the sear, scaled each frame by the clamped influence difference.
			maxDeltaYAngle = toAngle.y - fromAngle.y;
		}
			
		/// <summary>
		/// Runs onUpdate first so the bounds test sees this frame's pose rather than the last one.
		/// </summary>
		public bool isCocked() {
			onUpdate ();
			return CockedZoneObj.bounds.Contains(HitchPoint.transform.position);
		}

		public override void onUpdate ()
		{
			if (Assets.Scripts.ak74_USM.instance.ak74SelectorObj.state == ak74_selector.State.single) {
				float percentTransition = Assets.Scripts.ak74_USM.instance.ak74HammerObj.getBackSearInfluencePercent() - Assets.Scripts.ak74_USM.instance.ak74TriggerObj.getBackSearInfluencePercent();
				// Example: hammer 0.7 minus trigger 0.9 is -0.2, clamped to 0, so the sear rests
				// at fromAngle.
				percentTransition = Mathf.Clamp01(percentTransition);

				stateAngle.y = fromAngle.y + maxDeltaYAngle * percentTransition;

				SpringRotate (360 * Time.deltaTime, stateAngle);
			} else {
				LookToPointRotate (ak74BackSearLookToBlockedPoint.transform.position);
			}
		}
	}
}
