/*
 * Drives a rotating part through five states, each of which sets a fromAngle/toAngle pair that
 * onUpdate then rotates toward: by drag while touched, by a fast spring in otboy and fire, and by
 * a slower spring otherwise. Every onUpdate ends with CheckState, which reads the current local Y
 * and advances the state (fire to otboy or predohr_vzvod, otboy to predohr_vzvod, predohr_vzvod to
 * boevoy_vzvod, boevoy_vzvod to fire) and refreshes SamovzvodAnglePercent; updateTolkatel then
 * re-aims objTolkatel. Other parts are read through references cached in onStart, so onStart has
 * to run before onUpdate or the attach/detach handlers.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_kurok : DetailController
    {
        public State state;

        public GameObject objTolkatel;
        public GameObject objTolkatelLookToPoint;
        public GameObject objZatvorPusherPoint;
        public GameObject objPushedByZatvorPoint;

        public Vector3 otboyAngle;
        public Vector3 predohrAngle;
        public Vector3 startMoveTiagaAngle;
        public Vector3 boevoyAngle;
        public Vector3 maxAngle;

        public AudioClip soundVzvod;

        private APS_zatvor objZatvor;
        private APS_sheptalo objSheptalo;
        private APS_udarnik objUdarnik;
        private APS_spusk objSpusk;

        //0..1
        public float SamovzvodAnglePercent;

        public enum State
        { 
            blocked = 0,
            otboy = 1, 
            fire = 2, 
            predohr_vzvod = 3, 
            boevoy_vzvod = 4
        }

        public override void onStart()
        {
            base.onStart();
            objZatvor = ((APSGameController)game).objZatvor;
            objSheptalo = ((APSGameController)game).objSheptalo;
            objUdarnik = ((APSGameController)game).objUdarnik;
            objSpusk = ((APSGameController)game).objSpusk;
        }

        /// <summary>
        /// Sets boevoy_vzvod and snaps the transform to boevoyAngle, then has objSheptalo recompute
        /// its own position against this new angle before the base handler runs.
        /// </summary>
        public override void onAllDetach()
        {
            BoevoyVzvod();
            transform.localEulerAngles = boevoyAngle;
            objSheptalo.onUpdate();
            base.onAllDetach();
        }

        /// <summary>
        /// Snaps to predohrAngle in the blocked state; unlike onAllDetach, it does not refresh
        /// objSheptalo.
        /// </summary>
        public override void onAllAttach()
        {
            Block();
            transform.localEulerAngles = predohrAngle;
            base.onAllAttach();
        }

        /// <summary>
        /// Both angles start at predohrAngle, and toAngle.y is then raised by one degree, so the
        /// pair differ by exactly one degree in Y.
        /// </summary>
        public void Block()
        {
            state = State.blocked;
            fromAngle = predohrAngle;
            toAngle = predohrAngle;
            toAngle.y++;
        }

        public void Otboy()
        {
            state = State.otboy;
            fromAngle = predohrAngle;
            toAngle = otboyAngle;
            // objUdarnik fires only when the zatvor is attached and the part is not being held, so
            // reaching otboy by dragging does not fire it.
            if (objZatvor.state == APS_zatvor.State.attached && !touchedDown)
            {
                objUdarnik.Fire();
            }

        }

        public void Fire()
        {
            state = State.fire;
            fromAngle = maxAngle;
            toAngle = otboyAngle;
            objSpusk.canMoveKurok = false;
        }

        public void PredohrVzvod()
        {
            state = State.predohr_vzvod;
            fromAngle = maxAngle;
            toAngle = predohrAngle;
        }

        public void BoevoyVzvod()
        {
            state = State.boevoy_vzvod;
            fromAngle = maxAngle;
            toAngle = boevoyAngle;
        }

        private void updateTolkatel()
        {
            // Aims objTolkatel's forward axis at objTolkatelLookToPoint, using the parent's up as
            // the up vector, so it follows whatever rotation this part ended the frame with.
            objTolkatel.transform.rotation = Quaternion.LookRotation(objTolkatelLookToPoint.transform.position - objTolkatel.transform.position, transform.parent.up);
        }


        public void rotateByZatvor()
        {
            // The zatvor pushes this part only while it is cocking in predohr_vzvod and the zatvor
            // is attached.
            if (state == State.predohr_vzvod && objZatvor.state == APS_zatvor.State.attached)
            {
                // A negative local x from getLocalRelativePosition means the pusher has reached
                // this part; the part is then turned to face the pusher point, and the state is
                // re-checked immediately.
                if (getLocalRelativePosition(objZatvorPusherPoint.transform.position, objPushedByZatvorPoint.transform.position).x < 0)
                {
                    transform.rotation = Quaternion.LookRotation(objZatvorPusherPoint.transform.position - transform.position, transform.parent.up);
                    CheckState();
                }
            }
        }

        public void rotateBySpusk(float percent)
        {
            // Linear from predohrAngle.y at percent 0 to boevoyAngle.y at percent 1; e.g. predohr
            // 30, boevoy 10, percent 0.5 gives 30 - 20 * 0.5 = 20. Only toAngle.y changes, and
            // percent is not clamped.
            toAngle.y = predohrAngle.y - (predohrAngle.y - boevoyAngle.y) * percent;
        }

        private void CheckState()
        {
            // Both checks in the fire branch run in the same call: reaching otboyAngle calls
            // Otboy, and then, unless objSheptalo is on_razobshitel, PredohrVzvod sets the state
            // again.
            if (state == State.fire)
            {
                // Rounding to whole degrees tolerates sub-degree drift, but Y still has to land on
                // that exact degree in some frame.
                if (Mathf.Round(transform.localEulerAngles.y) == otboyAngle.y)
                {
                    Otboy();
                }
                if (objSheptalo.state != APS_sheptalo.State.on_razobshitel)
                {
                    PredohrVzvod();
                }
            }


            if (state == State.otboy)
            {
                if (Mathf.Round(transform.localEulerAngles.y) == predohrAngle.y)
                {
                    PredohrVzvod();
                }
            }

            if (state == State.predohr_vzvod)
            {
                // Using <= means a large step past boevoyAngle still counts; the sound plays once
                // because the state changes here.
                if (Mathf.Round(transform.localEulerAngles.y) <= boevoyAngle.y)
                {
                    BoevoyVzvod();
                    GetComponent<AudioSource>().PlayOneShot(soundVzvod);
                }
            }

            // Release from boevoy_vzvod needs objSheptalo to no longer report isOnVzvod, and the
            // zatvor to be either in its attachedBlockedBounds or in predetached or detached.
            if (state == State.boevoy_vzvod && !objSheptalo.isOnVzvod())
            {
                if (objZatvor.moveBoundsObj == objZatvor.attachedBlockedBounds || objZatvor.state == APS_zatvor.State.predetached || objZatvor.state == APS_zatvor.State.detached)
                {
                    Fire();
                }
            }

            // The value is 0 above startMoveTiagaAngle.y and grows as Y falls toward maxAngle.y;
            // e.g. start 40, max 0, Y 30 gives (40 - 30) / 40 = 0.25. Nothing clamps it.
            if (transform.localEulerAngles.y > startMoveTiagaAngle.y)
            {
                SamovzvodAnglePercent = 0;
            }
            else
            {
                SamovzvodAnglePercent = (startMoveTiagaAngle.y - transform.localEulerAngles.y) / (startMoveTiagaAngle.y - maxAngle.y);
            }
        }


        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                Rotate();
            }
            else
            {
                // In otboy the spring target is fromAngle (predohrAngle), not toAngle. Other
                // states spring only when the zatvor is not attached or has not reached this part
                // (x >= 0), which leaves the pushing to rotateByZatvor. Only the 20000 springs
                // scale by TimeScale.
                if (state == State.otboy)
                {
                    SpringRotate(20000f * Time.deltaTime * ((APSGameController)game).TimeScale, fromAngle);
                }
                else if (objZatvor.state != APS_zatvor.State.attached || getLocalRelativePosition(objZatvorPusherPoint.transform.position, objPushedByZatvorPoint.transform.position).x >= 0)
                {
                    if (state == State.fire)
                    {
                        SpringRotate(20000f * Time.deltaTime * ((APSGameController)game).TimeScale, toAngle);
                    }
                    else
                    {
                        SpringRotate(1000f * Time.deltaTime, toAngle);
                    }

                }
            }
            CheckState();
            updateTolkatel();
        }

    }
}
