/*
 * Moves a part along its parent's right axis. Fire starts a forward stroke and plays a sound. When
 * the part reaches the first child of moveBoundsObj, the stroke ends, and the zatvor and emitter
 * are fired if the BulletEmmiter is in the zatvor state and isBulletFired is false. Outside a
 * stroke, the part moves back toward moveBoundsObj at half the forward step, scaled by TimeScale.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_udarnik : DetailController
    {
        bool onFire;

        PM_zatvor objZatvor;
        PM_BulletEmmiter BulletEmmiterObj;

        public AudioClip soundFire;

        public override void onStart()
        {
            base.onStart();
            objZatvor = ((PMGameController)game).objZatvor;
            BulletEmmiterObj = ((PMGameController)game).BulletEmmiterObj;
        }

        public void Fire()
        {
            onFire = true;
            GetComponent<AudioSource>().PlayOneShot(soundFire);
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (onFire)
            {
                springMove(transform.parent.right.normalized * Time.deltaTime * 1 * ((PMGameController)game).TimeScale, toAngle);

                if (transform.position == moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    // onFire is cleared before the emitter check, so each stroke triggers at most
                    // once.
                    onFire = false;

                    if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor && !BulletEmmiterObj.isBulletFired())
                    {
                        objZatvor.Fire();
                        BulletEmmiterObj.Fire();
                    }
                }
            }
            else
            {
                if (transform.position != moveBoundsObj.transform.position)
                    springMove(-transform.parent.right.normalized * Time.deltaTime * 0.5f * ((PMGameController)game).TimeScale, toAngle);
            }
        }
    }
}
