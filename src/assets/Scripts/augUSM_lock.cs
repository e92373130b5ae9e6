/*
 * A two-state lock that toggles between attached and detached on each touch-down and eases toward
 * one of two positions every frame. The attached position is the move-bounds object itself and the
 * detached position is its first child. onAllAttach and onAllDetach snap straight to these
 * positions, while a touch only flips the state and leaves the travel to onUpdate. Attaching
 * reports assembly progress 1 only when the USM and butt parts are also attached.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augUSM_lock : DetailController
    {
        public enum State
        {
            attached,
            detached
        }

        /// <summary>
        /// Set by touches and by the all-attach and all-detach resets; onUpdate reads it each frame
        /// to pick the target.
        /// </summary>
        public State state;

        public AudioClip soundToggle;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.state = State.detached;
            this.transform.position = this.moveBoundsObj.transform.GetChild(0).transform.position;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.state = State.attached;
            this.transform.position = this.moveBoundsObj.transform.position;
        }

        public void Attach()
        {
            this.state = State.attached;
            // If either the USM or the butt is still detached, the lock still becomes attached but
            // progress is not advanced.
            if (augGameCtrl.instance.usmObj.state == augUSM.State.attached && augGameCtrl.instance.buttObj.state == augButt.State.attached)
            {
                game.moveAttachingProgress(1);
            }
        }

        public void Detach()
        {
            this.state = State.detached;
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);

            if (this.state == State.attached)
            {
                this.Detach();
            }
            else if (this.state == State.detached)
            {
                this.Attach();
            }

            // The touch is ended in the same call, so each touch-down flips the state once.
            this.onTouchUp();

            this.GetComponent<AudioSource>().PlayOneShot(this.soundToggle);
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // Positions are compared exactly, so movement continues until springMove lands on the
            // target. The lock moves along -forward to attach and along +forward to detach.
            if (this.state == State.attached)
            {
                if (this.transform.position != this.moveBoundsObj.transform.position)
                {
                    this.springMove(-this.transform.forward * Time.deltaTime, this.fromAngle);
                }
            }

            if (this.state == State.detached)
            {
                if (this.transform.position != this.moveBoundsObj.transform.GetChild(0).transform.position)
                {
                    this.springMove(this.transform.forward * Time.deltaTime, this.fromAngle);
                }
            }
        }
    }
}
