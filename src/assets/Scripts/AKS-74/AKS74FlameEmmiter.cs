/*
 * Shows a firing effect and plays a shot sound chosen from the attachment states of DTKObj and
 * SilencerObj. Each Fire shows the smoke renderers, and also the flame renderer and light while
 * the silencer is detached. A FireFlameEnd call scheduled through Invoke hides them all lifetime
 * seconds later.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class AKS74FlameEmmiter : FlameEmmiter {

		public AKS74DTK DTKObj;
		public AKS74DTK SilencerObj;

		public AudioClip DulnikFire;
		public AudioClip NoDulnikFire;
		public AudioClip SilentFire;

		private void FireFlameBegin () {
			SmokeEmmiterObj2.GetComponent<Renderer>().enabled = true;
			SmokeEmmiterObj.GetComponent<Renderer>().enabled = true;
			if (SilencerObj.state == AKS74DTK.State.detached) {
				base.gameObject.GetComponent<Renderer>().enabled = true;
				LightObj.SetActive (true);
			}
			// IsInvoking with no arguments is true while any Invoke is pending, so later shots do
			// not push back the pending end. In rapid fire the effects vanish lifetime seconds
			// after the first shot that scheduled it.
			if (!IsInvoking ()) {
				Invoke ("FireFlameEnd", lifetime);
			}
		}

		private void FireFlameEnd () {
			base.gameObject.GetComponent<Renderer>().enabled = false;
			SmokeEmmiterObj.GetComponent<Renderer>().enabled = false;
			SmokeEmmiterObj2.GetComponent<Renderer>().enabled = false;
			LightObj.SetActive (false);
		}
		
		public override void Fire () {
			FireFlameBegin ();
			// DTK and silencer both detached selects NoDulnikFire, DTK alone attached selects
			// DulnikFire, and silencer alone attached selects SilentFire. The choice is stored in
			// the AudioSource clip and then played once.
			if (DTKObj.state == AKS74DTK.State.detached) {
				if (SilencerObj.state == AKS74DTK.State.detached) {
					GetComponent<AudioSource>().clip = NoDulnikFire;
				}
			}
			if (DTKObj.state == AKS74DTK.State.attached) {
				if (SilencerObj.state == AKS74DTK.State.detached) {
					GetComponent<AudioSource> ().clip = DulnikFire;
				}
			}
			if (DTKObj.state == AKS74DTK.State.detached) {
				if (SilencerObj.state == AKS74DTK.State.attached) {
					GetComponent<AudioSource> ().clip = SilentFire;
				}
			}
			GetComponent<AudioSource> ().PlayOneShot (GetComponent<AudioSource> ().clip);
			Vibrate ();
		}
	}
}
