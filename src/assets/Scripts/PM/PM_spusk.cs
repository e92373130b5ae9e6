/*
 * Simulates a rotating part whose travel limit depends on the predohr and zatvor and whose rest
 * angle follows the kurok. Each frame onUpdate picks toAngle, derives fromAngle from the kurok's
 * SamovzvodAnglePercent, and drags or springs between the two. It then computes
 * SamovzvodAnglePercent and FireAnglePercent from the resulting y angle. It may turn the kurok
 * through rotateBySpusk, and it aims the tiaga and rychag with LookRotation. The rychag target
 * depends on canMoveKurok and razobsitelIsOn, and canMoveKurok returns to true whenever the part
 * is back at releasedAngle.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_spusk : DetailController
    {
        public Vector3 releasedAngle;
        public Vector3 blockedAngle;
        public Vector3 poluvzvodAngle;
        public Vector3 maxAngle;
        public Vector3 maxAngleBlockedByRychagVzvoda;

        public GameObject objTiaga;
        public GameObject objTiagaLookToPoint;
        public GameObject objRychag;
        public GameObject objRychagLookToPointOtboy;
        public GameObject objRychagLookToPointOnKurok;
        public GameObject objRychagLookToPointOnSheptalo;
        public GameObject objTiagaSpring;

        /// <summary>
        /// The current aim for objRychag, reassigned on every MoveRychagVzvoda call.
        /// </summary>
        private Transform objRychagLookToPoint;

        public float SamovzvodAnglePercent;
        public float FireAnglePercent;
        public bool canMoveKurok = true;
        public bool razobsitelIsOn;

        Vector3 tmpV = Vector3.zero;

        private PM_kurok objKurok;
        private PM_predohr objPerevodchik;
        private PM_zatvor objZatvor;

        public override void onStart()
        {
            base.onStart();
            objKurok = ((PMGameController)game).objKurok;
            objPerevodchik = ((PMGameController)game).objPredohr;
            objZatvor = ((PMGameController)game).objZatvor;
        }

        public override void onAllDetach()
        {
            transform.localEulerAngles = releasedAngle;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            transform.localEulerAngles = releasedAngle;
            base.onAllAttach();
        }

        private void MoveTiaga()
        {
            objTiaga.transform.rotation = Quaternion.LookRotation(objTiagaLookToPoint.transform.position - objTiaga.transform.position, transform.parent.up);
            MoveRychagVzvoda();
        }

        private void MoveRychagVzvoda()
        {
            // With canMoveKurok true, the rychag aims at the sheptalo point from 0.76 of travel
            // upward and at the kurok point below that. Otherwise it aims at the otboy point, or
            // at that point's first child while razobsitelIsOn is true.
            if (canMoveKurok)
            {
                if (SamovzvodAnglePercent >= 0.76f)
                {
                    objRychagLookToPoint = objRychagLookToPointOnSheptalo.transform;
                }
                else
                {
                    objRychagLookToPoint = objRychagLookToPointOnKurok.transform;
                }
            }
            else
            {
                if (razobsitelIsOn)
                {
                    objRychagLookToPoint = objRychagLookToPointOtboy.transform.GetChild(0).transform;
                }
                else
                {
                    objRychagLookToPoint = objRychagLookToPointOtboy.transform;
                }
            }

            objRychag.transform.rotation = Quaternion.LookRotation(objRychagLookToPoint.position - objRychag.transform.position, transform.parent.up);

            // The angle is rounded to whole degrees, so a nearly released angle counts as
            // released. This can only match when releasedAngle.y is a whole number.
            if (Mathf.Round(transform.localEulerAngles.y) == releasedAngle.y) { canMoveKurok = true; }

            MoveTiagaSpring();
        }

        private void MoveTiagaSpring()
        {
            tmpV = objTiagaSpring.transform.localEulerAngles;
            // Maps travel onto the spring's y angle, 0 to 17 degrees over the full range; for
            // example, 0.5 gives 8.5.
            tmpV.y = SamovzvodAnglePercent * 17;
            objTiagaSpring.transform.localEulerAngles = tmpV;
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (objPerevodchik.state == PM_predohr.State.hold)
            {
                // In hold, the whole blockedAngle vector becomes the limit.
                toAngle = blockedAngle;
            }
            else
            {
                // Without razobsitel, with the zatvor off its fire position and in
                // attached_zaderzka or either preattached state, travel stops 0.01 degrees past
                // poluvzvodAngle.
                if (!razobsitelIsOn && !objZatvor.onFirePosition && 
                    (objZatvor.state == PM_zatvor.State.attached_zaderzka || 
                     objZatvor.state == PM_zatvor.State.preattached_move ||
                     objZatvor.state == PM_zatvor.State.preattached_rotate))
                {
                    toAngle.y = poluvzvodAngle.y + 0.01f;
                }
                else
                {
                    // Otherwise travel reaches maxAngle only on the fire position, and
                    // maxAngleBlockedByRychagVzvoda elsewhere.
                    if (objZatvor.onFirePosition)
                        toAngle.y = maxAngle.y;
                    else
                        toAngle.y = maxAngleBlockedByRychagVzvoda.y;

                }
            }

            // The rest angle moves from releasedAngle toward poluvzvodAngle in step with the
            // kurok. For example, released 0, poluvzvod 20 and kurok percent 0.5 give 10.
            fromAngle.y = releasedAngle.y + objKurok.SamovzvodAnglePercent * (poluvzvodAngle.y - releasedAngle.y);

            if (touchedDown)
                Rotate(toAngle, fromAngle);
            else
                SpringRotate(Time.deltaTime * 1500, fromAngle);

            // This is 0 at releasedAngle and 1 at maxAngle. For example, released 0, max 40 and
            // current 30 give 0.75, just under the 0.76 threshold used here and in PM_sheptalo.
            SamovzvodAnglePercent = (transform.localEulerAngles.y - releasedAngle.y) / (maxAngle.y - releasedAngle.y);

            if (objKurok.state == PM_kurok.State.predohr_vzvod && !objKurok.touchedDown && canMoveKurok)
            {
                objKurok.rotateBySpusk(SamovzvodAnglePercent);
            }

            // Clamped to 0–1 over the span from poluvzvodAngle to maxAngle, so it stays 0 anywhere
            // below poluvzvodAngle.
            FireAnglePercent = Mathf.Clamp( (transform.localEulerAngles.y - poluvzvodAngle.y) / (maxAngle.y - poluvzvodAngle.y), 0, 1);

            MoveTiaga();

            // razobsitelIsOn clears only once the part is back at or below poluvzvodAngle.
            if (razobsitelIsOn && FireAnglePercent == 0)
                razobsitelIsOn = false;

        }
    }
}
