/*
 * Models a stock that slides while held and, on release, snaps to the nearest of fixedPositions.
 * Its lever shows the pushed angle while touched, and both full attach and full detach place the
 * stock at fixedPositions[2].
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Priklad : DetailController
	{
        public GameObject Lever;
        public AudioClip soundPush, soundRelease;
        public Vector3 LeverPushedAngle, LeverReleasedAngle;
        /// <summary>
        /// Needs at least three entries, because index 2 is used directly.
        /// </summary>
        public Transform[] fixedPositions;
        /// <summary>
        /// A scratch buffer sized to fixedPositions in onStart and filled on each touch up.
        /// </summary>
        private float[] toPosMagnitudes;


        public override void onStart()
        {
            base.onStart();
            toPosMagnitudes = new float[fixedPositions.Length];
        }
        public override void onAllDetach()
        {
            this.transform.position = fixedPositions[2].position;
            base.onAllDetach();
        }
        public override void onAllAttach()
        {
            this.transform.position = fixedPositions[2].position;
            base.onAllAttach();
        }


        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            Lever.transform.localEulerAngles = LeverPushedAngle;
            GetComponent<AudioSource>().PlayOneShot(soundPush);
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            for (int i = 0; i < fixedPositions.Length; i++)
            {
                // Squared distances sort in the same order as distances, without a square root.
                toPosMagnitudes[i] = (this.transform.position - fixedPositions[i].position).sqrMagnitude;
            }
            int nearestIndex = 0;
            float nearestSqrMagnitude = toPosMagnitudes[0];
            for (int i = 1; i < fixedPositions.Length; i++)
            {
                // The strict < keeps the lower index on a tie; for example, squared distances 4,
                // 1, 1 pick index 1.
                if (toPosMagnitudes[i] < nearestSqrMagnitude)
                {
                    nearestSqrMagnitude = toPosMagnitudes[i];
                    nearestIndex = i;
                }
            }

            this.transform.position = fixedPositions[nearestIndex].position;
            Lever.transform.localEulerAngles = LeverReleasedAngle;
            GetComponent<AudioSource>().PlayOneShot(soundRelease);
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                deltaMove(fromAngle);
            }
        }
    }
}
