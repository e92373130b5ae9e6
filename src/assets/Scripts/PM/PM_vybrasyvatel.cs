/*
 * Extract holds the part at fromAngle until its rounded z angle equals fromAngle.z; after that,
 * onUpdate springs it toward toAngle whenever z differs, both scaled by the controller's
 * TimeScale.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_vybrasyvatel : DetailController
    {
        bool isExtraction;

        public void Extract()
        {
            isExtraction = true;

        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (isExtraction)
            {
                // While extracting, the rotation is forced to fromAngle each frame before the
                // spring call.
                transform.localEulerAngles = fromAngle;
                SpringRotate(1000 * Time.deltaTime * ((PMGameController)game).TimeScale, fromAngle);

                if (Mathf.Round(transform.localEulerAngles.z) == fromAngle.z)
                {
                    isExtraction = false;
                }
            }
            else
            {
                if (transform.localEulerAngles.z != toAngle.z)
                    SpringRotate(1000 * Time.deltaTime * ((PMGameController)game).TimeScale, toAngle);
            }

        }
    }
}
