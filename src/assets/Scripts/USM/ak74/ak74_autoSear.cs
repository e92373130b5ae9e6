/*
 * Positions the ak74 auto sear each time onUpdate1 runs by choosing between two candidate local y
 * angles. One angle touches the hammer collider and is found by raycasts; the other points at
 * SliderPusherPoint, less 287 and wrapped into 0 to 360. If the slider angle is greater, or
 * pp19GameCtrl's slider reports it cannot interact, the sear goes on the hammer; otherwise it goes
 * on the slide. isCocked runs that update first, then casts along the sear's forward into
 * SearCockedZoneObj's box.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ak74_autoSear : DetailController
    {
        public enum State { onHammer, onSlide}
        public State state;

        public GameObject HammerHitchPoint;
        public GameObject HammerColliderObj;
        public GameObject SearCockedZoneObj;
        public GameObject SliderPusherPoint;

        /// <summary>
        /// Sits under the sear's parent at the sear's position; its rotation is set by LookRotation
        /// and its local y is read back as the angle.
        /// </summary>
        private GameObject axisPoint;
        /// <summary>
        /// The hammer's MeshCollider, fetched once in onStart and used for all three hammer
        /// raycasts.
        /// </summary>
        private Collider c;
        private Ray r;
        private RaycastHit hit;
        private Vector3 p1, p2, p_middle;

        private Vector3 hammerContactAngle, sliderContactAngle;

        public override void onStart()
        {
            base.onStart();
            axisPoint = new GameObject("searAxisPoint");
            axisPoint.transform.parent = this.gameObject.transform.parent;
            axisPoint.transform.position = this.transform.position;

            r = new Ray();
            hit = new RaycastHit();

            c = HammerColliderObj.GetComponent<MeshCollider>();
        }

        public override void onAllDetach()
        {
            state = State.onHammer;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            state = State.onSlide;
        }

        private Vector3 getHammerContactAngle()
        {
            // The first ray runs from HammerHitchPoint along its forward for up to 1 unit, and its
            // hit becomes p1.
            r.origin = HammerHitchPoint.transform.position;
            r.direction = HammerHitchPoint.transform.forward;
            c.Raycast(r, out hit, 1f);
            p1 = hit.point;

            // The second ray runs from the sear toward p1, and its hit on the same collider
            // becomes p2.
            r.origin = this.transform.position;
            r.direction = p1 - this.transform.position;
            c.Raycast(r, out hit, 1f);
            p2 = hit.point;

            p_middle.x = (p1.x + p2.x) / 2;
            p_middle.y = (p1.y + p2.y) / 2;
            p_middle.z = (p1.z + p2.z) / 2;

            // The third ray starts one unit along negative right from the midpoint of p1 and p2
            // and is cast along right, finding the hammer surface beside that midpoint.
            r.origin = p_middle - this.transform.right.normalized;
            r.direction = this.transform.right;
            c.Raycast(r, out hit, 1f);

            // Looking from the sear to that hit, with the parent's up, turns the contact into a
            // local y angle, of which only y is kept.
            axisPoint.transform.rotation = Quaternion.LookRotation(hit.point - this.transform.position, transform.parent.up);

            hammerContactAngle.Set(0, axisPoint.transform.localEulerAngles.y, 0);
            return hammerContactAngle;
        }

        private Vector3 getSliderContactAngle()
        {
            axisPoint.transform.rotation = Quaternion.LookRotation(SliderPusherPoint.transform.position - this.transform.position, transform.parent.up);
            // The offset is subtracted and negatives wrapped; for example, a local y of 100 gives
            // -187 and then 173.
            sliderContactAngle.Set(0, axisPoint.transform.localEulerAngles.y - 287, 0);

            if(sliderContactAngle.y < 0f) {
                sliderContactAngle.y += 360;
            }
            return sliderContactAngle;
        }

        public bool isCocked() {
            onUpdate1();
            r.origin = this.transform.position;
            r.direction = this.transform.forward;
            // Cocked means a ray from the sear along its forward hits SearCockedZoneObj's
            // BoxCollider within 1 unit, measured after onUpdate1 has repositioned the sear.
            return SearCockedZoneObj.GetComponent<BoxCollider>().Raycast(r, out hit, 1);
        }

        public void onUpdate1()
        {
            hammerContactAngle = getHammerContactAngle();
            sliderContactAngle = getSliderContactAngle();

            // A larger slider angle means the hammer contact is the limit; a slider for which
            // canInteractWithUSM is false also leaves the sear on the hammer.
            if ((sliderContactAngle.y > hammerContactAngle.y) || (!pp19GameCtrl.instance.pp19SliderObj.canInteractWithUSM()))
            {
                this.transform.localEulerAngles = hammerContactAngle;
                state = State.onHammer;
            }

            else
            {
                this.transform.localEulerAngles = sliderContactAngle;
                state = State.onSlide;
            }
        }
    }
}
