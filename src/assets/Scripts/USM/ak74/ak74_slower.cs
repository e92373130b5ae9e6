/*
 * Rotates the slower between fromAngle and toAngle by the hammer's getSlowerInfluencePercent.
 * isSlowingHammer is true only while isOn is set and the slower sits strictly between fromAngle +
 * 0.5 and toAngle - 1.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ak74_slower : DetailController
    {
		Vector3 stateAngle;
		float maxDeltaYAngle;

		/// <summary>
		/// Written by the hammer's getSlowerInfluencePercent as the hammer passes 71 or 81 degrees.
		/// </summary>
		public bool isOn;

		public override void onStart ()
		{
			base.onStart ();
			stateAngle = Vector3.zero;
			maxDeltaYAngle = toAngle.y - fromAngle.y;
		}


		public override void onUpdate ()
		{
            float percentTransition = Assets.Scripts.ak74_USM.instance.ak74HammerObj.getSlowerInfluencePercent();

			stateAngle.y = fromAngle.y + maxDeltaYAngle * percentTransition;

			SpringRotate (360 * Time.deltaTime, stateAngle);
		}

		public bool isSlowingHammer() {
			return isOn && (transform.localEulerAngles.y > fromAngle.y + 0.5f && transform.localEulerAngles.y < toAngle.y - 1f);
		}
	}
}
