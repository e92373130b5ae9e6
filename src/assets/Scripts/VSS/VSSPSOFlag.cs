/*
 * Moves a flag about its pivot: each frame it springs toward toAngle when opened and toward
 * fromAngle when closed. Open and Close only set the flag; VSSPSO calls them as the sight moves on
 * or off its seat.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class VSSPSOFlag: DetailController
    {
        private bool isOpened;
        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            // The angle is snapped to the open position so that onUpdate has nothing to spring.
            gameObject.transform.localEulerAngles = toAngle;
            Open();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            gameObject.transform.localEulerAngles = fromAngle;
            Close();
        }

        public void Open()
        {
            isOpened = true;
        }

        public void Close()
        {
            isOpened = false;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // Each frame takes a step of 720 times the frame time toward the chosen angle.
            if (!isOpened && gameObject.transform.localEulerAngles != fromAngle)
            {
                SpringRotate(720f * Time.deltaTime, fromAngle);
            }
            if (isOpened && gameObject.transform.localEulerAngles != toAngle)
            {
                SpringRotate(720f * Time.deltaTime, toAngle);
            }
        }
    }
}
