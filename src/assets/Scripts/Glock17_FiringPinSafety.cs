/*
 * Moves the firing-pin safety. While the pusher point lies inside the part's box collider, the
 * part snaps to that point; otherwise it springs back along its backward axis. canFireFiringPin
 * reports whether it has moved past the released point.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_FiringPinSafety : DetailController
    {
        public GameObject firingPinSafetyPusherPoint, firingPinReleasedPoint;

        override public void onStart()
        {
            base.onStart();
        }

        override public void onAllDetach()
        {
            base.onAllDetach();
        }

        override public void onAllAttach()
        {
            base.onAllAttach();
        }

        public bool canFireFiringPin()
        {
            // Refreshes the position first, so the answer reflects this frame's push.
            onUpdate();
            // Firing is allowed when the z component that getLocalRelativePosition returns for the
            // part and the released point is positive.
            return getLocalRelativePosition(transform.position, firingPinReleasedPoint.transform.position).z > 0;
        }

        override public void onUpdate()
        {
            base.onUpdate();
            // внешняя сила
            if (GetComponent<BoxCollider>().bounds.Contains(firingPinSafetyPusherPoint.transform.position))
            {
                // Snaps to the pusher, then clamps to the move bounds.
                transform.position = firingPinSafetyPusherPoint.transform.position;
                keepInBounds();
            }
            else
            {
                // With no push, it springs back along -forward at a rate scaled by frame time.
                springMove(-transform.forward * Time.deltaTime, toAngle);
            }
        }

    }
}
