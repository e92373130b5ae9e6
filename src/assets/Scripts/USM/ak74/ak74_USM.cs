/*
 * Serves as the hub for the ak74 trigger group. It publishes itself through the static instance
 * and forwards onStart, onAllDetach, onAllAttach and onUpdate to six child part controllers, each
 * time after running its own base version. After the children update, it re-aims the two springs
 * toward their target points.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ak74_USM : DetailController
    {
        public ak74_trigger ak74TriggerObj;
        public ak74_selector ak74SelectorObj;
        public ak74_autoSear ak74AutoSearObj;
        public ak74_backSear ak74BackSearObj;
        public ak74_hammer ak74HammerObj;
        public ak74_slowerBlock ak74SlowerBlockObj;
        public DetailController TriggerSpring, SlowerSpring;
        public GameObject TriggerSpringLookToPoint;
        public GameObject SlowerSpringLookToPoint;

        /// <summary>
        /// Set in onStart, so if more than one ak74_USM starts, the last one to start is the one
        /// stored.
        /// </summary>
        public static ak74_USM instance;

        public override void onStart()
        {
            // instance is assigned before base.onStart and before the children start, so it is
            // already set while they start.
            instance = this;

            base.onStart();
            ak74TriggerObj.onStart();
            ak74SelectorObj.onStart();
            ak74AutoSearObj.onStart();
            ak74BackSearObj.onStart();
            ak74HammerObj.onStart();
            ak74SlowerBlockObj.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            ak74TriggerObj.onAllDetach();
            ak74SelectorObj.onAllDetach();
            ak74AutoSearObj.onAllDetach();
            ak74BackSearObj.onAllDetach();
            ak74HammerObj.onAllDetach();
            ak74SlowerBlockObj.onAllDetach();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            ak74TriggerObj.onAllAttach();
            ak74SelectorObj.onAllAttach();
            ak74AutoSearObj.onAllAttach();
            ak74BackSearObj.onAllAttach();
            ak74HammerObj.onAllAttach();
            ak74SlowerBlockObj.onAllAttach();
        }

        public override void onUpdate()
        {
            base.onUpdate();
            ak74TriggerObj.onUpdate();
            ak74SelectorObj.onUpdate();
            ak74AutoSearObj.onUpdate();
            // onUpdate calls ak74HammerObj before ak74BackSearObj, the reverse of their order in
            // the other three methods.
            ak74HammerObj.onUpdate();
            ak74BackSearObj.onUpdate();
            ak74SlowerBlockObj.onUpdate();

            // The springs are aimed after every child has updated, so they follow this frame's
            // part positions.
            MoveSprings();
        }

        private void MoveSprings() {
            // LookToPointRotate gets the target point's position and this part's forward for each
            // spring.
            TriggerSpring.LookToPointRotate(TriggerSpringLookToPoint.transform.position, this.transform.forward);
            SlowerSpring.LookToPointRotate(SlowerSpringLookToPoint.transform.position, this.transform.forward);
        }

    }
}
