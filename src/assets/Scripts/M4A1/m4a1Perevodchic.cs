/*
 * Models a three-position selector, single, multi and hold, that the user rotates and that snaps
 * to the nearest position when let go. Each frame, calcStateAngle picks the position nearest the
 * current angle, updates state and the snap target stateAngle, and plays the click once per
 * change. m4a1Kryuchok reads state to decide how m4a1Kurok is released.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1Perevodchic : DetailController
	{
        public enum State { single, multi, hold }
        public State state;
        public Vector3
            singleAngle,
            multiAngle,
            holdAngle,
            blockedHoldAngle;
        public AudioClip SoundOnPosition;
        public Transform StartPosition;

        /// <summary>
        /// The target angle for the spring while untouched. It is set by Single, Multi, Hold and
        /// calcStateAngle.
        /// </summary>
        private Vector3 stateAngle;
        private m4a1Kurok KurokObj;

        public override void onStart()
        {
            base.onStart();
            // The AudioSource clip is set once here and replayed by calcStateAngle on each change
            // of position.
            GetComponent<AudioSource>().clip = SoundOnPosition;
            KurokObj = ((m4a1GameController)game).KurokObj;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.transform.position = StartPosition.position;
            Multi();
        }
        public override void onAllAttach()
        {
            base.onAllAttach();
            this.transform.position = StartPosition.position;
            Multi();
        }



        public void Single()
        {
            gameObject.transform.localEulerAngles = singleAngle;
            stateAngle = singleAngle;
            state = State.single;
        }

        public void Multi()
        {
            gameObject.transform.localEulerAngles = multiAngle;
            stateAngle = multiAngle;
            state = State.multi;
        }
        public void Hold()
        {
            gameObject.transform.localEulerAngles = holdAngle;
            stateAngle = holdAngle;
            state = State.hold;
        }


        public override void onUpdate()
        {
            base.onUpdate();
            calcStateAngle();
            if (touchedDown)
            {
                Rotate();
            }
            else
            {
                SpringRotate(720 * Time.deltaTime, stateAngle);
            }
          
        }

        private void calcStateAngle()
        {

            // While KurokObj is not trigged, the rotation limit fromAngle is blockedHoldAngle
            // instead of holdAngle.
            if(KurokObj.state != m4a1Kurok.State.trigged)
            {
                fromAngle = blockedHoldAngle;
            }
            else
            {
                fromAngle = holdAngle;
            }

            // Distances use the raw y values between 0 and 360, with no wrap-around. For example,
            // y 100 with single 90, multi 120 and hold 60 gives a 10, b 20 and c 40, so single
            // wins.
            float
                a = Mathf.Abs(gameObject.transform.localEulerAngles.y - singleAngle.y),
                b = Mathf.Abs(gameObject.transform.localEulerAngles.y - multiAngle.y),
                c = Mathf.Abs(gameObject.transform.localEulerAngles.y - holdAngle.y),
                d = Mathf.Min(Mathf.Min(a, b), c);

            // Ties go to single, then multi, then hold. The state check keeps the click from
            // repeating while the nearest position stays the same.
            if (d == a && state != State.single)
            {
                state = State.single;
                stateAngle = singleAngle;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
            else if (d == b && state != State.multi)
            {
                state = State.multi;
                stateAngle = multiAngle;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            }
            else if (d == c && state != State.hold)
            {
                state = State.hold;
                stateAngle = holdAngle;
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
      
            }
            
        }
	}
}
