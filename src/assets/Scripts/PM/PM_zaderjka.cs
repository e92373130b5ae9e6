/*
 * Controls a lever with on and off states whose stop angle depends on the magazine, zatvor and
 * spring. onStart takes onStopAngle from fromAngle and sets offStopAngle one degree below toAngle.
 * setUpZaderjka switches the state from the magazine, zatvor and spring. onUpdate drags or springs
 * an on lever toward onStopAngle when zaderjkaPoint is inside zaderjkaZone or the zatvor is
 * detached, predetached or preattached_rotate, and toward offStopAngle otherwise. A released off
 * lever springs to toAngle.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_zaderjka : DetailController
    {
        public enum State
        {
            on,
            off
        }

        public State state = State.off;

        Vector3 onStopAngle;
        Vector3 offStopAngle;

        PM_zatvor objZatvor;
        PM_magazin objMagazin;
        PM_vozvrat objVozvrat;

        public Transform zaderjkaPoint;

        public AudioClip soundOn;
        bool isSoundOn;

        public Collider zaderjkaZone;

        public override void onStart()
        {
            base.onStart();
            onStopAngle = fromAngle;
            offStopAngle = toAngle;
            offStopAngle.y -= 1;
            objZatvor = ((PMGameController)game).objZatvor;
            objMagazin = ((PMGameController)game).objMagazin;
            objVozvrat = ((PMGameController)game).objVozvrat;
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
            // Compares the rounded y with offStopAngle.y. For example, toAngle.y 30 gives
            // offStopAngle.y 29, so 29.6 rounds to 30 and counts as released.
            return Mathf.Round(transform.localEulerAngles.y) > offStopAngle.y;
        }

        public void setUpZaderjka()
        {
            // An on lever turns off when the magazine is unattached or has nonzero ammo_size. It
            // also needs the zatvor not to be stayOnZaderjka, or both magazine and spring to be
            // unattached.
            if (state == State.on)
                if (objMagazin.state != PM_magazin.State.attached || objMagazin.ammo_size != 0)
                    if (!objZatvor.stayOnZaderjka || (objMagazin.state != PM_magazin.State.attached && objVozvrat.state != PM_vozvrat.State.attached))
                        Off();

            // This runs after the first block, so the same call can turn an off lever back on when
            // an attached magazine has ammo_size 0.
            if (state == State.off && objMagazin.state == PM_magazin.State.attached && objMagazin.ammo_size == 0)
                On();
        }

        public override void onUpdate()
        {
            base.onUpdate();

            // Reaching offStopAngle arms the sound, so soundOn plays at most once for each return
            // from the off stop.
            if (Mathf.Round(transform.localEulerAngles.y) == offStopAngle.y)
                isSoundOn = true;

            if (touchedDown)
            {
                if (state == State.on)
                {
                    if (zaderjkaZone.bounds.Contains(zaderjkaPoint.position) || objZatvor.state == PM_zatvor.State.detached || objZatvor.state == PM_zatvor.State.predetached || objZatvor.state == PM_zatvor.State.preattached_rotate)
                        Rotate(toAngle, onStopAngle);
                    else
                        Rotate(toAngle, offStopAngle);
                }

                if (state == State.off)
                {
                    if (zaderjkaZone.bounds.Contains(zaderjkaPoint.position) || objZatvor.state == PM_zatvor.State.detached || objZatvor.state == PM_zatvor.State.predetached || objZatvor.state == PM_zatvor.State.preattached_rotate)
                        Rotate(toAngle, onStopAngle);
                    else
                        Rotate(toAngle, offStopAngle);
                }

                // While dragged, an off lever turns on if zaderjkaPoint is in the zone, it is not
                // released past offStopAngle, and the spring is attached.
                if (state == State.off)
                    if (zaderjkaZone.bounds.Contains(zaderjkaPoint.position) && !isZaderjkaReleased() && objVozvrat.state == PM_vozvrat.State.attached)
                        On();
            }
            else
            {
                if (state == State.on)
                {
                    if (zaderjkaZone.bounds.Contains(zaderjkaPoint.position) || objZatvor.state == PM_zatvor.State.detached || objZatvor.state == PM_zatvor.State.predetached || objZatvor.state == PM_zatvor.State.preattached_rotate)
                        SpringRotate(Time.deltaTime * 720, onStopAngle);
                    else
                        SpringRotate(Time.deltaTime * 720, offStopAngle);

                    // The sound needs the rounded angle at onStopAngle, the armed flag and the
                    // zatvor in attached_zaderzka; playing it disarms the flag.
                    if (Mathf.Round(transform.localEulerAngles.y) == onStopAngle.y && isSoundOn && objZatvor.state == PM_zatvor.State.attached_zaderzka)
                    {
                        GetComponent<AudioSource>().PlayOneShot(soundOn);
                        isSoundOn = false;
                    }
                }

                // An off lever springs all the way to toAngle, one degree beyond offStopAngle.
                if (state == State.off)
                    SpringRotate(Time.deltaTime * 720, toAngle);
            }
        }
    }
}
