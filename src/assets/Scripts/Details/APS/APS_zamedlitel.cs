/*
 * Moves along parent.forward between a rest target, which is the first child of Bounds, and a down
 * target, which is Bounds' own position. Each frame changeState places the rest target at
 * SinglePosition or AutoPosition from objZatvor and objPerevodchik. strikeDown works only at the
 * rest target: it moves Bounds to DownFullBound or DownHalfBound and sets goDown. onUpdate then
 * drives the part down at 120, resets Bounds to DownFullBound on arrival, and brings it back up at
 * 80. updateRychag aims objRychag at the part and clamps its angle.
 */
using UnityEngine;
namespace Assets.Scripts
{
    public class APS_zamedlitel : DetailController
    {
        public DetailController objRychag;
        public GameObject Bounds;

        public GameObject SinglePosition;
        public GameObject AutoPosition;
        public GameObject DownFullBound;
        public GameObject DownHalfBound;

        /// <summary>
        /// True only from strikeDown until the down target is reached.
        /// </summary>
        public bool goDown;

        APS_zatvor objZatvor;
        APS_perevodchik objPerevodchik;
        Vector3 rychagLocalAngle = Vector3.zero;

        public override void onStart()
        {
            base.onStart();
            goDown = false;
            objZatvor = ((APSGameController)game).objZatvor;
            objPerevodchik = ((APSGameController)game).objPerevodchik;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            goDown = false;
            // Bounds is not reset here; only the part's own position is.
            transform.position = AutoPosition.transform.position;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            goDown = false;
            transform.position = SinglePosition.transform.position;
        }

        void updateRychag()
        {
            objRychag.transform.rotation = Quaternion.LookRotation(transform.position - objRychag.transform.position, transform.parent.up);
            // Only y is ever assigned, so objRychag's x and z local angles are forced to zero; y
            // stays within objRychag's fromAngle.y..toAngle.y.
            rychagLocalAngle.y = Mathf.Clamp(objRychag.transform.localEulerAngles.y, objRychag.fromAngle.y, objRychag.toAngle.y);
            objRychag.transform.localEulerAngles = rychagLocalAngle;
        }

        public void changeState()
        {
            // Later checks override earlier ones. On fire position, single gives SinglePosition
            // and multi gives AutoPosition. Off fire position gives SinglePosition, unless the
            // last check sees objZatvor detached, predetached or preattached_rotate and switches
            // to AutoPosition.
            if (objZatvor.onFirePosition && objPerevodchik.state == APS_perevodchik.State.single)
            {
                Bounds.transform.GetChild(0).transform.position = SinglePosition.transform.position;
            }
            if (!objZatvor.onFirePosition)
            {
                Bounds.transform.GetChild(0).transform.position = SinglePosition.transform.position;
            }

            if (objZatvor.onFirePosition && objPerevodchik.state == APS_perevodchik.State.multi)
            {
                Bounds.transform.GetChild(0).transform.position = AutoPosition.transform.position;
            }

            if (objZatvor.state == APS_zatvor.State.preattached_rotate || objZatvor.state == APS_zatvor.State.predetached || objZatvor.state == APS_zatvor.State.detached)
            {
                Bounds.transform.GetChild(0).transform.position = AutoPosition.transform.position;
            }

        }

        public void strikeDown(bool full_strike)
        {
            // Calls that arrive while the part is away from the rest target are ignored.
            if (transform.position == Bounds.transform.GetChild(0).transform.position)
            {
                if (full_strike)
                {
                    Bounds.transform.position = DownFullBound.transform.position;
                }
                else
                {
                    Bounds.transform.position = DownHalfBound.transform.position;
                }
                goDown = true;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            updateRychag();
            changeState();

            if (!goDown)
            {
                if (transform.position != Bounds.transform.GetChild(0).transform.position)
                {
                    // Moving back to the rest target happens only when goDown is false.
                    springMove(transform.parent.forward * 80 * Time.deltaTime * ((APSGameController)game).TimeScale, toAngle);
                }
            }
            if (goDown)
            {
                if (transform.position != Bounds.transform.position)
                {
                    springMove(-transform.parent.forward * 120 * Time.deltaTime * ((APSGameController)game).TimeScale, toAngle);
                }
                else
                {
                    // Bounds always returns to DownFullBound after a stroke, even after a half
                    // stroke, so the next strikeDown sets it afresh.
                    Bounds.transform.position = DownFullBound.transform.position;
                    goDown = false;
                }
            }
        }
    }
}
