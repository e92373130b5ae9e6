/*
 * Shows the muzzle effect for one shot. The flame and two smoke renderers are switched on, and the
 * light only when no silencer is attached, then all are hidden after lifetime. It plays a loud or
 * silent clip by silencer state and vibrates.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19FlameEmmiter : FlameEmmiter
    {
        public AudioClip SilentFire;
        public AudioClip NoizeFire;

		void FireFlameBegin()
		{
			SmokeEmmiterObj2.GetComponent<Renderer> ().enabled = true;
			gameObject.GetComponent<Renderer> ().enabled = true;
			SmokeEmmiterObj.GetComponent<Renderer> ().enabled = true;
            if (Assets.Scripts.pp19GameCtrl.instance.pp19SilencerObj.state == pp19Muzzle.State.detached)
            {
				LightObj.SetActive (true);
			}
			// Skips scheduling while an end call is pending. In a burst, the effect ends one
			// lifetime after the first shot.
			if (!IsInvoking ())
				Invoke ("FireFlameEnd", lifetime);
		}

		void FireFlameEnd()
		{
			gameObject.GetComponent<Renderer> ().enabled = false;
			SmokeEmmiterObj.GetComponent<Renderer> ().enabled = false;
			SmokeEmmiterObj2.GetComponent<Renderer> ().enabled = false;
			LightObj.SetActive (false);
		}

		public override void Fire ()
		{
			FireFlameBegin ();
            if (Assets.Scripts.pp19GameCtrl.instance.pp19SilencerObj.state == pp19Muzzle.State.detached)
            {
                GetComponent<AudioSource>().clip = NoizeFire;
            } else {
                GetComponent<AudioSource>().clip = SilentFire;
			}
			GetComponent<AudioSource> ().PlayOneShot(GetComponent<AudioSource> ().clip);
			Vibrate ();
		}
	}
}
