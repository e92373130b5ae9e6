/*
 * Each update, switches the uncoupler's state from its position and the trigger's stage. It then
 * spring-moves the uncoupler toward the matching end of its move bounds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class Glock17_uncoupler : DetailController
    {
        public State state=State.uncoupled;

        private Glock17_trigger triggerObj;

        public BoxCollider sliderUncouplerZone;


        public enum State { uncoupled, coupled }

        public override void onStart()
        {

            base.onStart();

            triggerObj = ((Glock17GameController)game).triggerObj;
        }


        public override void onAllDetach()
        {

            base.onAllDetach();
            UnCouple();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            UnCouple();
        }

        public void Couple()
        {
            state = State.coupled;
        }

        public void UnCouple()
        {
            state = State.uncoupled;
        }

        // Update is called once per frame
        public override void onUpdate()
        {
            base.onUpdate();

            // Inside the slider zone it always uncouples; elsewhere it couples only while the
            // trigger is blocked, and otherwise keeps its state.
            if (sliderUncouplerZone.bounds.Contains(transform.position))
            {
                UnCouple();
            }
            else if(triggerObj.state == Glock17_trigger.State.blocked){
                Couple();
            }

            // Unity's Vector3 inequality is approximate, so movement stops once the uncoupler is
            // close to the target end.
            if ((state == State.uncoupled)&&(transform.position != moveBoundsObj.transform.GetChild(0).transform.position))
            {
                springMove(transform.forward * Time.deltaTime * 0.05f, fromAngle);

            } 
            if ((state == State.coupled) && (transform.position != moveBoundsObj.transform.position))
            {
                springMove(-transform.forward * Time.deltaTime * 0.05f, fromAngle);

            }
        }
    }
}
