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
            foreach (Glock17_bulletInMagazine bullet in bullets)
            {
                bullet.Reload();
            }
            for (int i = ammo_size; i < bullets.Length; i++)
            {
                foreach (Glock17_bulletInMagazine bullet in bullets)
                {
                    bullet.moveUp();
                }
            }
            movePercent = 1;
        }

        public void moveUp()
        {
            foreach (Glock17_bulletInMagazine bullet in bullets)
            {
                bullet.moveUp();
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

            setInCurrentBoundsPercentPosition((ammo_size + 1 - movePercent) / bullets.Length);
        }
    }
}
