/*
 * Drives one visible cartridge on a weapon part through three states. OnMagazin and OnZatvor show
 * it with the bullet mesh and repoint the inherited moveBoundsObj at their own bounds object.
 * onUpdate pins it to ZatvorBulletPos. Fire swaps in the shell mesh and triggers the flame and the
 * shaker. Emmit passes the fired flag to the pool, hides the cartridge and plays the fly-out
 * sound. Unload is the shared reset and runs on every full attach and detach, so a cartridge never
 * outlives a reassembly.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class BulletEmmiter : DetailController
    {
        public BulletPool bulletPoolObj;
        public BulletShell Bullet;
        protected bool isFired;
        public enum State { magazin, zatvor, emmited };
        public State state = State.emmited;
        public GameObject zatvorBounds;
        public GameObject magazinBounds;
        public FireShaker FireShakerObj;
        public Transform ZatvorBulletPos;
        public AudioClip BulletFlyOutSound;
        protected Vector3 vRandomDirection;
        public FlameEmmiter FlameEmmiterObj;

        public override void onStart()
        {
            base.onStart();
            // The base onStart adds the AudioSource, so it must run before this line or
            // GetComponent finds nothing to assign the clip to.
            gameObject.GetComponent<AudioSource>().clip = BulletFlyOutSound;
        }

        public override void onAllDetach()
        {
            Unload();
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            Unload();
            base.onAllAttach();
        }

        public bool isBulletFired()
        {
            return isFired;
        }

        public virtual void Fire()
        {
            gameObject.GetComponent<MeshFilter>().mesh = Bullet.shellMesh;
            isFired = true;
            FlameEmmiterObj.Fire();
            FireShakerObj.Shake();
        }

        public virtual void Unload()
        {
            state = State.emmited;
            gameObject.GetComponent<Renderer>().enabled = false;
            isFired = false;
        }

        public virtual void Emmit()
        {
            // isFired has to be read before Unload clears it; swapping these two lines would
            // always hand false to the pool.
            bulletPoolObj.EmmitNext(isFired);
            Unload();
            GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
        }

        public virtual void OnMagazin()
        {
            state = State.magazin;
            gameObject.GetComponent<Renderer>().enabled = true;

            moveBoundsObj = magazinBounds;
            gameObject.transform.position = magazinBounds.transform.position;

            gameObject.GetComponent<MeshFilter>().mesh = Bullet.bulletMesh;
        }

        public virtual void OnZatvor()
        {
            state = State.zatvor;
            gameObject.GetComponent<Renderer>().enabled = true;

            moveBoundsObj = zatvorBounds;

            gameObject.GetComponent<MeshFilter>().mesh = Bullet.bulletMesh;
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if(state == State.magazin)
            {
                // In the magazin state the round snaps to the chamber point once it reaches or
                // passes ZatvorBulletPos along the parent's right axis, meaning its local x is 0
                // or more.
                if(getLocalRelativePosition(gameObject.transform.position, ZatvorBulletPos.position).x >= 0)
                {
                    gameObject.transform.position = ZatvorBulletPos.position;
                }
            }

            if (state == State.zatvor)
            {
                gameObject.transform.position = ZatvorBulletPos.position;
            }

            keepInBounds();
        }
    }

}
