/*
 * Firing pin of the Glock 17 model. In onTrigger it is held at firingPinHoldPoint and released
 * once the trigger is fully pulled, the uncoupler is coupled and the firing pin safety allows it.
 * Once released, it springs back to moveBoundsObj. On arrival it fires the slide if the emitter is
 * in its zatvor state, its bullet is unfired and the slide is in position. While the slide is
 * attached and the pin has passed behind the hold point, it is caught again. Each frame it also
 * drives the trigger's rotation unless the trigger is being touched.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_firingPin : DetailController
    {
        public enum State
        {
            onTrigger,
            released
        }

        public State state = State.released;

        // точка, в которой шептало спусковой тяги держит ударник
        public GameObject firingPinHoldPoint;

        public AudioClip soundFire;

        /// <summary>
        /// Set by Release and cleared on reaching rest or on re-cocking, so slideObj.Fire is tried
        /// at most once per release.
        /// </summary>
        private bool onFire;

        private Glock17_slide slideObj;
        private Glock17_trigger triggerObj;
        private Glock17_uncoupler uncouplerObj;
        private Glock17_FiringPinSafety firingPinSafetyObj;
        private Glock17_bulletEmmiter bulletEmmiterObj;

        public override void onStart()
        {
            base.onStart();

            // Casting game to Glock17GameController throws under any other controller; the
            // references are cached once here.
            slideObj = ((Glock17GameController)game).slideObj;
            triggerObj = ((Glock17GameController)game).triggerObj;
            uncouplerObj = ((Glock17GameController)game).uncouplerObj;
            firingPinSafetyObj = ((Glock17GameController)game).firingPinSafetyObj;
            bulletEmmiterObj = ((Glock17GameController)game).bulletEmmiterObj;
        }

        public override void onAllDetach()
        {
            state = State.released;
            onFire = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            state = State.released;
            onFire = false;
            // Puts the pin straight onto its rest point instead of letting springMove carry it
            // there.
            transform.position = moveBoundsObj.transform.position;
            base.onAllAttach();
        }

        public void OnTrigger()
        {
            state = State.onTrigger;
            onFire = false;
        }

        private void Release()
        {
            state = State.released;
            onFire = true;
            GetComponent<AudioSource>().PlayOneShot(soundFire);
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (state == State.onTrigger)
            {
                // While cocked, the pin follows the hold point every frame and is then kept inside
                // its bounds.
                transform.position = firingPinHoldPoint.transform.position;
                keepInBounds();

                // спуск выжат до конца: тяга сходит с ударника
                if (triggerObj.state == Glock17_trigger.State.opened && uncouplerObj.state == Glock17_uncoupler.State.coupled
                    && Mathf.Round(triggerObj.transform.localEulerAngles.y) == Mathf.Round(triggerObj.openedMaxAngle.y) && firingPinSafetyObj.canFireFiringPin())
                {
                    // Angles are rounded to whole degrees, so a trigger at 29.6° counts as
                    // reaching an openedMaxAngle of 30°.
                    Release();
                }
            }
            else
            {
                // Vector3 equality in Unity allows only a tiny tolerance, so the pin counts as
                // home only when practically on the point.
                if (transform.position != moveBoundsObj.transform.position)
                {
                    springMove(moveBoundsObj.transform.position - transform.position, toAngle);
                }

                if (onFire && transform.position == moveBoundsObj.transform.position)
                {
                    onFire = false;
                    if (bulletEmmiterObj.state == BulletEmmiter.State.zatvor && !bulletEmmiterObj.isBulletFired() && slideObj.isSlideOnFirePosition())
                    {
                        slideObj.Fire();
                    }
                }

                // затвор отведён: ударник заходит за шептало
                if (!onFire && (slideObj.state == Glock17_slide.State.attached || slideObj.state == Glock17_slide.State.attached_zaderzka)
                    && getLocalRelativePosition(transform.position, firingPinHoldPoint.transform.position).x < 0)
                {
                    // Re-cocking needs onFire to be cleared, so a pin still travelling forward
                    // after a release cannot be caught again.
                    OnTrigger();
                }
            }

            if (!triggerObj.touchedDown)
            {
                // The trigger is given 1 while the pin is cocked and 0 once it is released; this
                // is skipped while the user holds the trigger.
                triggerObj.RotateByFiringPin(state == State.onTrigger ? 1 : 0);
            }
        }
    }
}
