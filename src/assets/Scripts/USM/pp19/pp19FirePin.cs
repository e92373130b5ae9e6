/*
 * Moves the firing pin. When the pusher point is behind the pin's bounds on z and inside its
 * collider, the pin snaps to it and is clamped. Otherwise, if it is not already at its bounds, it
 * springs back.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19FirePin : DetailController
    {
		public GameObject FiringPinPusherPoint;

		BoxCollider actCollider;

		public override void onStart ()
		{
			base.onStart ();
			actCollider = GetComponent<BoxCollider> ();
		}

		public override void onUpdate ()
		{
			base.onUpdate ();
			// Both conditions are needed; a pusher outside the collider leaves the pin to spring
			// back.
			if (getLocalRelativePosition (FiringPinPusherPoint.transform.position, moveBoundsObj.transform.position).z < 0 && actCollider.bounds.Contains (FiringPinPusherPoint.transform.position)) {
				transform.position = FiringPinPusherPoint.transform.position;
				keepInBounds ();
			} else if (transform.position != moveBoundsObj.transform.position) {
				springMove (transform.parent.forward * Time.deltaTime * game.TimeScale , toAngle);
			}
		}
	}
}
