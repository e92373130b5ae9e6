/*
 * A slider that, while touched, unlocks the attached barrel near the start of its bounds and
 * springs back along -right otherwise. It keeps the DetailController on the first child of its
 * bounds either at its own bounds' end or at PusherPoint, and uses that child's position to set
 * this part's rotation when the part is not driving it directly.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class augBarrelLock : DetailController
    {
        DetailController BoundsEndPoint;
        public GameObject PusherPoint;

        public override void onStart()
        {
            base.onStart();
            // Captured once, so the bounds' first child must carry a DetailController when onStart
            // runs.
            BoundsEndPoint = this.moveBoundsObj.transform.GetChild(0).GetComponent<DetailController>();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            transform.localEulerAngles = toAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            transform.localEulerAngles = toAngle;
        }

        public override void onUpdate()
        {
            base.onUpdate();

            // With the barrel attached or detached, the end point stays at its own bounds' end. In
            // the middle states it follows PusherPoint, clamped, only while PusherPoint lies on
            // the -x side of that end.
            if (augGameCtrl.instance.barrelObj.state == augBarrel.State.attached || augGameCtrl.instance.barrelObj.state == augBarrel.State.detached)
            {
                BoundsEndPoint.transform.position = BoundsEndPoint.moveBoundsObj.transform.GetChild(0).transform.position;
            }
            else if (getLocalRelativePosition(BoundsEndPoint.moveBoundsObj.transform.GetChild(0).transform.position, PusherPoint.transform.position).x < 0)
            {
                BoundsEndPoint.transform.position = PusherPoint.transform.position;
                BoundsEndPoint.keepInBounds();
            }
            else
            {
                BoundsEndPoint.transform.position = BoundsEndPoint.moveBoundsObj.transform.GetChild(0).transform.position;
            }

            if (touchedDown)
            {
                deltaMove(transform.localEulerAngles);
                // Below 5% of travel, Unlock moves the barrel out of attached, so it triggers only
                // once per unlock.
                if (getInCurrentBoundsPercentPosition() < 0.05f && augGameCtrl.instance.barrelObj.state == augBarrel.State.attached)
                {
                    augGameCtrl.instance.barrelObj.Unlock();
                }
            }
            else
            {
                springMove(-this.transform.right * Time.deltaTime * 60.0f, transform.localEulerAngles);
            }

            // While touched with the barrel attached, the rotation follows this part's own
            // position; otherwise it follows the end point's, clamped to 0..1.
            if (touchedDown && augGameCtrl.instance.barrelObj.state == augBarrel.State.attached)
            {
                this.setFromToAnglePercentRotation(0, Mathf.Clamp01(getInCurrentBoundsPercentPosition()));
            }
            else
            {
                this.setFromToAnglePercentRotation(0, Mathf.Clamp01(BoundsEndPoint.getInCurrentBoundsPercentPosition()));
            }
        }
    }
}
