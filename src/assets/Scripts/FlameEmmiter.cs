/*
 * Shows a short muzzle flash. Fire turns on this renderer, both smoke renderers and the light,
 * schedules FireFlameEnd after lifetime seconds, plays the AudioSource clip and vibrates when the
 * preference allows. onStart hides all four at startup.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class FlameEmmiter : MonoBehaviour
    {
        public GameObject SmokeEmmiterObj;
        public GameObject SmokeEmmiterObj2;
        public GameObject LightObj;
        public float lifetime = 0.05f;


        void Start()
        {
            onStart();
        }

        protected virtual void onStart()
        {
            gameObject.GetComponent<Renderer>().enabled = false;
            SmokeEmmiterObj.GetComponent<Renderer>().enabled = false;
            SmokeEmmiterObj2.GetComponent<Renderer>().enabled = false;
            LightObj.SetActive(false);
        }

        void FireFlameBegin()
        {
            gameObject.GetComponent<Renderer>().enabled = true;
            SmokeEmmiterObj.GetComponent<Renderer>().enabled = true;
            SmokeEmmiterObj2.GetComponent<Renderer>().enabled = true;
            LightObj.SetActive(true);
            // With an end already scheduled, a new shot schedules no second one, so the flash ends
            // lifetime seconds after the first shot.
            if (!IsInvoking()) Invoke("FireFlameEnd", lifetime);
        }

        void FireFlameEnd()
        {
            gameObject.GetComponent<Renderer>().enabled = false;
            SmokeEmmiterObj.GetComponent<Renderer>().enabled = false;
            SmokeEmmiterObj2.GetComponent<Renderer>().enabled = false;
            LightObj.SetActive(false);
        }

        public virtual void Fire()
        {
            FireFlameBegin();
            // The object needs an AudioSource with a clip assigned before Fire is called.
            GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            Vibrate();
        }

        protected void Vibrate()
        {
            if(PrefsController.vibrateOnFire)
                Handheld.Vibrate();
        }
    }

}
