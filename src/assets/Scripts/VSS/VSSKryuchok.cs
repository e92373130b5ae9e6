/*
 * Models a trigger that fires the striker. While the trigger is touched it rotates toward the
 * drag; when released it springs back to toAngle. On each touch, the safety's state picks how far
 * it can travel, blockedAngle or unBlockedAngle. Each frame in which the y-angle is at or below
 * fireAngle and the striker, bolt carrier and safety allow it, the trigger calls UdarnikObj.Fire:
 * every such frame in multi mode, and only the first frame of a pull in single mode. A clip plays
 * once per pull when the trigger reaches its limit.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class VSSKryuchok : DetailController
    {
        public Vector3 unBlockedAngle;
        public Vector3 blockedAngle;
        public Vector3 fireAngle;
        public bool isFire;
        public bool isTrigged;
        /// <summary>
        /// Counts the frames in which firing was possible during the current pull; single mode
        /// fires only when it is 1.
        /// </summary>
        private int fireCounter;

        public AudioClip soundBlocked;
        public AudioClip soundOpened;

        VSSPerevodchik PerevodchikObj;
        private VSSPredohranitel PredohranitelObj;
        private VSSZatvornayaRama ZatvornayaRamaObj;
        private VSSUdarnik UdarnikObj;
        public override void onStart()
        {
            base.onStart();
            PerevodchikObj = ((VSSGameController)game).Perevodchik;
            PredohranitelObj = ((VSSGameController)game).Predohranitel;
            UdarnikObj = ((VSSGameController)game).Udarnik;
            ZatvornayaRamaObj = ((VSSGameController)game).ZatvornayaRama;
        }

        public override void onAllDetach()
        {
            // Resetting here keeps single mode from counting frames left over from before the
            // whole gun was taken apart or put together.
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
            // fromAngle is the trigger's travel limit and the sound check below compares with it,
            // so it is picked fresh at the start of each touch from the safety's state at that
            // moment.
            if (PredohranitelObj.state == VSSPredohranitel.State.hold)
            {
                fromAngle = blockedAngle;
            } else
            {
                fromAngle = unBlockedAngle;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
            {
                RotateToDirection();
            } else
            {
                SpringRotate(720f * Time.deltaTime, toAngle);
            }

            // isFire tracks only the trigger angle; the other firing conditions are checked next.
            if (gameObject.transform.localEulerAngles.y <= fireAngle.y)
            {
                isFire = true;

            } else
            {
                isFire = false;
                // The counter is cleared only when the trigger goes back above fireAngle, so in
                // single mode one pull fires once however long it is held.
                fireCounter = 0;
            }
            if (
                isFire // взведен
                && isFire
                && UdarnikObj.state == VSSUdarnik.State.vzvod
                && ZatvornayaRamaObj.state != VSSZatvornayaRama.State.attached_blocked
                && ZatvornayaRamaObj.state != VSSZatvornayaRama.State.attached_reload
                && PredohranitelObj.state == VSSPredohranitel.State.firing
                )
            {
                fireCounter++;
                // Single mode, pull held for three frames: fireCounter goes 1, 2, 3 and Fire is
                // called only on the first; multi mode calls it on all three.
                if (PerevodchikObj.state == VSSPerevodchik.State.multi
                    || PerevodchikObj.state == VSSPerevodchik.State.single && fireCounter == 1)
                {
                    UdarnikObj.Fire();
                }
            }

            // звук - переход в крайние положения
            if (Mathf.RoundToInt(gameObject.transform.localEulerAngles.y) == fromAngle.y && !isTrigged)
            {
                if (fromAngle.y == blockedAngle.y)
                {
                    GetComponent<AudioSource>().PlayOneShot(soundBlocked);
                }
                if (fromAngle.y == unBlockedAngle.y)
                {
                    GetComponent<AudioSource>().PlayOneShot(soundOpened);
                }

                isTrigged = true;

            }

            // The latch clears only after the trigger comes back to its rest angle, which arms the
            // next pull.
            if (Mathf.RoundToInt(gameObject.transform.localEulerAngles.y) == toAngle.y)
            {
                isTrigged = false;
            }
            // звук - переход в крайние положения
        }
    }
}
