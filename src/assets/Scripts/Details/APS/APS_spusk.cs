/*
 * Each frame this code sets its rotation limits from objPerevodchik and objKurok, then turns with
 * touch, sits at a fixed detached pose, or springs back toward fromAngle. From its resulting y
 * angle it derives SamovzvodAnglePercent and FireAnglePercent. It uses these to turn objKurok in
 * predohr_vzvod, to place objTiagaLookToPoint while objRazobshitel.isOn is set, and to aim
 * objTiaga. References to the other parts come from the APSGameController in onStart, so onUpdate
 * depends on onStart having run first.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_spusk : DetailController
    {
        public enum State
        {
            attached,
            detached
        }

        /// <summary>
        /// In detached, the untouched branch places the part at fixed poses instead of springing it
        /// back.
        /// </summary>
        public State state = State.attached;
        /// <summary>
        /// Gates objKurok.rotateBySpusk; this class sets it back to true only once the rounded y
        /// angle equals releasedAngle.y.
        /// </summary>
        public bool canMoveKurok = true;

        public Vector3 releasedAngle;
        public Vector3 blockedAngle;
        public Vector3 poluvzvodAngle;
        public Vector3 maxAngle;
        public GameObject objTiaga;
        public GameObject objTiagaLookToPoint;
        /// <summary>
        /// Share of travel from releasedAngle.y to maxAngle.y, left unclamped; for example released
        /// 0, max 40 and a current y of 10 give 0.25.
        /// </summary>
        public float SamovzvodAnglePercent = 0;


        public GameObject DetachedBoevoyPosition;
        public GameObject DetachedPredohrPosition;
        public GameObject AttachedPosition;

        Vector3 tmpV = Vector3.zero;
        APS_kurok objKurok;
        APS_perevodchik objPerevodchik;
        APS_zatvor objZatvor;
        APS_razobshitel objRazobshitel;

        /// <summary>
        /// Share of travel from poluvzvodAngle.y to maxAngle.y, clamped to 0..1 at assignment.
        /// </summary>
        public float FireAnglePercent = 0;
        public GameObject tiagaBounds;
        public GameObject zamedlitelPushPoint;

        public override void onStart()
        {
            base.onStart();
            // The cast throws InvalidCastException if game is not an APSGameController.
            objKurok = ((APSGameController)game).objKurok;
            objPerevodchik = ((APSGameController)game).objPerevodchik;
            objZatvor = ((APSGameController)game).objZatvor;
            objRazobshitel = ((APSGameController)game).objRazobshitel;
        }

        public override void onAllDetach()
        {
            Detach();
            // After Detach, the angle is reset so the detached pose logic starts from
            // releasedAngle.
            transform.localEulerAngles = releasedAngle;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            transform.localEulerAngles = releasedAngle;
            base.onAllAttach();
        }

        public void Detach()
        {
            state = State.detached;
        }

        public void Attach()
        {
            state = State.attached;
            transform.position = AttachedPosition.transform.position;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // In hold the whole toAngle becomes blockedAngle; otherwise only y is set to
            // maxAngle.y, so x and z keep whatever blockedAngle last left there.
            if (objPerevodchik.state == APS_perevodchik.State.hold)
            {
                toAngle = blockedAngle;
            }
            else
            {
                toAngle.y = maxAngle.y;
            }

            // The rest angle moves with objKurok; for example released 0, poluvzvod 30 and
            // objKurok.SamovzvodAnglePercent 0.5 give fromAngle.y = 15.
            fromAngle.y = releasedAngle.y + objKurok.SamovzvodAnglePercent * (poluvzvodAngle.y - releasedAngle.y);

            if (touchedDown)
            {
                Rotate();
            }
            else
            {
                if (state == State.detached)
                {
                    // Only y of tmpV is ever assigned, so x and z stay zero. The second pose
                    // overrides the first whenever objKurok is not in boevoy_vzvod.
                    tmpV.y = poluvzvodAngle.y - 23;
                    transform.localEulerAngles = tmpV;
                    transform.position = DetachedPredohrPosition.transform.position;

                    if (objKurok.state != APS_kurok.State.boevoy_vzvod)
                    {
                        tmpV.y = poluvzvodAngle.y - 43;
                        transform.localEulerAngles = tmpV;
                        transform.position = DetachedBoevoyPosition.transform.position;
                    }

                }

                if (state == State.attached)
                {
                    // The spring rate of 1500 per second is scaled by deltaTime but not by
                    // TimeScale.
                    SpringRotate(1500 * Time.deltaTime, fromAngle);
                }
            }
            // This uses the angle produced in this frame, whether it came from touch, a detached
            // pose or the spring.
            SamovzvodAnglePercent = (transform.localEulerAngles.y - releasedAngle.y)/(maxAngle.y - releasedAngle.y);
            // objKurok follows only in predohr_vzvod, while it is not itself touched, and while
            // canMoveKurok is true.
            if (objKurok.state == APS_kurok.State.predohr_vzvod && !objKurok.touchedDown && canMoveKurok)
            {
                objKurok.rotateBySpusk(SamovzvodAnglePercent);
            }

            // For example, with poluvzvod 20 and max 40, an angle of 30 gives 0.5, and any angle
            // below 20 gives 0.
            FireAnglePercent = Mathf.Clamp((transform.localEulerAngles.y - poluvzvodAngle.y) / (maxAngle.y - poluvzvodAngle.y), 0, 1);
            if (objRazobshitel.isOn)
            {
                // When the z of getLocalRelativePosition is negative, the look point is
                // interpolated from tiagaBounds toward its first child by FireAnglePercent.
                // Otherwise it is pinned to zamedlitelPushPoint.
                if (getLocalRelativePosition(zamedlitelPushPoint.transform.position, objTiagaLookToPoint.transform.position).z < 0)
                {
                    objTiagaLookToPoint.transform.position = tiagaBounds.transform.position + (tiagaBounds.transform.GetChild(0).transform.position - tiagaBounds.transform.position) * FireAnglePercent;
                } else
                {
                    objTiagaLookToPoint.transform.position = zamedlitelPushPoint.transform.position;
                }


                // The flag clears once FireAnglePercent is back at 0 while
                // objZatvor.onFirePosition holds.
                if (FireAnglePercent == 0 && objZatvor.onFirePosition)
                {
                    objRazobshitel.isOn = false;
                }

                // The flag also clears whenever objZatvor is predetached, detached or
                // preattached_rotate.
                if (objZatvor.state == APS_zatvor.State.predetached || objZatvor.state == APS_zatvor.State.detached || objZatvor.state == APS_zatvor.State.preattached_rotate)
                {
                    objRazobshitel.isOn = false;
                }
            }

            // This runs even when objRazobshitel is off, so objTiaga keeps aiming at the look
            // point's last position.
            objTiaga.transform.rotation = Quaternion.LookRotation(objTiagaLookToPoint.transform.position - objTiaga.transform.position, transform.parent.up);

            // Rounding lets an angle such as 0.4 count as a released y of 0.
            if (Mathf.Round(transform.localEulerAngles.y) == releasedAngle.y)
            {
                canMoveKurok = true;
            }

        }

    }
}
