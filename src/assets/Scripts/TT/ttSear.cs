/*
 * Poses the sear on every update so that it rests either against the hammer or against the trigger
 * pusher. getHammerContactAngle picks one of three hammer mesh colliders from the hammer state and
 * raycasts into it three times to find a contact point. getTriggerContactAngle aims at the trigger
 * pusher point instead. Both methods turn their direction into a local Y angle through a helper
 * axis object made in onStart. onUpdate applies the larger of the two angles, falls back to the
 * hammer angle when the disconnector is disconnected or the housing is not attached, and records
 * the choice in state. isCocked and isOnSafetyLock call onUpdate first, so each test sees a
 * freshly posed sear.
 */
namespace Assets.Scripts
{
    using System;
    using System.Linq;
    using UnityEngine;

    public class ttSear : DetailController
    {
        /// <summary>
        /// Reset to onHammer on both attach and detach; onUpdate recomputes it on every update.
        /// </summary>
        public State state = State.onHammer;
        public enum State
        {
            onHammer,
            onTrigger
        }

        public GameObject SearCockedZone;

        public GameObject SearSafetyZone;

        public GameObject HammerHitchPoint;

        public GameObject HammerColliderObj1;
        public GameObject HammerColliderObj2;
        public GameObject HammerColliderObj3;

        public GameObject TriggerPusherPoint;
        private GameObject axisPoint;

        private Collider c;
        private Collider c1;
        private Collider c2;
        private Collider c3;

        private Ray r;
        private RaycastHit hit;

        private Vector3 p1;
        private Vector3 p2;
        private Vector3 p_middle;

        private Vector3 hammerContactAngle;
        private Vector3 triggerContactAngle;

        private ttDisconnector disconnectorObj;
        private ttHammer hammerObj;
        private ttHousing housingObj;

        public override void onStart()
        {
            base.onStart();

            // The helper object sits at the local origin of the sear's parent. Only its rotation
            // is used, to read a heading in the parent's local frame.
            this.axisPoint = new GameObject("searAxisPoint");
            this.axisPoint.transform.parent = this.gameObject.transform.parent;
            this.axisPoint.transform.localPosition = Vector3.zero;

            this.r = new Ray();
            this.hit = new RaycastHit();

            this.c1 = this.HammerColliderObj1.GetComponent<MeshCollider>();
            this.c2 = this.HammerColliderObj2.GetComponent<MeshCollider>();
            this.c3 = this.HammerColliderObj3.GetComponent<MeshCollider>();

            this.disconnectorObj = ((ttGameCtrl)this.game).disconnectorObj;
            this.hammerObj = ((ttGameCtrl)this.game).hammerObj;
            this.housingObj = ((ttGameCtrl)this.game).housingObj;
        }

        public override void onAllDetach()
        {
            this.state = State.onHammer;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.state = State.onHammer;
        }

