/*
 * Shows a muzzle flash for each shot, with its position, light and sound chosen by the state of
 * the APB_glushak detail. Fire shows the flame and both smoke renderers, plays SilentFire when the
 * glushak is attached or preattached and NoizeFire otherwise, and calls Vibrate. FireFlameBegin
 * schedules FireFlameEnd after lifetime seconds to hide the flame again.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class APBFlameEmmiter : FlameEmmiter
	{
		public APB_glushak objGlushak;

		public AudioClip SilentFire;
		public AudioClip NoizeFire;

		public GameObject withoutGlushakPoint;
		public GameObject withGlushakPoint;
		
		private void FireFlameBegin()
		{
			SmokeEmmiterObj2.GetComponent<Renderer>().enabled = true;
			gameObject.GetComponent<Renderer>().enabled = true;
			SmokeEmmiterObj.GetComponent<Renderer>().enabled = true;
			// The light stays off only in the attached and preattached states.
			if (objGlushak.state == APB_glushak.State.detached || objGlushak.state == APB_glushak.State.priklad_attach || objGlushak.state == APB_glushak.State.priklad_rotate)
			{
				LightObj.SetActive(true);
			}
			if (objGlushak.state == APB_glushak.State.attached || objGlushak.state == APB_glushak.State.preattached)
				gameObject.transform.position = withGlushakPoint.transform.position;
			else gameObject.transform.position = withoutGlushakPoint.transform.position;
			// Only one FireFlameEnd is ever pending, so during rapid shots the flash ends lifetime
			// seconds after the first of them.
			if (!IsInvoking()) Invoke("FireFlameEnd", lifetime);
		}
		
		private void FireFlameEnd()
		{
			gameObject.GetComponent<Renderer>().enabled = false;
			SmokeEmmiterObj.GetComponent<Renderer>().enabled = false;
			SmokeEmmiterObj2.GetComponent<Renderer>().enabled = false;
			LightObj.SetActive(false);
		}
		
		public override void Fire()
		{
			FireFlameBegin();
			if (objGlushak.state != APB_glushak.State.attached && objGlushak.state != APB_glushak.State.preattached)
				GetComponent<AudioSource>().clip = NoizeFire;
			else GetComponent<AudioSource>().clip = SilentFire;
			GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
			Vibrate();

			// A shot fired while the glushak is only preattached knocks it loose through
			// DetachByZatvor.
			if (objGlushak.state == APB_glushak.State.preattached)
				objGlushak.DetachByZatvor();
		}
	}
}
