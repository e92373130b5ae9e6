/*
 * Shows the muzzle flash, smoke and light for one shot and picks the shot sound from which AKS-74U
 * muzzle parts are fitted. Fire turns the effects on, schedules FireFlameEnd to hide them after
 * lifetime, then sets the clip and flash position, plays the clip and vibrates.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74UFlameEmmiter : FlameEmmiter {
        public AKS74UDulnik ArrestorObj;
        public AKS74UDulnik SilencerObj;

        public AudioClip DulnikFire;
        public AudioClip NoDulnikFire;
        public AudioClip SilentFire;

        public Transform FlameWithDulnikPosition;
        public Transform FlameWithoutDulnikPosition;

        /// <summary>
        /// Smoke appears on every shot, but the flash and light appear only without the silencer. A
        /// new end is scheduled only when no Invoke is pending on this component, so rapid shots do
        /// not extend the first shot's timer.
        /// </summary>
        private void FireFlameBegin() {
            SmokeEmmiterObj2.GetComponent<Renderer>().enabled = true;
            SmokeEmmiterObj.GetComponent<Renderer>().enabled = true;
            if (SilencerObj.state == AKS74UDulnik.State.detached)
            {
                gameObject.GetComponent<Renderer>().enabled = true;
                LightObj.SetActive(true);
            }
            if (!IsInvoking())
            {
                Invoke("FireFlameEnd", lifetime);
            }
        }
        private void FireFlameEnd() {
            gameObject.GetComponent<Renderer>().enabled = false;
            SmokeEmmiterObj.GetComponent<Renderer>().enabled = false;
            SmokeEmmiterObj2.GetComponent<Renderer>().enabled = false;
            LightObj.SetActive(false);
        }
        public override void Fire()
        {
            FireFlameBegin();
            // A bare muzzle and an arrestor-only muzzle move the flash to their own positions;
            // silencer-only changes only the sound. With both fitted no branch matches, and the
            // AudioSource keeps its current clip.
            if ((ArrestorObj.state == AKS74UDulnik.State.detached) && (SilencerObj.state == AKS74UDulnik.State.detached))
            {
                GetComponent<AudioSource>().clip = NoDulnikFire;
                gameObject.transform.position = FlameWithoutDulnikPosition.position;
            }
            if ((ArrestorObj.state != AKS74UDulnik.State.detached) && (SilencerObj.state == AKS74UDulnik.State.detached))
            {
                GetComponent<AudioSource>().clip = DulnikFire;
                gameObject.transform.position = FlameWithDulnikPosition.position;
            }
            if ((ArrestorObj.state == AKS74UDulnik.State.detached) && (SilencerObj.state != AKS74UDulnik.State.detached))
            {
                GetComponent<AudioSource>().clip = SilentFire;
            }
            GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            Vibrate();
        }
    
    }
}
