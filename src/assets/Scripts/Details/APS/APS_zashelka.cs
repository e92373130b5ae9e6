/*
 * PushOnce snaps the local rotation to toAngle, and onUpdate springs it back toward fromAngle at
 * 90 per second whenever the angles differ. Attaching or detaching all parts resets the rotation
 * straight to fromAngle.
 */
using UnityEngine;
namespace Assets.Scripts
{
    public class APS_zashelka : DetailController
    {

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            gameObject.transform.localEulerAngles = fromAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            gameObject.transform.localEulerAngles = fromAngle;
        }


        public void PushOnce()
        {
            gameObject.transform.localEulerAngles = toAngle;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // Unity's Vector3 != compares approximately, so the spring stops once the angles are
            // close enough.
            if (gameObject.transform.localEulerAngles != fromAngle)
            {
                SpringRotate(90 * Time.deltaTime, fromAngle);
            }
        }
    }
}
