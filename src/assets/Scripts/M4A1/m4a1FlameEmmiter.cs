/*
 * Shows the flash, smoke and light for a shot, and plays a shot sound chosen by whether
 * SilencerObj reports detached. Fire turns the visuals on through FireFlameBegin, which schedules
 * FireFlameEnd after lifetime seconds to hide them again.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class m4a1FlameEmmiter : FlameEmmiter
    {
        public AudioClip SilentFire;
        public AudioClip NoizeFire;
        public m4a1Dulnik SilencerObj;

        void FireFlameBegin()
        {
            // Both smoke renderers show on every shot, but the flash renderer and LightObj only
            // show when SilencerObj is detached.
            SmokeEmmiterObj2.GetComponent<Renderer>().enabled = true;
            SmokeEmmiterObj.GetComponent<Renderer>().enabled = true;

            if (SilencerObj.state == m4a1Dulnik.State.detached)
            {
                gameObject.GetComponent<Renderer>().enabled = true;
                LightObj.SetActive(true);
            }

            // At most one FireFlameEnd is pending, so shots fired during that time do not push the
            // hide time back.
            if (!IsInvoking())
            {
                Invoke("FireFlameEnd", lifetime);
            }
        }
        
        void FireFlameEnd()
        {
            gameObject.GetComponent<Renderer>().enabled = false;
            SmokeEmmiterObj.GetComponent<Renderer>().enabled = false;
            SmokeEmmiterObj2.GetComponent<Renderer>().enabled = false;

            LightObj.SetActive(false);
        }

        public override void Fire()
        {
            FireFlameBegin();
            if (SilencerObj.state == m4a1Dulnik.State.detached)
            {
                GetComponent<AudioSource>().clip = NoizeFire;
            }
            else
            {
                GetComponent<AudioSource>().clip = SilentFire;
            }
            // The chosen clip is written to the AudioSource first, so the source keeps the last
            // choice.
            GetComponent<AudioSource>().PlayOneShot(GetComponent <AudioSource>().clip);
            Vibrate();
        }

    }
}
