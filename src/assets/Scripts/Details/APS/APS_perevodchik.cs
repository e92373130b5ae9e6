/*
 * Switches a selector part among single, multi and hold by snapping to whichever of three Y angles
 * is nearest. While touched it rotates by drag; otherwise it springs toward stateAngle. Each
 * onUpdate, calcStateAngle first picks the closest angle and, on a change, calls Single, Multi or
 * Hold, which snap the transform, set stateAngle and end the touch. Leaving hold moves objKurok to
 * predohr_vzvod, and entering hold blocks both objUdarnik and objKurok.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_perevodchik : DetailController
    {
        public State state;

        public Vector3 singleAngle;
        public Vector3 multiAngle;
        public Vector3 holdAngle;

        public AudioClip SoundOnPosition;
        public AudioClip soundOnHold;


        protected Vector3 stateAngle;
        protected APS_kurok objKurok;
        protected APS_udarnik objUdarnik;

        public enum State
        { 
            single = 0, 
            multi = 1, 
            hold = 2
        }

        public override void onStart()
        {
            base.onStart();
            // multiAngle and holdAngle are overwritten from the base toAngle and fromAngle, so
            // only singleAngle keeps its inspector value.
            multiAngle = toAngle;
            holdAngle = fromAngle;
            objKurok = ((APSGameController)game).objKurok;
            objUdarnik = ((APSGameController)game).objUdarnik;
        }

        /// <summary>
        /// Only switches to single, which unblocks objUdarnik; the base handler is not invoked.
        /// </summary>
        public override void onAllDetach()
        {
            Single();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            Hold();
        }
        
        public void Single()
        {
            gameObject.transform.localEulerAngles = singleAngle;
            stateAngle = singleAngle;
            state = State.single;
            objUdarnik.UnBlock();
            onTouchUp();
        }

        /// <summary>
        /// Leaves objUdarnik as it was; only Single unblocks it and only Hold blocks it.
        /// </summary>
        public void Multi()
        {
            gameObject.transform.localEulerAngles = multiAngle;
            stateAngle = multiAngle;
            state = State.multi;
            onTouchUp();
        }

        public virtual void Hold()
        {
            gameObject.transform.localEulerAngles = holdAngle;
            stateAngle = holdAngle;
            state = State.hold;
           
            objUdarnik.Block();

            onTouchUp();
            ((APSGameController)game).moveAttachingProgress(3);
        }

        public override void onUpdate()
        {
            base.onUpdate();
            calcStateAngle();
            if (touchedDown)
            {
                RotateToDirection();
            }
            else
            {
                SpringRotate(720f * Time.deltaTime, stateAngle);
            }
        }

        protected void calcStateAngle()
        { 
            // Raw differences of localEulerAngles Y without wrap-around; e.g. Y 100 with single
            // 90, multi 120 and hold 60 gives 10, 20 and 40, so single wins.
            float deltaSingle = Mathf.Abs(gameObject.transform.localEulerAngles.y - singleAngle.y);
            float deltaMulti = Mathf.Abs(gameObject.transform.localEulerAngles.y - multiAngle.y);
            float deltaHold = Mathf.Abs(gameObject.transform.localEulerAngles.y - holdAngle.y);

            float minDelta = Mathf.Min(Mathf.Min(deltaSingle, deltaMulti), deltaHold);

            // Ties resolve in the order single, multi, hold; a change out of hold first sets
            // objKurok to predohr_vzvod.
            if (minDelta == deltaSingle && state != State.single)
            {
                if (state == State.hold)
                {
                    objKurok.PredohrVzvod();
                }
                Single();
                GetComponent<AudioSource>().PlayOneShot(SoundOnPosition);
            }
            else if (minDelta == deltaMulti && state != State.multi)
            {
                if (state == State.hold)
                {
                    objKurok.PredohrVzvod();
                }
                Multi();
                GetComponent<AudioSource>().PlayOneShot(SoundOnPosition);
            }
            else if(minDelta == deltaHold && state != State.hold)
            {
                // Which sound plays depends on objKurok being in boevoy_vzvod before it is
                // blocked.
                if (objKurok.state == APS_kurok.State.boevoy_vzvod)
                {
                    GetComponent<AudioSource>().PlayOneShot(soundOnHold);
                }
                else
                {
                    GetComponent<AudioSource>().PlayOneShot(SoundOnPosition);
                }
                Hold();
                objKurok.Block();   
            }
        }
    }
}
