/*
 * Positions the sear every update by working out two candidate yaw angles and adopting one of
 * them. One angle is where the sear rests against the hammer's mesh collider, and the other is
 * where it meets the disconnector pusher. The hammer angle comes from three raycasts against that
 * collider, and the result is read back as the local yaw of the helper axisPoint. The winning
 * angle also sets state, and the spring bone is re-aimed afterwards. isCocked and isOnSafety call
 * onUpdate first, so their geometric tests see the current pose. The fields r, hit, p1, p2 and
 * contactAngle are shared scratch space for all of these methods.
 */
using UnityEngine;

/*
 * Контроллер шептала пистолета м1911
 */
namespace Assets.Scripts
{
	public class m1911Sear : DetailController
    {        
		public enum State
        {
            onHammer,//шептало на курке
            onDisconnector,//шептало на дисконнекторе
        }
        /// <summary>
        /// Reset to onHammer on attach and detach, then reassigned every onUpdate according to
        /// which contact angle wins.
        /// </summary>
        public State state;
        
        public GameObject SearCockedZone;
        public GameObject SearSafetyZone;

        public GameObject KurokZacepPoint;
		public GameObject KurokColliderObj;

		public GameObject DisconnectorPusherPoint;
		public GameObject DisconnectorPushedByPoint;

        //куда смотреть пружинной основе курка
        public GameObject SearSpringBoneLookToPoint;

        //пружинная основа курка
        public DetailController SearSpringBone;

        public GameObject axisPoint;

        /// <summary>
        /// The hammer's MeshCollider, cached in onStart; every hammer raycast targets only this
        /// collider, so onStart must run before onUpdate.
        /// </summary>
        Collider c;
        Ray r;
        RaycastHit hit;        

		/// <summary>
		/// Inside getHammerContactAngle these hold hit points, but onUpdate overwrites p1 and p2
		/// with angle vectors, so their values carry no meaning between calls.
		/// </summary>
		Vector3 p1, p2, p_middle;
        Vector3 contactAngle;

        m1911Disconnector disconnectorObj;

		//Start is called before the first frame update
		public override void onStart()
        {
            base.onStart();
            r = new Ray();
            hit = new RaycastHit();

            c = KurokColliderObj.GetComponent<MeshCollider>();

            disconnectorObj = ((m1911GameCtrl)game).disconnectorObj;
        }

		public override void onAllDetach()
		{
            base.onAllDetach();
            state = State.onHammer;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            state = State.onHammer;
        }

        Vector3 getHammerContactAngle()
        {
            r.origin = KurokZacepPoint.transform.position;
			r.direction = KurokZacepPoint.transform.forward;

			// Casts from the hammer catch point along its forward axis, reaching at most 1 unit
			// and testing only the hammer collider.
			c.Raycast(r, out hit, 1.0f);

            p1 = hit.point;

			r.origin = transform.position;
			r.direction = (p1 - transform.position);

			c.Raycast(r, out hit, 1.0f);

			p2 = hit.point;

			p_middle.x = (p1.x + p2.x) / 2.0f;
			p_middle.y = (p1.y + p2.y) / 2.0f;
			p_middle.z = (p1.z + p2.z) / 2.0f;

			// Starts one unit out along the sear's right axis and casts back along -right, so the
			// ray crosses the hammer surface level with the midpoint of the two earlier hits.
			r.origin = p_middle + transform.right.normalized;
			r.direction = -transform.right;

			c.Raycast(r, out hit, 1.0f);
			 
			// Aims axisPoint from the sear toward that surface hit, with the parent's up as the up
			// vector; its local yaw is then the angle at which the sear touches the hammer there.
			axisPoint.transform.rotation = Quaternion.LookRotation(hit.point - transform.position, transform.parent.up);

			contactAngle = axisPoint.transform.localEulerAngles;

			// Only the yaw is kept, so the sear turns about a single axis.
			contactAngle.x = contactAngle.z = 0;

            return contactAngle;
        }

        Vector3 getDisconnectorContactAngle()
        {
            axisPoint.transform.rotation = Quaternion.LookRotation(DisconnectorPusherPoint.transform.position - transform.position, transform.parent.up);

                contactAngle = axisPoint.transform.localEulerAngles;

                contactAngle.x = contactAngle.z = 0;
                // A fixed 152-degree offset is added to the yaw that points toward the pusher.
                contactAngle.y += 152.0f;

            return contactAngle;
        }

        public bool isCocked()
		{
            onUpdate();

			r.origin = transform.position;
			r.direction = transform.forward;

			// Reports cocked when a ray along the sear's forward axis reaches the cocked zone
			// within 1 unit.
			return SearCockedZone.GetComponent<Collider>().Raycast(r, out hit, 1.0f);
        }

        public bool isOnSafety()
		{
            onUpdate();
            // Reports on-safety when the first child of the hammer catch point lies inside the
            // safety zone's axis-aligned bounds.
            return SearSafetyZone.GetComponent<Collider>().bounds.Contains(KurokZacepPoint.transform.GetChild(0).transform.position);
        }

        // Update is called once per frame
        public override void onUpdate()
        {
            base.onUpdate();
            
            p2 = getHammerContactAngle();
            p1 = getDisconnectorContactAngle();

            // The larger yaw wins unless the disconnector is disconnected, in which case the
            // hammer angle always wins. For example, disconnector 30 and hammer 40 gives 30 < 40,
            // so the sear takes 40 and onHammer. The comparison uses the raw values, including the
            // 152 offset.
            if (p1.y < p2.y || disconnectorObj.isDisconnected)
            {
                transform.localEulerAngles = p2;
                state = State.onHammer;
			}
            else {
                transform.localEulerAngles = p1;
                state = State.onDisconnector;
			}

            // Re-aimed after the sear has rotated, so the spring bone follows this frame's pose.
            SearSpringBone.LookToPointRotate(SearSpringBoneLookToPoint.transform.position);
        }
    }
}
