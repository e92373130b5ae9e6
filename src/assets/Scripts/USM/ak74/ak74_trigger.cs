/*
 * Places the trigger from user touch and from the hammer's front-sear influence, which pulls its
 * upper limit down. While the selector is at hold, the trigger is blocked: its lower limit is
 * raised to one degree under toAngle. The selector uses onReleasedRotation, and the back sear uses
 * getBackSearInfluencePercent.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ak74_trigger : DetailController
    {
        public enum State { unblocked, blocked }

		public State state;

		public Vector3 onBackSearAngle;
        private Vector3 blockedAngle;
        private Vector3 pushedAngle;

		Vector3 maxToAngle;
		float maxDeltaYAngle;

		public GameObject HitchPoint;
		public BoxCollider CockedZoneObj;

		public override void onStart ()
		{
			base.onStart ();
			maxToAngle = Vector3.zero;
			maxDeltaYAngle = toAngle.y - fromAngle.y;
			// pushedAngle keeps the original lower limit. blockedAngle sits one degree below
			// toAngle, so a blocked trigger can barely move.
			pushedAngle = fromAngle;
			blockedAngle = toAngle;
            blockedAngle.y -= 1;
		}

		public override void onAllDetach ()
		{
			base.onAllDetach ();
			UnBlock ();
			transform.localEulerAngles = toAngle;
		}

		public override void onAllAttach ()
		{
			base.onAllAttach ();
			Block ();
			transform.localEulerAngles = toAngle;
		}

		public void Block () {
			state = State.blocked;
			fromAngle = blockedAngle;
		}

		public void UnBlock () {
			state = State.unblocked;
			fromAngle = pushedAngle;
		}

		void CheckState() {
            if (state == State.blocked && Assets.Scripts.ak74_USM.instance.ak74SelectorObj.state != ak74_selector.State.hold)
            {
                UnBlock();
            }
			if (state == State.unblocked && Assets.Scripts.ak74_USM.instance.ak74SelectorObj.state == ak74_selector.State.hold) {
				Block ();
			}
		}
			
		public bool onReleasedRotation() {
            // True once the angle is above toAngle - 2.
            return transform.localEulerAngles.y > blockedAngle.y - 1;
		}

        public float getBackSearInfluencePercent()
        {
            return getFromToAnglePercentRotation(1, fromAngle, onBackSearAngle);
        }

		public bool isCocked () {
			onUpdate ();
			return CockedZoneObj.bounds.Contains(HitchPoint.transform.position);
		}

		public override void onUpdate ()
		{
			base.onUpdate ();
            float percentTransition = Assets.Scripts.ak74_USM.instance.ak74HammerObj.getFrontSearInfluencePercent();

			// Example: toAngle 20, fromAngle 0 and influence 0.5 give a maxToAngle of 10.
			maxToAngle.y = toAngle.y - maxDeltaYAngle * percentTransition;

			// While touched or pushed by the hammer, the trigger is held within its limits.
			// Otherwise it springs back to the upper limit.
			if (touchedDown || percentTransition > 0) {
				Rotate (maxToAngle, fromAngle);
			} else {
				SpringRotate (360 * Time.deltaTime, maxToAngle);
			}

			// Syncs blocking with the selector after moving, so fromAngle changes take effect next
			// frame.
			CheckState ();
		}
	}
}
