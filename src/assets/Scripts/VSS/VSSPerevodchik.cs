/*
 * Fire selector with two positions: multi at fromAngle and single at toAngle, both captured in
 * onStart. Each touch release toggles the position, snaps the angle and plays a click. VSSKryuchok
 * reads the state to choose between repeat and single fire. Full disassembly and full assembly
 * both reset it to multi.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
    public class VSSPerevodchik: DetailController
    {
        public enum State
        {
            single = 0,
            multi = 1
        }
        public State state;
        private Vector3 singleAngle;
        private Vector3 multiAngle;
        public AudioClip SoundOnPosition;
        public override void onStart()
        {
            base.onStart();
            // Copies are taken at start, so Single and Multi snap to the inspector angles as they
            // were at that moment.
            multiAngle = fromAngle;
            singleAngle = toAngle;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            Multi();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            Multi();
        }

        public void Single()
        {
            gameObject.transform.localEulerAngles = singleAngle;
            state = State.single;
        }
        public void Multi()
        {
            gameObject.transform.localEulerAngles = multiAngle;
            state = State.multi;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            // Nothing is checked about where the touch moved; every release toggles the state.
            if (state == State.multi)
            {
                Single();
                GetComponent<AudioSource>().PlayOneShot(SoundOnPosition);
            }
            else
            {
                Multi();
                GetComponent<AudioSource>().PlayOneShot(SoundOnPosition);
            }
        }

    }
}
