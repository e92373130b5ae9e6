/*
 * Switches between on and off, and sets the y rotation limit from that state, objZatvor's state
 * and where zaderjkaPoint sits in zaderjkaZone. onStart takes onStopAngle from fromAngle, puts
 * offStopAngle one degree below toAngle.y, and converts that span into degrees per unit of zone
 * size. setUpZaderjka turns the part on for an attached, empty magazine and off under the opposite
 * conditions. While touched, Rotate toward toAngle is capped at the chosen stop; when released,
 * SpringRotate at 720 per second moves toward it.
 */
using UnityEngine;
namespace Assets.Scripts
{
    public class APS_zaderjka : DetailController
    {
        public enum State
        {
            on,
            off
        }

        public State state = State.off;

        Vector3 onStopAngle;
        Vector3 offStopAngle;
        public Transform zaderjkaPoint;
        Vector3 tmpV;

        public AudioClip soundOn;

        public Collider zaderjkaZone;
        float OnDeltaCoeff;
        APS_zatvor objZatvor;
        APS_magazin objMagazin;
        APS_vozvrat objVozvrat;


        public override void onStart()
        {
            base.onStart();
            onStopAngle = fromAngle;
            offStopAngle = toAngle;
            // For example, a toAngle.y of 40 gives an offStopAngle.y of 39, so a rounded angle of
            // 40 counts as released in isZaderjkaReleased.
            offStopAngle.y--;
            // For example, an onStop of 10, an offStop of 39 and a zone size magnitude of 0.5 give
            // 58 per unit.
            OnDeltaCoeff = (offStopAngle.y - onStopAngle.y) / zaderjkaZone.bounds.size.magnitude;
            objZatvor = ((APSGameController)game).objZatvor;
            objMagazin = ((APSGameController)game).objMagazin;
            objVozvrat = ((APSGameController)game).objVozvrat;
        }

        public override void onAllDetach()
        {
            Off();
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            Off();
            base.onAllAttach();
        }

        public void Off()
        {
            state = State.off;
        }

        public void On()
        {
            state = State.on;
        }

        public bool isZaderjkaReleased()
        {
            return Mathf.Round(transform.localEulerAngles.y) > offStopAngle.y;
        }

        public void setUpZaderjka()
        {
            if (state == State.on)
            {
                // It turns off only when the magazine is not an attached empty one, and either
                // stayOnZaderjka is false or neither the magazine nor objVozvrat is attached.
                if (objMagazin.state != APS_magazin.State.attached || objMagazin.ammo_size != 0)
                {
                    if (!objZatvor.stayOnZaderjka || (objMagazin.state != APS_magazin.State.attached && objVozvrat.state != APS_vozvrat.State.attached))
                    {
                        Off();
                    }
                }
            }

            // This test is the opposite of the first block's magazine test, so one call cannot
            // turn the part both off and on.
            if (state == State.off && objMagazin.state == APS_magazin.State.attached && objMagazin.ammo_size == 0)
            {
                On();
                // soundOn plays only if objZatvor is in attached_zaderzka at that moment.
                if (objZatvor.state == APS_zatvor.State.attached_zaderzka) {
                    GetComponent<AudioSource>().PlayOneShot(soundOn);
                }
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {


                if (state == State.on)
                {
                    // Inside the zone the stop is computed; when objZatvor is detached,
                    // predetached or preattached_rotate it is onStopAngle; otherwise it is
                    // offStopAngle.
                    if (zaderjkaZone.bounds.Contains(zaderjkaPoint.position) || objZatvor.state == APS_zatvor.State.detached || objZatvor.state == APS_zatvor.State.predetached || objZatvor.state == APS_zatvor.State.preattached_rotate)
                    {
                        if (zaderjkaZone.bounds.Contains(zaderjkaPoint.position))
                        {
                            tmpV = offStopAngle;
                            // For example, an offStop of 39, a coefficient of 58 and a distance of
                            // 0.2 from bounds.min give 39 − 58·0.2·1.5 ≈ 21.6.
                            tmpV.y -= OnDeltaCoeff * (zaderjkaZone.bounds.min - zaderjkaPoint.position).magnitude * 1.5f;
                            Rotate(toAngle, tmpV);
                        }
                        else
                        {
                            Rotate(toAngle, onStopAngle);
                        }
                    }
                    else
                    {
                        Rotate(toAngle, offStopAngle);
                    }
                }

                // While off, a touch can turn the part no further than offStopAngle.
                if (state == State.off)
                {
                    Rotate(toAngle, offStopAngle);
                }

                if (state == State.off)
                {
                    // On is called after this frame's Rotate, so the new limit applies from the
                    // next frame.
                    if (zaderjkaZone.bounds.Contains(zaderjkaPoint.position) && !isZaderjkaReleased() && objVozvrat.state == APS_vozvrat.State.attached)
                    {
                        On();
                    }
                }

            }
            else
            {
                if (state == State.on)
                {
                    if (zaderjkaZone.bounds.Contains(zaderjkaPoint.position) || objZatvor.state == APS_zatvor.State.detached || objZatvor.state == APS_zatvor.State.predetached || objZatvor.state == APS_zatvor.State.preattached_rotate)
                    {
                        if (zaderjkaZone.bounds.Contains(zaderjkaPoint.position))
                        {
                            tmpV = offStopAngle;
                            tmpV.y -= OnDeltaCoeff * (zaderjkaZone.bounds.min - zaderjkaPoint.position).magnitude * 1.5f;
                            // The computed stop matches the touched branch, but here it is reached
                            // by spring at 720 per second.
                            SpringRotate(720 * Time.deltaTime, tmpV);
                        }
                        else
                        {
                            SpringRotate(720 * Time.deltaTime, onStopAngle);
                        }
                    }
                    else
                    {
                        SpringRotate(720 * Time.deltaTime, offStopAngle);
                    }
                }

                if (state == State.off)
                {
                    // Released while off, the part springs all the way to toAngle, past
                    // offStopAngle, so isZaderjkaReleased becomes true once it gets there.
                    SpringRotate(720 * Time.deltaTime, toAngle);
                }
            }
        }

    }
}
