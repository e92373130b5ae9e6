/*
 * Follower of a Glock 17 magazine, driven by Glock17_magazine. Reload hides the bullets beyond the
 * ammo count, and moveUp starts a step in which each remaining bullet moves up.
 * onUpdate(ammo_size) runs that step over about a tenth of a second at TimeScale 1. It places the
 * follower at (ammo_size + 1 − movePercent) / bullets.Length of its bounds.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_follower : DetailController
    {
        // патроны сверху вниз, верхний в позиции buletPosFinish
        public Glock17_bulletInMagazine[] bullets;

        public bool hideUpperBullet;

        private float movePercent = 1;

        override public void onStart()
        {
            base.onStart();
        }

        public void Reload(int ammo_size)
        {
            for (int i = 0; i < bullets.Length; i++)
            {
                bullets[i].Reload();
                // Bullets from index ammo_size onward are marked out of the magazine and hidden;
                // with ammo_size 17 and 17 bullets, none are.
                if (i >= ammo_size)
                {
                    bullets[i].isOutTheMagazine = true;
                    bullets[i].gameObject.SetActive(false);
                }
            }
            movePercent = 1;
        }

        public void moveUp()
        {
            foreach (Glock17_bulletInMagazine bullet in bullets)
            {
                if (!bullet.isOutTheMagazine)
                {
                    bullet.moveUp();
                }
            }
            movePercent = 0;
        }

        public void onUpdate(int ammo_size)
        {
            base.onUpdate();

            if (movePercent < 1)
            {
                movePercent = Mathf.Min(movePercent + Time.deltaTime * 10 * game.TimeScale, 1);
            }

            foreach (Glock17_bulletInMagazine bullet in bullets)
            {
                bullet.moveByFollower(movePercent, hideUpperBullet);
            }

            // With 17 bullets, taking a round from 6 leaves ammo_size 5, and the follower eases
            // from 6/17 to 5/17 as movePercent goes from 0 to 1.
            setInCurrentBoundsPercentPosition((ammo_size + 1 - movePercent) / bullets.Length);
        }
    }
}
