/*
 * Moves a part so that it follows a pusher point while that point lies on the negative local-x
 * side of the bounds origin and inside the part's own box collider. Otherwise the part springs
 * back toward the bounds origin each frame. Both detach and attach reset it to that origin.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augFirePin : DetailController
    {
        public GameObject FiringPinPusherPoint;

        private BoxCollider actCollider;

        public override void onStart()
        {
            base.onStart();
            // Cached once, because onUpdate reads its world bounds every frame, so onStart must
            // run before onUpdate.
            this.actCollider = GetComponent<BoxCollider>();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.transform.position = this.moveBoundsObj.transform.position;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.transform.position = this.moveBoundsObj.transform.position;
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // Negative x from getLocalRelativePosition is the side where the pusher may take over;
            // the collider test then requires the point to be inside this part.
            if (this.getLocalRelativePosition(this.FiringPinPusherPoint.transform.position, this.moveBoundsObj.transform.position).x < 0)
            {
                if (this.actCollider.bounds.Contains(this.FiringPinPusherPoint.transform.position))
                {
                    this.transform.position = this.FiringPinPusherPoint.transform.position;
                    this.keepInBounds();
                    return;
                }
            }

            // The return above skips this step, so the spring acts only when the pusher is not
            // driving the part.
            if (this.transform.position != this.moveBoundsObj.transform.position)
            {
                this.springMove(this.transform.right * Time.deltaTime * game.TimeScale, this.toAngle);
            }
        }
    }
}
