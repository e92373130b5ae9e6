/*
 * Moves the Glock17 slide lock lever and decides how far it may travel. Each onUpdate first sets
 * the target point, the first child of moveBoundsObj: it stays at the blocked point unless the
 * slide is preattached or predetached, the barrel is attached_unmove and the lever is inside
 * BarrelInteractZone, in which case it moves to or near the released point. A touch drags the
 * lever, and on the frame the lever first reaches the released side it calls
 * slideObj.DeblockFromSlideLock; without a touch the lever springs back toward the target point.
 * The spring bone is then aimed at springBoneLookToPoint.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class Glock17_slideLock : DetailController
    {

        public GameObject springBoneObj;
        public GameObject springBoneLookToPoint;

        private Glock17_slide slideObj;
        private Glock17_barrel barrelObj;

        public GameObject BarrelInteractZone;

        public GameObject boundsPoint2Blocked;
        public GameObject boundsPoint2Released;
        private BoxCollider BarrelInteractZoneCollider;
        /// <summary>
        /// Half the world-space x size of the zone's bounds, read once in onStart and used to scale
        /// the offset in CalcPoint2Bounds.
        /// </summary>
        private float BarrelInteractZoneColliderHalfWidth;

        /// <summary>
        /// Edge flag, so DeblockFromSlideLock is called once per crossing to the released side
        /// rather than on every frame the lever is held there.
        /// </summary>
        private bool isReleased = false;

        

        public override void onStart()
        {

            base.onStart();


            slideObj = ((Glock17GameController)game).slideObj;
            barrelObj = ((Glock17GameController)game).barrelObj;

            BarrelInteractZoneCollider = BarrelInteractZone.GetComponent<BoxCollider>();

            BarrelInteractZoneColliderHalfWidth = BarrelInteractZoneCollider.bounds.extents.x;
        }

        public override void onAllDetach()
        {

            base.onAllDetach();
        }

        public override void onAllAttach()
        {

            base.onAllAttach();
        }

        /// <summary>
        /// True when getLocalRelativePosition of boundsPoint2Released against the lever is positive
        /// on z; Glock17_slide checks this before leaving attached.
        /// </summary>
        public bool checkIsReleased()
        {
            return getLocalRelativePosition(boundsPoint2Released.transform.position, transform.position).z > 0;
        }

        private void CalcPoint2Bounds()
        {
            if ((slideObj.state == Glock17_slide.State.preattached) || (slideObj.state == Glock17_slide.State.predetached))
            {
                if (barrelObj.state == Glock17_barrel.State.attached_unmove)
                {
                    if (BarrelInteractZoneCollider.bounds.Contains(transform.position))
                    {
                        // On the positive x side of the zone centre the target is the released
                        // point itself.
                        if (getLocalRelativePosition(transform.position, BarrelInteractZoneCollider.bounds.center).x > 0)
                        {
                            moveBoundsObj.transform.GetChild(0).transform.position = boundsPoint2Released.transform.position;
                        }
                        else {

                            // a is the lever's local x offset from the zone centre divided by the
                            // half width, here zero or negative; subtracting forward times a times
                            // 0.009 shifts the target forward, so a = -0.5 moves it 0.0045 units
                            // along boundsPoint2Released.forward.
                            float a = getLocalRelativePosition(transform.position, BarrelInteractZoneCollider.bounds.center).x/ BarrelInteractZoneColliderHalfWidth;
                            moveBoundsObj.transform.GetChild(0).transform.position = boundsPoint2Released.transform.position - boundsPoint2Released.transform.forward.normalized*a* 0.009f;
                        }
                            
                    }
                    else
                    {
                        moveBoundsObj.transform.GetChild(0).transform.position = boundsPoint2Blocked.transform.position;
                    }
                        
                } else
                {
                    moveBoundsObj.transform.GetChild(0).transform.position = boundsPoint2Blocked.transform.position;
                }
            } else
            {
                moveBoundsObj.transform.GetChild(0).transform.position = boundsPoint2Blocked.transform.position;
            }
        }

        // Update is called once per frame
        public override void onUpdate()
        {

            base.onUpdate();
            CalcPoint2Bounds();
            if (touchedDown)
            {
                deltaMove(fromAngle);

                if (checkIsReleased()&&!isReleased)
                { isReleased = true; slideObj.DeblockFromSlideLock(); }
                if (!checkIsReleased())
                { isReleased = false; }
            }
            else
            {
                if (transform.position != moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    // springMove gets transform.forward until the lever sits on the target point.
                    springMove(transform.forward, fromAngle);
                }
            }

            // Runs in both branches, so the spring bone follows the lever every frame.
            springBoneObj.transform.rotation = Quaternion.LookRotation(springBoneLookToPoint.transform.position - springBoneObj.transform.position, transform.parent.up);
        }
    }
}
