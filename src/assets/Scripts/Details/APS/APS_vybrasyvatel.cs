/*
 * Extract sets a flag, and onUpdate then turns the part toward toAngle at 30000 per second scaled
 * by TimeScale. Once the rounded z matches toAngle.z, the flag clears and the part springs back to
 * fromAngle.z at the same rate.
 */
using UnityEngine;
namespace Assets.Scripts
{
    public class APS_vybrasyvatel : DetailController
    {
        bool isExtraction = false;

        public void Extract()
        {
            isExtraction = true;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (isExtraction)
            {
                SpringRotate(30000 * Time.deltaTime * ((APSGameController)game).TimeScale, toAngle);
                // Rounding lets a near miss such as 89.6 count as 90.
                if (Mathf.Round(transform.localEulerAngles.z) == toAngle.z) {
                    isExtraction = false;
                }

            }
            else
            {
                // The part is only driven while its rounded z is off fromAngle.z.
                if (Mathf.Round(transform.localEulerAngles.z) != fromAngle.z) {
                    SpringRotate(30000 * Time.deltaTime * ((APSGameController)game).TimeScale, fromAngle);
                }
            }
        }
    }
}
