/*
 * Moves a piston that, once Fire is called, follows the slide pusher point each frame until it
 * reaches the first child of its bounds. It then springs back toward the bounds origin at five
 * times the game time scale.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augPiston : DetailController
    {
        /// <summary>
        /// Set only by Fire. It is cleared on reset or when the end point is reached, and while it
        /// is set the spring-back branch is skipped.
        /// </summary>
        private bool onFire;

        public GameObject slidePusherPoint;

        public override void onStart()
        {
            base.onStart();
            this.onFire = false;
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.onFire = false;
            this.transform.position = this.moveBoundsObj.transform.position;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.onFire = false;
            this.transform.position = this.moveBoundsObj.transform.position;
        }

        public void Fire()
        {
            this.onFire = true;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (this.onFire)
            {
                this.transform.position = this.slidePusherPoint.transform.position;
                this.keepInBounds();

                // Unity's Vector3 == tolerates only tiny differences, so the piston must land on
                // that child's position for firing to end.
                if (this.transform.position == this.moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    this.onFire = false;
                }
            }
            else if (this.transform.position != this.moveBoundsObj.transform.position)
            {
                this.springMove(-this.transform.right * Time.deltaTime * game.TimeScale * 5, this.fromAngle);
            }
        }
    }
}
