/*
 * Keeps a part at fromAngle. PushOnce jumps it to toAngle and plays a click, and onUpdate springs
 * it back toward fromAngle with a step of 90 times deltaTime whenever its Euler angles differ from
 * fromAngle.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_zashelka : DetailController
    {
        public AudioClip soundClick;
     
        public override void onStart()
        {
            base.onStart();
        }
        public override void onAllDetach()
        {
            base.onAllDetach();
            // Full disassembly and full assembly both reset the rotation to fromAngle, ending any
            // push in progress.
            gameObject.transform.localEulerAngles = fromAngle;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            gameObject.transform.localEulerAngles = fromAngle;
        }

        public void PushOnce()
        {
            gameObject.transform.localEulerAngles = toAngle;
            GetComponent<AudioSource>().PlayOneShot(soundClick);
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (gameObject.transform.localEulerAngles != fromAngle)
                SpringRotate(Time.deltaTime * 90, fromAngle);
        }
    }
}
