/*
 * Each frame, turns the part so it rests against one of three contacts and records which one in
 * state. If the zatvor is attached, the predohr is more than one degree below its single angle and
 * PredohrZacepPoint lies on the negative local x side of PredohrPusherPoint, it rests on the
 * predohr pusher. Otherwise, if the spusk's SamovzvodAnglePercent exceeds 0.76 and razobsitelIsOn
 * is false, it rests on the rychag collider, and failing both on the kurok collider. Each contact
 * helper aims the transform with LookRotation, then keeps only the local y angle, minus a fixed
 * offset for two of the contacts.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_sheptalo : DetailController
    {
        public enum State
        {
            on_predohr,
            on_kurok, 
            on_razobshitel
        };

        public State state;

        public GameObject KurokOnVzvodZone;
        public GameObject PredohrZacepPoint;
        public GameObject PredohrPusherPoint;
        public GameObject RychagVzvodaPusherPoint;
        public GameObject SheptaloZacepPoint;
        public GameObject RychagColliderObj;
        public GameObject KurokZacepPoint;
        public GameObject KurokColliderObj;

        Collider c;
        Ray r;
        RaycastHit hit;

        /// <summary>
        /// Working points for getKurokContactAngle, kept between calls.
        /// </summary>
        Vector3 p1, p2, p_middle;

        private Vector3 contactAngle;

        PM_zatvor objZatvor;
        PM_predohr objPerevodchik;
        PM_spusk objSpusk;

        public override void onStart()
        {
            base.onStart();
            objZatvor = ((PMGameController)game).objZatvor;
            objPerevodchik = ((PMGameController)game).objPredohr;
            objSpusk = ((PMGameController)game).objSpusk;

            r = new Ray();
            hit = new RaycastHit();

            // The kurok contact casts against this MeshCollider, which is fetched once here.
            c = KurokColliderObj.GetComponent<MeshCollider>();
        }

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
        /// Casts against the kurok collider twice: first along KurokZacepPoint's forward, then from
        /// this pivot toward the first hit. It averages the two hits, then casts along -right from
        /// one unit right of that midpoint to find the surface point to aim at. Every ray is
        /// limited to length 1.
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

            r.origin = (p_middle + transform.right.normalized);
            r.direction = -transform.right;
            c.Raycast(r, out hit, 1);
            
            // The rotation is applied at once so localEulerAngles can be read back relative to the
            // parent. Only y is kept; x and z are zeroed.
            transform.rotation = Quaternion.LookRotation(hit.point - transform.position, transform.parent.up);

            contactAngle = transform.localEulerAngles;
            contactAngle.x = contactAngle.z = 0;

            return contactAngle;
        }

        private Vector3 getPredohrContactAngle()
        {
            // Aims straight at the pusher point, then takes 30 degrees off the resulting y.
            transform.rotation = Quaternion.LookRotation(PredohrPusherPoint.transform.position - transform.position, transform.parent.up);
            
            contactAngle = transform.localEulerAngles;
            contactAngle.x = contactAngle.z = 0;
            contactAngle.y -= 30;

            return contactAngle;
        }

        private Vector3 getRychagVzvodaContactAngle()
        {
            // The ray starts one unit behind SheptaloZacepPoint along its forward, so a surface
            // right at that point still lies within the length-1 cast. The result is then reduced
            // by 8 degrees.
            r.origin = SheptaloZacepPoint.transform.position - SheptaloZacepPoint.transform.forward.normalized;
            r.direction = SheptaloZacepPoint.transform.forward;
            RychagColliderObj.GetComponent<Collider>().Raycast(r, out hit, 1);

            transform.rotation = Quaternion.LookRotation(hit.point - transform.position, transform.parent.up);
            
            contactAngle = transform.localEulerAngles;
            contactAngle.x = contactAngle.z = 0;
            contactAngle.y -= 8;

            return contactAngle;
        }

        /// <summary>
        /// Returns true when a length-1 ray along this part's forward meets KurokOnVzvodZone. It
        /// reuses and overwrites the shared ray and hit fields.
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
            // The predohr contact can only be chosen with the zatvor attached. The other two
            // branches are identical in both cases.
            if (objZatvor.state == PM_zatvor.State.attached)
            {
                // Example: with singleAngle.y 90, a predohr at 88 passes the angle test, but one
                // at 89.5 does not.
                if (objPerevodchik.transform.localEulerAngles.y < objPerevodchik.singleAngle.y - 1 && getLocalRelativePosition(PredohrZacepPoint.transform.position, PredohrPusherPoint.transform.position).x < 0)
                {
                   transform.localEulerAngles =  getPredohrContactAngle();
                   state = State.on_predohr;
                }
                else if (objSpusk.SamovzvodAnglePercent > 0.76f && !objSpusk.razobsitelIsOn)
                {
                    transform.localEulerAngles = getRychagVzvodaContactAngle();
                    state = State.on_razobshitel;
                }
                else
                {
                    transform.localEulerAngles = getKurokContactAngle();
                    state = State.on_kurok;
                }

            }
            else
            {
                if (objSpusk.SamovzvodAnglePercent > 0.76f && !objSpusk.razobsitelIsOn)
                {
                    transform.localEulerAngles = getRychagVzvodaContactAngle();
                    state = State.on_razobshitel;
                }
                else
                {
                    transform.localEulerAngles = getKurokContactAngle();
                    state = State.on_kurok;
                }
            }

        }
    }
    
}
