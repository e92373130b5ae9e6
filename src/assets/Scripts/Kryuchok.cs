/*
 * Drives a trigger that turns toward the touch while held and springs back to toAngle otherwise.
 * The safety's state at touch-down picks fromAngle as either the blocked or the unblocked angle.
 * Each frame, the Y angle measured against fireAngle decides whether the trigger is pulled. A
 * pulled trigger releases the Kurok when it is cocked and the ZatvornayaRama is attached: once per
 * pull in single mode, every frame in multi. A sound plays once each time the trigger reaches
 * fromAngle.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Kryuchok : DetailController
    {
        public override void onStart()
        {
            base.onStart();
        }

        public Vector3 unBlockedAngle;
        public Vector3 blockedAngle;
        public Vector3 fireAngle;

        public bool isFire = false;

        public Predohranitel PredohranitelObj;
        public ZatvornayaRama ZatvornayaRamaObj;
        public Kurok KurokObj;

        public AudioClip soundBlocked;
        public AudioClip soundOpened;

        public bool isTrigged = false;

        /// <summary>
        /// Counts frames in a row in which the trigger was pulled with the Kurok cocked and the
        /// frame attached. It resets when the trigger goes back above fireAngle, and on attach or
        /// detach.
        /// </summary>
        private int fireCounter = 0;

        public override void onAllDetach()
        {
            isFire = false;
            fireCounter = 0;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            isFire = false;
            fireCounter = 0;
            base.onAllAttach();
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);

            // fromAngle is chosen only at touch-down: blockedAngle when the safety is on hold,
            // unBlockedAngle otherwise.
            if (PredohranitelObj.state == Predohranitel.State.hold)
            {
                fromAngle = blockedAngle;
            }
            else {
                fromAngle = unBlockedAngle;
            }

        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
            {
                RotateToDirection();
            }
            else {
                SpringRotate(720 * Time.deltaTime, toAngle);
            }

            if (gameObject.transform.localEulerAngles.y <= fireAngle.y)
            {
                isFire = true;
            }
            else
            {
                isFire = false;
                fireCounter = 0;
            }


            if (isFire && KurokObj.state == Kurok.State.onVzvod && ZatvornayaRamaObj.state == ZatvornayaRama.State.attached)
            {
                fireCounter++;
                // Multi releases the hammer on every qualifying frame, single only when the
                // counter is 1. In single mode, holding the trigger gives counts 1 (release), 2, 3
                // and so on with no further release until the angle rises past fireAngle.
                if (PredohranitelObj.state == Predohranitel.State.multi || (PredohranitelObj.state == Predohranitel.State.single && fireCounter == 1))
                {
                    KurokObj.Release();
                }
            }


            // isTrigged makes the blocked or opened sound play once when the trigger reaches
            // fromAngle; it is cleared only when the trigger comes back to toAngle.
            if (Mathf.RoundToInt(gameObject.transform.localEulerAngles.y) == fromAngle.y && !isTrigged)
            {
                if (fromAngle.y == blockedAngle.y)
                {
                    this.GetComponent<AudioSource>().PlayOneShot(soundBlocked);
                }

                if (fromAngle.y == unBlockedAngle.y)
                {
                    this.GetComponent<AudioSource>().PlayOneShot(soundOpened);
                }

                isTrigged = true;
            }

            if (Mathf.RoundToInt(gameObject.transform.localEulerAngles.y) == toAngle.y)
            {
                isTrigged = false;
            }
        }
    }
}
