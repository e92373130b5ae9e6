/*
 * Animates the fired bullet. It is hidden until Fire places it at the start of its bounds; each
 * frame it springs toward the bounds' first child at a speed scaled by TimeScale, triggers the
 * muzzle flame once when it passes flamePosition, and hides again on arrival.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_bulletFired : DetailController
    {
        public bool onFire;
        public bool onFlame;
        public GameObject flamePosition;
        public FlameEmmiter FlameEmmiterObj;


        override public void onStart()
        {
            base.onStart();
            // Starts hidden and idle until the emitter calls Fire.
            onFire = onFlame = false;
            gameObject.SetActive(false);
        }

        public void Fire()
        {
            gameObject.SetActive(true);
            onFire = true;
            onFlame = false;
            transform.position = moveBoundsObj.transform.position;
            transform.localEulerAngles = fromAngle;
        }

        override public void onUpdate()
        {
            base.onUpdate();

            // внешняя сила
            if (onFire)
            {

                if (transform.position != moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    // Speed is frame time × TimeScale × 200 along the parent's forward axis.
                    springMove(transform.parent.forward * Time.deltaTime * ((Glock17GameController)game).TimeScale * 200, toAngle);
                    if (!onFlame)
                    {
                        // onFlame makes the flame fire only once per shot, on the first frame the
                        // flame point's local z offset is positive.
                        if (getLocalRelativePosition(transform.position, flamePosition.transform.position).z > 0)
                        {
                            onFlame = true;
                            FlameEmmiterObj.Fire();
                        }
                    }
                }
                else
                {
                    onFire = false;
                    gameObject.SetActive(false);
                }
            }

        }


    }
}
