/*
 * Sets this part's local Y rotation each frame from the neighbour it rests on, and records that
 * neighbour as state. With the zatvor attached and the perevodchik more than a degree below
 * singleAngle, a predohr contact takes precedence. Otherwise two candidate angles are computed,
 * one by raycasting the kurok collider and one by facing RazobshitelPusherPoint, and the larger Y
 * is kept. APS_kurok reads isOnVzvod to decide when to fire.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_sheptalo : DetailController
    {
        public State state;
        public GameObject RazobshitelPusherPoint;
        public GameObject KurokOnVzvodZone;
        public GameObject PredohrZacepPoint;
        public GameObject PredohrPusherPoint;
        public GameObject KurokZacepPoint;
        public GameObject KurokColliderObj;

        private Collider c;
        private Ray r;
        private RaycastHit hit;
        private Vector3 p1, p2, p_middle;
        private Vector3 contactAngle;

        private APS_zatvor objZatvor;
        private APS_perevodchik objPerevodchik;

        public enum State
        {
            on_predohr = 0,
            on_kurok = 1,
            on_razobshitel = 2
        }

        public override void onStart()
        {
            base.onStart();
            objZatvor = ((APSGameController)game).objZatvor;
            objPerevodchik = ((APSGameController)game).objPerevodchik;
            r = new Ray();
            hit = new RaycastHit();
            // c is the MeshCollider on KurokColliderObj; every contact raycast tests only against
            // it.
            c = KurokColliderObj.GetComponent<MeshCollider>();
        }

        /// <summary>
        /// The detach and attach handlers set only state; the angle is recomputed on the next
        /// onUpdate.
        /// </summary>
        public override void onAllDetach()
        {
            base.onAllDetach();
            state = State.on_kurok;
        }

        public override void onAllAttach()
        {
            
            base.onAllAttach();
            state = State.on_predohr;
        }

        /// <summary>
        /// Uses three raycasts of length 1: from KurokZacepPoint along its forward, from this part
        /// toward that hit, and along -right from one unit right of the midpoint of the two hits.
        /// The part is aimed at the last hit, and only Y is returned.
        /// </summary>
        private Vector3 getKurokContactAngle()
        {
            r.origin = KurokZacepPoint.transform.position;
            r.direction = KurokZacepPoint.transform.forward;
            c.Raycast(r, out hit, 1);
            p1 = hit.point;

            r.origin = transform.position;
            r.direction = p1 - transform.position;
            c.Raycast(r, out hit, 1);
            p2 = hit.point;

            p_middle.x = (p1.x + p2.x) / 2;
            p_middle.y = (p1.y + p2.y) / 2;
            p_middle.z = (p1.z + p2.z) / 2;

            r.origin = p_middle + transform.right.normalized;
            r.direction = -transform.right;
            c.Raycast(r, out hit, 1);

            transform.rotation = Quaternion.LookRotation(hit.point - transform.position, transform.parent.up);

            contactAngle = transform.localEulerAngles;
            contactAngle.x = contactAngle.z = 0;

            return contactAngle;
        }

        private Vector3 getPredohrContactAngle()
        {
            transform.rotation = Quaternion.LookRotation(PredohrPusherPoint.transform.position - transform.position, transform.parent.up);

            contactAngle = transform.localEulerAngles;
            contactAngle.x = contactAngle.z = 0;
            contactAngle.y -= 76; // magic :( 

            return contactAngle;
        }

        private Vector3 getRazobshitelContactAngle()
        {
            transform.rotation = Quaternion.LookRotation(RazobshitelPusherPoint.transform.position - transform.position, transform.parent.up);

            contactAngle = transform.localEulerAngles;
            contactAngle.x = contactAngle.z = 0;

            return contactAngle;
        }

        /// <summary>
        /// True when a ray of length 1 along this part's forward hits KurokOnVzvodZone's collider.
        /// </summary>
        public bool isOnVzvod()
        {
            r.origin = transform.position;
            r.direction = transform.forward;
            return KurokOnVzvodZone.GetComponent<Collider>().Raycast(r, out hit, 1);
        }

        public override void onUpdate()
        {
            base.onUpdate();

            


            if (objZatvor.state == APS_zatvor.State.attached)
            {
                // The - 1 margin means the perevodchik has to sit more than a degree below
                // singleAngle.
                if (objPerevodchik.transform.localEulerAngles.y < objPerevodchik.singleAngle.y - 1)
                {
                    // When getLocalRelativePosition gives negative x, the predohr angle wins and
                    // return skips both other contacts.
                    if (getLocalRelativePosition(PredohrZacepPoint.transform.position, PredohrPusherPoint.transform.position).x < 0)
                    {
                        transform.localEulerAngles = getPredohrContactAngle();
                        state = State.on_predohr;
                        return;
                    }
                }
            }
            // Both helpers rotate the transform as a side effect before the chosen angle is
            // written back; getKurokContactAngle reads transform.right, so it sees the rotation in
            // place when it is called.
            p1 = getKurokContactAngle();
            p2 = getRazobshitelContactAngle();
            
            // The larger Y wins; e.g. 40 from the kurok against 25 from the razobshitel picks
            // on_kurok.
            if (p1.y > p2.y)
            {
                transform.localEulerAngles = p1;
                state = State.on_kurok;
            }
            else
            {
                transform.localEulerAngles = p2;
                state = State.on_razobshitel;
            }

        }
    }
}
