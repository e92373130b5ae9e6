/*
 * Drives the muzzle effects and sound of a shot: smoke always shows, but flame, light and
 * NoizeFire apply only while GlushakObj is detached or inactive, otherwise SilentFire plays;
 * FireFlameEnd hides everything after lifetime seconds.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts {
public class SR3MFlameEmmiter : FlameEmmiter {
	public VSSGlushak GlushakObj;
	public AudioClip SilentFire;
	public AudioClip NoizeFire;

	void FireFlameBegin() {
		SmokeEmmiterObj2.GetComponent<Renderer> ().enabled = true;
		SmokeEmmiterObj.GetComponent<Renderer> ().enabled = true;
		if (GlushakObj.state == VSSGlushak.State.detached || !GlushakObj.gameObject.activeSelf) {
			gameObject.GetComponent<Renderer> ().enabled = true;
			LightObj.SetActive (true);
		}
		// IsInvoking with no name is true for any pending Invoke, so rapid shots don't push the
		// end back; a burst goes dark lifetime seconds after its first shot.
		if (!IsInvoking ()) {
			Invoke ("FireFlameEnd", lifetime); 
		}
	}
	void FireFlameEnd() {
		gameObject.GetComponent<Renderer> ().enabled = false;
		SmokeEmmiterObj.GetComponent<Renderer> ().enabled = false;
		SmokeEmmiterObj2.GetComponent<Renderer> ().enabled = false;
		LightObj.SetActive (false);
	}

	public override void Fire() {
		FireFlameBegin ();
		if (GlushakObj.state == VSSGlushak.State.detached || !GlushakObj.gameObject.activeSelf) {
			GetComponent<AudioSource> ().clip = NoizeFire;
		} else {
			GetComponent<AudioSource> ().clip = SilentFire;
		}
		GetComponent<AudioSource> ().PlayOneShot (GetComponent<AudioSource> ().clip);
		Vibrate ();
	}


}
}
