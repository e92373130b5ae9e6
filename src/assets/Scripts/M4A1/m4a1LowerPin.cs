/*
 * Models a pin with two positions, in and out. Each touch toggles it, snapping it to inPosition or
 * outPosition with a sound, and m4a1Lower reads the state to allow its own transitions.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class m4a1LowerPin : DetailController
    {
        /// <summary>
        /// state has no initializer, so it starts as ined, the first enum value, until a call sets
        /// it.
        /// </summary>
        public State state;
        public enum State { ined, outed };
        public Transform inPosition, outPosition;
        public AudioClip SoundOnPush, SoundOnRelease;
        /// <summary>
        /// The back pin taken from the controller. Only that pin reports attaching progress step 6
        /// when pushed in.
        /// </summary>
        private m4a1LowerPin RearPin;

        public override void onStart()
        {
            base.onStart();
            RearPin = ((m4a1GameController)game).BackPin;
        }

        /// <summary>
        /// A full detach leaves the pin out, and a full attach pushes it in.
        /// </summary>
        public override void onAllDetach()
        {
            base.onAllDetach();
            Release();
        }
        public override void onAllAttach()
        {
            base.onAllAttach();
            Push();
        }




        public void Push()
        {

            this.gameObject.transform.position = inPosition.position;
            state = State.ined;
        }
        public void Release()
        {
            this.gameObject.transform.position = outPosition.position;
            state = State.outed;
        }



        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);

            if (state == State.outed)
            {
                Push();
                GetComponent<AudioSource>().PlayOneShot(SoundOnPush);
                if(this == RearPin)
                {
                    game.moveAttachingProgress(6);
                }
            }
            else
            {
                Release();
                GetComponent<AudioSource>().PlayOneShot(SoundOnRelease);
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
        }





    }

}
