/*
 * Fire sets onFire and plays soundFire; onUpdate then moves the part along -parent.forward at 40
 * times TimeScale until it reaches the first child of moveBoundsObj. There it clears onFire and,
 * if BulletEmmiterObj is in zatvor state with no bullet fired, calls objZatvor.Fire and then
 * BulletEmmiterObj.Fire. When not firing, it moves back toward moveBoundsObj's own position at
 * half that speed. Block and UnBlock jump straight to the second child or to the bounds origin.
 */
using UnityEngine;
namespace Assets.Scripts
{
    public class APS_udarnik : DetailController
    {
        bool onFire = false;
        APS_zatvor objZatvor;
        public APS_BulletEmmiter BulletEmmiterObj;
        public AudioClip soundFire;

        public override void onStart()
        {
            base.onStart();
            objZatvor = ((APSGameController)game).objZatvor;
        }

        public void Fire()
        {
            onFire = true;
            GetComponent<AudioSource>().PlayOneShot(soundFire);

        }
        public void Block()
        {
            transform.position = moveBoundsObj.transform.GetChild(1).transform.position;
        }
        public void UnBlock()
        {
            transform.position = moveBoundsObj.transform.position;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (onFire)
            {
                springMove(-transform.parent.forward.normalized * Time.deltaTime * 40 * ((APSGameController)game).TimeScale, toAngle);

                // Reaching the end clears onFire even when no shot is allowed, so each Fire call
                // leads to at most one shot.
                if (transform.position == moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    onFire = false;
                    // The isBulletFired check keeps a bullet that has already been fired from
                    // firing again.
                    if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor && !BulletEmmiterObj.isBulletFired())
                    {
                        objZatvor.Fire();
                        BulletEmmiterObj.Fire();
                    }
                }
            }
            else
            {
                // Unity's Vector3 != compares approximately, so the return stops once it is close
                // enough to moveBoundsObj.
                if (transform.position != moveBoundsObj.transform.position)
                {
                    springMove(transform.parent.forward.normalized * Time.deltaTime * 20 * ((APSGameController)game).TimeScale, toAngle);
                }
            }
        }
    }
}
