/*
 * Rotates the extractor between an extracted angle and an on-fire angle; the bullet emitter sets
 * the state through Extract and OnFire. Each frame the extractor pin is placed on
 * ExtractorPinPoint and clamped, then the body spring-rotates toward fromAngle or toAngle at a
 * rate scaled by TimeScale until its rounded z angle matches.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_extractor : DetailController
    {
        public enum State
        {
            extracted, on_fire
        }

        // состояние
        public State state;
        public DetailController ExtractorPinObj;
        public GameObject ExtractorPinPoint;

        override public void onStart()
        {
            base.onStart();
        }

        override public void onAllDetach()
        {
            // Both full detach and full attach leave the extractor in the extracted state.
            Extract();
            base.onAllDetach();
        }
        override public void onAllAttach()
        {
            Extract();
            base.onAllAttach();
        }


        public void Extract()
        {
            state = State.extracted;

        }

        public void OnFire()
        {
            state = State.on_fire;
        }

        override public void onUpdate()
        {
            base.onUpdate();
            // штифт всегда в точке
            ExtractorPinObj.transform.position = ExtractorPinPoint.transform.position;
            // The pin is moved every frame, so it always follows the extractor and stays within
            // its bounds.
            ExtractorPinObj.keepInBounds();

            if (state == State.extracted)
            {
                // The z angle is compared after rounding, so 14.6 counts as reaching a target of
                // 15 and rotation stops.
                if (Mathf.Round(transform.localEulerAngles.z) != fromAngle.z)
                {
                    // Rotation speed is frame time × TimeScale × 2500.
                    SpringRotate(Time.deltaTime * ((Glock17GameController)game).TimeScale * 2500, fromAngle);
                }
            }
            if (state == State.on_fire)
            {
                if (Mathf.Round(transform.localEulerAngles.z) != toAngle.z)
                {
                    SpringRotate(Time.deltaTime * ((Glock17GameController)game).TimeScale * 2500, toAngle);
                }
            }
        }
    }
}