        private Vector3 getHammerContactAngle()
        {
            // The collider is chosen by hammer state. For any other hammer state, c keeps the
            // collider from the previous call.
            if (this.hammerObj.state == ttHammer.State.fire_back ||
                this.hammerObj.state == ttHammer.State.fire)
            {
                this.c = this.c1;
            }
            else
            if (this.hammerObj.state == ttHammer.State.safety ||
                this.hammerObj.state == ttHammer.State.safety_locked)
            {
                this.c = this.c2;
            }
            else
            if (this.hammerObj.state == ttHammer.State.cocked)
            {
                this.c = this.c3;
            }

            // The first ray runs from the hitch point along its forward axis, up to 1 unit, and
            // gives p1 on the collider.
            this.r.origin = this.HammerHitchPoint.transform.position;
            this.r.direction = this.HammerHitchPoint.transform.forward;
            this.c.Raycast(this.r, out this.hit, 1.0f);
            this.p1 = this.hit.point;

            // The second ray runs from the sear's origin toward p1 and gives p2, the first point
            // on that collider seen from the sear.
            this.r.origin = this.transform.position;
            this.r.direction = this.p1 - this.transform.position;
            this.c.Raycast(this.r, out this.hit, 1.0f);
            this.p2 = this.hit.point;

            // Midpoint of the two hits; for example, p1 (0,0,0) and p2 (0.2,0,0.1) give
            // (0.1,0,0.05).
            this.p_middle.x = (this.p1.x + this.p2.x) / 2.0f;
            this.p_middle.y = (this.p1.y + this.p2.y) / 2.0f;
            this.p_middle.z = (this.p1.z + this.p2.z) / 2.0f;

            // The third ray starts one unit along the sear's right axis from the midpoint and
            // points along -right, so its hit lies on the collider surface across from the
            // midpoint.
            this.r.origin = p_middle + this.transform.right.normalized;
            this.r.direction = -this.transform.right;
            this.c.Raycast(this.r, out this.hit, 1.0f);

            // The axis object is turned to look from the sear to that hit, using the parent's up
            // as up, so its local Y Euler angle is the contact heading.
            this.axisPoint.transform.rotation = Quaternion.LookRotation(this.hit.point - this.transform.position, this.transform.parent.up);
            this.hammerContactAngle.Set(
                0.0f,
                this.axisPoint.transform.localEulerAngles.y,
                0.0f);

            // Angles under 20 are lifted by 360 so that both contact angles compare on one range;
            // for example, 5 becomes 365 while 25 stays 25.
            if (this.hammerContactAngle.y < 20.0f)
            {
                this.hammerContactAngle.y += 360.0f;
            }
            return this.hammerContactAngle;
        }

        private Vector3 getTriggerContactAngle()
        {
            // Same heading method aimed at the trigger pusher point, plus a fixed 163 offset; for
            // example, a heading of 150 gives 313, and 210 gives 373.
            this.axisPoint.transform.rotation = Quaternion.LookRotation(this.TriggerPusherPoint.transform.position - this.transform.position, this.transform.parent.up);
            this.triggerContactAngle.Set(
                0.0f,
                this.axisPoint.transform.localEulerAngles.y + 163.0f,
                0.0f);

            // After the offset the value can pass 360; only values under 20 are wrapped up.
            if (this.triggerContactAngle.y < 20.0f)
            {
                this.triggerContactAngle.y += 360.0f;
            }

            return this.triggerContactAngle;
        }

        public bool isCocked()
        {
            // The update runs first so that the sear's forward axis matches the current hammer and
            // trigger before the zone test.
            this.onUpdate();
            this.r.origin = this.transform.position;
            this.r.direction = this.transform.forward;
            // True when a 1-unit ray along the sear's forward axis hits the cocked zone's
            // collider.
            return this.SearCockedZone.GetComponent<Collider>().Raycast(this.r, out this.hit, 1.0f);
        }

        public bool isOnSafetyLock()
        {
            this.onUpdate();
            // Tests whether the hitch point's first child lies inside the safety zone collider's
            // axis-aligned bounds.
            return this.SearSafetyZone.GetComponent<Collider>().bounds.Contains(this.HammerHitchPoint.transform.GetChild(0).transform.position);
        }

        public override void onUpdate()
        {
            base.onUpdate();

            this.hammerContactAngle = this.getHammerContactAngle();
            this.triggerContactAngle = this.getTriggerContactAngle();

            // The larger angle wins. For example, trigger 350 with hammer 365 keeps the hammer
            // angle, while trigger 370 with hammer 365 moves the sear to the trigger. That switch
            // happens only with the disconnector connected and the housing attached.
            if (this.triggerContactAngle.y < this.hammerContactAngle.y ||
                this.disconnectorObj.isDisconnected ||
                this.housingObj.state != ttHousing.State.attached)
            {
                this.transform.localEulerAngles = this.hammerContactAngle;
                this.state = State.onHammer;
            }
            else
            {
                this.transform.localEulerAngles = this.triggerContactAngle;
                this.state = State.onTrigger;
            }
        }
    }
}
