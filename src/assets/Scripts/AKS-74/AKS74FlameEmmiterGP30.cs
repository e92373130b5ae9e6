/*
 * Shows a flame renderer, smoke renderer and light on each Fire, plays SoundFire once and
 * vibrates. onStart hides these effects, and FireFlameEnd, scheduled by Invoke, hides them again
 * after lifetime seconds.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class AKS74FlameEmmiterGP30 : FlameEmmiter {

		public AudioClip SoundFire;

		protected override void onStart () {
			base.gameObject.GetComponent<Renderer>().enabled = false;
			SmokeEmmiterObj.GetComponent<Renderer>().enabled = false;
			LightObj.SetActive (false);
		}

		private void FireFlameBegin () {
			base.gameObject.GetComponent<Renderer>().enabled = true;
			SmokeEmmiterObj.GetComponent<Renderer>().enabled = true;
			LightObj.SetActive (true);
			// Because IsInvoking is checked without a method name, repeated shots inside lifetime
			// keep the first scheduled end instead of extending it.
			if (!IsInvoking ()) {
				Invoke ("FireFlameEnd", lifetime);
			}
		}
		
		private void FireFlameEnd () {
			base.gameObject.GetComponent<Renderer>().enabled = false;
			SmokeEmmiterObj.GetComponent<Renderer>().enabled = false;
			LightObj.SetActive (false);
		}
		
		public override void Fire () {
			FireFlameBegin ();
			GetComponent<AudioSource> ().PlayOneShot (SoundFire);
			Vibrate ();
		}
	}
}
