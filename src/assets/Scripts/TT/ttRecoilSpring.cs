/*
 * Positions the two ends of the recoil spring around the recoil guide and bushing on every update.
 * The attach and detach handlers rebind the spring end point to the matching bounds object, snap
 * it there, and place the start point at the first child of the detached bounds, with both angles
 * reset to toAngle. onUpdate first lets a held spring end follow the drag. It then moves the
 * attached bounds between a fixed and a released position depending on the bushing, and keeps the
 * look-to point in step with the overhead point. It also pins both ends while the guide is in a
 * pre state and slides the end back when the bushing is off. The bushing and recoil guide come
 * from the game controller in onStart, so onStart has to run before any update.
 */
namespace Assets.Scripts
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ttRecoilSpring : DetailController
    {
        public GameObject SpringEndAttachedFixedPos;
        public GameObject SpringEndAttachedReleasedPos;
        public GameObject SpringEndAttachedBounds;
        public GameObject SpringEndDetachedBounds;

        public DetailController SpringStartPoint;
        public DetailController SpringEndPoint;
        public DetailController SpringEndOverheadPoint;

        public DetailController SpringEndsLookToPoint;

        public GameObject SpringEndNoGoPoint;

        /// <summary>
        /// Filled from the game controller in onStart; onUpdate reads its state without a null
        /// check, so an update before onStart throws a NullReferenceException.
        /// </summary>
        private ttBushing bushingObj;
        private ttRecoilGuide recoilGuide;

        public AudioClip soundConnect;
        public AudioClip soundDisconnect;

        public override void onStart()
        {
            base.onStart();
            this.bushingObj = ((ttGameCtrl)this.game).bushingObj;
            this.recoilGuide = ((ttGameCtrl)this.game).recoilGuideObj;
        }

        public override void onAllDetach()
        {
            // The base handler runs before the spring is laid out for a detached guide;
            // onAllAttach uses the opposite order.
            base.onAllDetach();
            this.onRecoilGuideDetach();
        }

        public override void onAllAttach()
        {
            this.onRecoilGuideAttach();
            base.onAllAttach();
        }

        public void onRecoilGuideDetach()
        {
            // Rebinding moveBoundsObj to the detached bounds and then snapping position and angle
            // keeps the end point sitting on the region it is now tied to.
            this.SpringEndPoint.moveBoundsObj = this.SpringEndDetachedBounds;
            this.SpringEndPoint.transform.position = this.SpringEndDetachedBounds.transform.position;
            this.SpringEndPoint.transform.localEulerAngles = this.SpringEndPoint.toAngle;

            // The start point is placed at the first child of the detached bounds, so that object
            // needs at least one child or GetChild throws.
            this.SpringStartPoint.transform.position = this.SpringEndDetachedBounds.transform.GetChild(0).transform.position;
            this.SpringStartPoint.transform.localEulerAngles = this.SpringStartPoint.toAngle;
        }

        public void onRecoilGuideAttach()
        {
            this.SpringEndPoint.moveBoundsObj = this.SpringEndAttachedBounds;
            this.SpringEndPoint.transform.position = this.SpringEndAttachedBounds.transform.position;
            this.SpringEndPoint.transform.localEulerAngles = this.SpringEndPoint.toAngle;

            // The start point uses the detached bounds' first child here as well, so it lands
            // where the detach layout puts it.
            this.SpringStartPoint.transform.position = this.SpringEndDetachedBounds.transform.GetChild(0).transform.position;
            this.SpringStartPoint.transform.localEulerAngles = this.SpringStartPoint.toAngle;
        }

        public void onRecoilGuidePreAttach()
        {
            // Only the bounds object changes in the pre states; the end point's position is left
            // to onUpdate.
            this.SpringEndPoint.moveBoundsObj = this.SpringEndAttachedBounds;
        }

        public void onRecoilGuidePreDetach()
        {
            // Both pre states bind the end point to the attached bounds.
            this.SpringEndPoint.moveBoundsObj = this.SpringEndAttachedBounds;
        }

        private void SpringEndUpdate()
        {
            // A held spring end follows the drag, and the touch is ended at once when the end
            // passes to negative local x of the no-go point. For example, a relative x of -0.01
            // releases it, while 0 keeps the drag.
            if (SpringEndPoint.touchedDown)
            {
                SpringEndPoint.deltaMove(SpringEndPoint.transform.localEulerAngles);
                if (SpringEndPoint.getLocalRelativePosition(SpringEndPoint.transform.position, SpringEndNoGoPoint.transform.position).x < 0)
                {
                    SpringEndPoint.onTouchUp();
                }
            }
        }
        public override void onUpdate()
        {
            base.onUpdate();
            this.SpringEndUpdate();

            // With the bushing attached, the attached bounds sit at the fixed position. The
            // overhead point is put on the detached bounds and clamped by keepInBounds before its
            // percentage position is read, so the look-to point copies a value that is already in
            // bounds.
            if (this.bushingObj.state == ttBushing.State.attached)
            {
                this.SpringEndAttachedBounds.transform.position = this.SpringEndAttachedFixedPos.transform.position;
                this.SpringEndOverheadPoint.transform.position = this.SpringEndDetachedBounds.transform.position;
                this.SpringEndOverheadPoint.keepInBounds();

                this.SpringEndsLookToPoint.setInCurrentBoundsPercentPosition(this.SpringEndOverheadPoint.getInCurrentBoundsPercentPosition());
            }
            else
            {
                // Without the bushing, the look-to point returns to its bounds object's origin and
                // the attached bounds move to the released position.
                this.SpringEndsLookToPoint.transform.position = this.SpringEndsLookToPoint.moveBoundsObj.transform.position;
                this.SpringEndAttachedBounds.transform.position = this.SpringEndAttachedReleasedPos.transform.position;
            }

            // In either guide pre state, both ends are forced to the detached bounds on every
            // update and then aimed at the look-to point, which overrides any earlier placement.
            if (this.recoilGuide.state == ttRecoilGuide.State.preattach ||
                this.recoilGuide.state == ttRecoilGuide.State.predetached)
            {
                this.SpringEndPoint.transform.position = this.SpringEndDetachedBounds.transform.position;
                this.SpringEndPoint.keepInBounds();
                this.SpringEndPoint.LookToPointRotate(this.SpringEndsLookToPoint.transform.position);

                this.SpringStartPoint.transform.position = this.SpringEndDetachedBounds.transform.GetChild(0).transform.position;
                this.SpringStartPoint.keepInBounds();
                this.SpringStartPoint.LookToPointRotate(this.SpringEndsLookToPoint.transform.position);
            }

            if (this.recoilGuide.state == ttRecoilGuide.State.attached_on_slide)
            {
                // On the slide with the bushing attached, the end point snaps to the attached
                // bounds.
                if (this.bushingObj.state == ttBushing.State.attached)
                {
                    this.SpringEndPoint.transform.position = this.SpringEndAttachedBounds.transform.position;
                }
                else
                {
                    // Without the bushing, the end point is spring-moved along its -forward axis
                    // by deltaTime on every update until it equals its bounds position. This
                    // happens only while it is not held.
                    if (this.SpringEndPoint.transform.position != this.SpringEndPoint.moveBoundsObj.transform.position)
                    {
                        if (!this.SpringEndPoint.touchedDown)
                        {
                            this.SpringEndPoint.springMove(
                                -this.SpringEndPoint.transform.forward * Time.deltaTime,
                                this.SpringEndPoint.toAngle);
                        }
                    }
                }
            }


        }
    }
}
