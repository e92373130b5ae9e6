/*
 * Models a forward assist detail that the user slides from its rest point, moveBoundsObj, to a
 * pushed point, the first child of moveBoundsObj, and that springs back when let go. onUpdate
 * moves it and then runs CheckState, which tracks released, middle and pushed by matching
 * positions and plays the matching sound. Reaching the pushed point calls PushZatvor, which can
 * drag ZatvornayaRamaObj along and clear its jam.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1ForwardAssist : DetailController
	{
        public enum State { pushed, middle, released };
        public State state = State.released;
        public AudioClip
        soundPush,
        soundRelease;
        public Vector3 pushVector;

        private m4a1ZatvornayaRama ZatvornayaRamaObj;
        private m4a1Lower LowerObj;
        private m4a1SpringDampfer SpringObj;

        public override void onStart()
        {
            base.onStart();
            ZatvornayaRamaObj = ((m4a1GameController)game).ZatvornayaRamaObj;
            LowerObj = ((m4a1GameController)game).LowerObj;
            SpringObj = ((m4a1GameController)game).SpringDampferObj;
        }
        /// <summary>
        /// The checks are separate ifs, so one call can move the state from released to middle and
        /// then on to pushed. Unity's Vector3 == compares within a small tolerance, so a point only
        /// needs to be nearly reached.
        /// </summary>
        private void CheckState()
        {
            if (state == State.released)
            {
                if (this.transform.position != moveBoundsObj.transform.position)
                {
                    state = State.middle;
                }
            }

            if (state == State.middle && this.transform.position == moveBoundsObj.transform.position)
            {
                state = State.released;
                GetComponent<AudioSource>().PlayOneShot(soundRelease);
            }
            if (state == State.middle && this.transform.position == moveBoundsObj.transform.GetChild(0).transform.position)
            {
                state = State.pushed;
                GetComponent<AudioSource>().PlayOneShot(soundPush);
                PushZatvor();
            }

            if (state == State.pushed)
            {
                if (this.transform.position != moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    state = State.middle;
                }
            }


        }
        private void PushZatvor()
        {

            // Runs only when ZatvornayaRamaObj is jammed, or when LowerObj or SpringObj is not
            // attached, and then only while the rama is in the attached or attachedZaderjka state.
            if(ZatvornayaRamaObj.isJam || (LowerObj.state != m4a1Lower.State.attached || SpringObj.state != m4a1SpringDampfer.State.attached))
            {
                if(ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attached || ZatvornayaRamaObj.state == m4a1ZatvornayaRama.State.attachedZaderjka)
                {
                    ZatvornayaRamaObj.copyMove(this);
                    // The jam is cleared only if copyMove has left the rama at
                    // attachedPoint2Attached.
                    if (ZatvornayaRamaObj.transform.position == ZatvornayaRamaObj.attachedPoint2Attached.transform.position)
                    {
                        ZatvornayaRamaObj.RefreshJam(false);
                    }
                }
            }


        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                deltaMove(fromAngle);
            }
            else
            {
                // With no touch, springMove is called each frame with the parent's right axis
                // times deltaTime times 10, until the detail is back at moveBoundsObj.
                if (this.transform.position != moveBoundsObj.transform.position)
                    springMove(transform.parent.transform.right * Time.deltaTime * 10, fromAngle);
            }
            CheckState();
        }
	}
}
