/*
 * Turns a trigger by touch and lets it spring back toward toAngle; each time its rounded local Y
 * angle reaches fromAngle.y it plays a click and asks the VOG25 grenade to fire, once per pull.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74GP30Spusk : DetailController {
        public Vector3 fireAngle;
        public bool isTrigged=false;
        public AudioClip soundOpened;

        private AKS74GP30VOG25 VOG25Obj;
        
        public override void onStart() {
            base.onStart();
            VOG25Obj = ((AKS74GameController)game).VOG25Obj;
        }
        public override void onAllDetach() {
            base.onAllDetach();
        }
        public override void onAllAttach() {
            base.onAllAttach();
        }
        public override void onUpdate() {
            base.onUpdate();
            if (touchedDown) {
                RotateToDirection();
            }
            else {
                // At 60 fps the spring turn is 12 degrees per frame.
                SpringRotate(720 * Time.deltaTime, toAngle);
            }
            // localEulerAngles gives 0 to 360, so fromAngle.y must be a whole number in that range
            // to match; isTrigged stops repeated firing while the trigger stays pulled.
            if ((Mathf.RoundToInt(gameObject.transform.localEulerAngles.y) == fromAngle.y) && !isTrigged) {
                GetComponent<AudioSource>().PlayOneShot(soundOpened);
                isTrigged = true;
                VOG25Obj.TryFire();
            }
            if ((Mathf.RoundToInt(gameObject.transform.localEulerAngles.y) == toAngle.y)) {
                // Rearms only once the trigger is back at toAngle.y.
                isTrigged = false;
            }
        }
    }
}
