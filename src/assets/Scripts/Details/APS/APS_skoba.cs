/*
 * Rotates a hinged part between open and close, switching state when local Y crosses
 * stateChangeAngle. While touched, the drag range spans openAngle to closeAngle if objKurok is in
 * boevoy_vzvod or the part is open; otherwise a closed part is held between blockedCloseAngle and
 * closeAngle. When released, it springs toward its state's angle. During the zatvor's preattached
 * states closeAngle tracks zatvorToSkobaPusherPoint, and otherwise it resets to fromAngle.
 * objSpusk is attached or detached by Y against blockedCloseAngle, and stoporObj is updated last.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_skoba : DetailController
    {
        public State state;

        public Vector3 openAngle;
        public Vector3 blockedOpenAngle;
        public Vector3 stateChangeAngle;
        public Vector3 blockedCloseAngle;
        public Vector3 closeAngle;

        public AudioClip SoundOpen;
        public AudioClip SoundClose;
    
        public APS_skoba_stopor stoporObj;

        public GameObject zatvorToSkobaPusherPoint;

        protected APS_zatvor objZatvor;
        protected APS_kurok objKurok;
        protected APS_spusk objSpusk;

        public enum State
        { 
            open = 0, 
            close = 1 
        }

        public override void onStart()
        {
            base.onStart();
            objZatvor = ((APSGameController)game).objZatvor;
            objKurok = ((APSGameController)game).objKurok;
            objSpusk = ((APSGameController)game).objSpusk;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            Open();


        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            
            Close();
        }

        /// <summary>
        /// Acts only when closed and leaves state unchanged; once released, onUpdate springs the
        /// part back toward closeAngle.
        /// </summary>
        public void PreOpenForTrubka()
        {
            if (state == State.close)
            {
                transform.localEulerAngles = blockedCloseAngle;
            }
        }
        
        public void Open()
        {
            gameObject.transform.localEulerAngles = openAngle;
            state = State.open;
            objSpusk.canMoveKurok = false;
        }

        public virtual void Close()
        {
            gameObject.transform.localEulerAngles = closeAngle;
            state = State.close;
            // Progress step 2 is reported only if the zatvor is attached at the moment of closing.
            if (objZatvor.state == APS_zatvor.State.attached)
            {
                ((APSGameController)game).moveAttachingProgress(2);
            }
           
        }

        protected void lookToZatvorPushPoint()
        {
            
            transform.rotation = Quaternion.LookRotation(zatvorToSkobaPusherPoint.transform.position - transform.position, transform.parent.up);
            // Follows the pusher point but never drops below fromAngle.y; e.g. a facing Y of 5
            // with fromAngle.y 12 gives 12.
            closeAngle.y = transform.localEulerAngles.y;
            closeAngle.y = Mathf.Max(fromAngle.y, closeAngle.y);           
        }

        public override void onUpdate()
        {
            base.onUpdate();


            


            if (objZatvor.state == APS_zatvor.State.preattached_rotate || objZatvor.state == APS_zatvor.State.preattached_move)
            {
                // Tracking happens only when closed and not held, so a drag is not disturbed.
                if (state == State.close && !touchedDown)
                {
                    
                    lookToZatvorPushPoint();
                }
            }
            else {
                // Outside the preattached states, closeAngle.y is reset every frame, discarding
                // any tracked value.
                closeAngle.y = fromAngle.y;
            }

            if (touchedDown)
            {
                if (objKurok.state == APS_kurok.State.boevoy_vzvod)
                {
                    Rotate(openAngle, closeAngle);
                }
                else {
                    if (state == State.close)
                    {
                        Rotate(blockedCloseAngle, closeAngle);
                    }
                    if (state == State.open)
                    {
                        Rotate(openAngle, closeAngle);
                    }
                }
                
                
            }
            else
            {
                if (state == State.close)
                {
                    // These springs move 10 per second and ignore TimeScale.
                    SpringRotate(10f * Time.deltaTime, closeAngle);
                }
                if (state == State.open)
                {
                    SpringRotate(10f * Time.deltaTime, openAngle);
                }
            }

            // Tested after movement each frame; e.g. with stateChangeAngle.y 30, Y 31 opens and Y
            // 30 closes.
            if (transform.localEulerAngles.y > stateChangeAngle.y && state != State.open)
            {
                Open();
                GetComponent<AudioSource>().PlayOneShot(SoundOpen);
            }
            else if (transform.localEulerAngles.y <= stateChangeAngle.y && state != State.close)
            {

                // closeAngle is refreshed first because Close snaps the transform to it.
                if (objZatvor.state == APS_zatvor.State.preattached_rotate || objZatvor.state == APS_zatvor.State.preattached_move)
                {
                    lookToZatvorPushPoint();
                }

                Close();
                GetComponent<AudioSource>().PlayOneShot(SoundClose);
            }

            // монтаж спуска
            if (transform.localEulerAngles.y <= blockedCloseAngle.y && objSpusk.state != APS_spusk.State.attached)
            {
                // The two checks are complementary and guarded by objSpusk's state, so Attach or
                // Detach runs only when Y crosses blockedCloseAngle.y.
                objSpusk.Attach();
            }
            if (transform.localEulerAngles.y > blockedCloseAngle.y && objSpusk.state != APS_spusk.State.detached)
            {
                objSpusk.Detach();
            }
            // APS_skoba_stopor defines no Update, so it moves only when called here, after the
            // skoba has moved.
            stoporObj.onUpdate();
            
            
        }

        
    }
}
