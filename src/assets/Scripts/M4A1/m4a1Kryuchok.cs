/*
 * Models a trigger detail that the user rotates and that springs back to toAngle when let go. It
 * releases m4a1Kurok according to the mode of m4a1Perevodchic. onTouchDown picks the rotation
 * limit fromAngle from the selector state. onUpdate rotates the trigger, decides whether it is
 * past fireAngle, counts the frames in which firing is allowed, and plays one click each time the
 * limit is reached.
 */
using UnityEngine;


namespace Assets.Scripts
{
	public class m4a1Kryuchok : DetailController
	{

        public Vector3
            unBlockedAngle,
            blockedAngle,
            fireAngle;
        /// <summary>
        /// isTrigged latches once the limit sound has played and clears only when the trigger is
        /// back at toAngle, so each pull plays the sound once.
        /// </summary>
        public bool isFire, isTrigged;
        public AudioClip 
            soundBlocked,
            soundOpened;
        public Transform StartPosition;
        /// <summary>
        /// Counts the frames of the current pull in which a release was allowed. It is reset
        /// whenever the trigger leaves the fire zone.
        /// </summary>
        private int fireCounter;

        private m4a1Perevodchic PerevodchikObj;
        private m4a1ZatvornayaRama ZatvornayaRamaObj;
        private m4a1Kurok KurokObj;
        private m4a1Lower LowerObj;

        public override void onStart()
        {
            base.onStart();
            ZatvornayaRamaObj = ((m4a1GameController)game).ZatvornayaRamaObj;
            KurokObj = ((m4a1GameController)game).KurokObj;
            PerevodchikObj = ((m4a1GameController)game).PerevodchicObj;
            LowerObj = ((m4a1GameController)game).LowerObj;
        }

        public override void onAllDetach()
        {

            this.transform.localEulerAngles = fromAngle;
            base.onAllDetach();
            isFire = false;
            fireCounter = 0;
            this.transform.position = StartPosition.position;
        }
        public override void onAllAttach()
        {
            isFire = false;
            fireCounter = 0;
            this.transform.localEulerAngles = toAngle;
            this.transform.position = StartPosition.position;
            base.onAllAttach();
        }


        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {

            base.onTouchDown(touch_position, pivot_point, touchIndex);

            // In hold mode the trigger stops at blockedAngle instead of unBlockedAngle.
            if (PerevodchikObj.state == m4a1Perevodchic.State.hold)
            {
                fromAngle = blockedAngle;
            }
            else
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
            }
            else
            {
                SpringRotate(720 * Time.deltaTime, toAngle);
            }

            // localEulerAngles.y lies between 0 and 360, so fireAngle.y is compared in that range.
            // At or below fireAngle.y, the trigger counts as pulled.
            if (gameObject.transform.localEulerAngles.y <= fireAngle.y)
            {
                isFire = true;
            }
            else
            {
                isFire = false;
                fireCounter = 0;
            }

            if (isFire && KurokObj.state == m4a1Kurok.State.trigged)
            {

                // Firing is allowed when LowerObj is attached and ZatvornayaRamaObj sits at
                // attachedPoint2Attached, or at any time LowerObj is not attached.
                if((ZatvornayaRamaObj.transform.position == ZatvornayaRamaObj.attachedPoint2Attached.transform.position &&
                    LowerObj.state == m4a1Lower.State.attached) || LowerObj.state != m4a1Lower.State.attached)
                {
                    fireCounter++;
                    // In multi, every allowed frame releases KurokObj. In single, only the first
                    // does: counter 1 releases, while 2 and 3 do not, until the trigger leaves the
                    // fire zone and the counter resets to 0. In hold, nothing is released.
                    if (PerevodchikObj.state == m4a1Perevodchic.State.multi
                        || (PerevodchikObj.state == m4a1Perevodchic.State.single && fireCounter == 1))
                    {
                        KurokObj.Release();
                    }
                }
            }
            
           // The rounded angle must equal fromAngle.y exactly, so this sound branch needs
           // fromAngle.y to be a whole number of degrees.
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

                isTrigged = true; ;
            }

            if (Mathf.RoundToInt(gameObject.transform.localEulerAngles.y) == toAngle.y)
            {
                isTrigged = false;
            }


        }

	}
}
