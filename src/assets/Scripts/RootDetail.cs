/*
 * Adds a two-pose flip to a draggable part. onStart stores toAngle as the flipped pose and
 * fromAngle as the unflipped one. Flip toggles between them by setting localRotation directly, and
 * both full attach and full detach return the part to the unflipped pose.
 */
using UnityEngine;

/*
 * class DetailController для деталей с переворотом
 */

namespace Assets.Scripts
{
    public class RootDetail : DetailController
    {
        public bool isFlipped;
        private Vector3 FlippedAngle;
        private Vector3 unFlippedAngle;
        private Vector3 currentFlipAngle;

        public override void onStart()
        {
            base.onStart();

            isFlipped = false;

            FlippedAngle = toAngle;
            unFlippedAngle = fromAngle;
            currentFlipAngle = unFlippedAngle;
        }

        public override void onAllDetach()
        {
            // This override does not call base.onAllDetach, so the saved start position is not
            // restored here and rigidbody velocity is left as it is.
            isFlipped = false;
            currentFlipAngle = unFlippedAngle;
            transform.localRotation = Quaternion.Euler(currentFlipAngle);
        }

        public override void onAllAttach()
        {
            isFlipped = false;
            currentFlipAngle = unFlippedAngle;
            transform.localRotation = Quaternion.Euler(currentFlipAngle);
        }

        public void Flip()
        {
            if (isFlipped)
                currentFlipAngle = unFlippedAngle;
            else
                currentFlipAngle = FlippedAngle;

            isFlipped = !isFlipped;

            transform.localRotation = Quaternion.Euler(currentFlipAngle);
        }
    }
}
