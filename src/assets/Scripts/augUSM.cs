/*
 * Two-state fire-control unit for the aug. When detached it moves freely inside DetachBounds at
 * fromAngle; when attached it slides along AttachBounds at toAngle, and either change is allowed
 * only while the butt is detached. It attaches when moving in -x and reaching AttachBounds' first
 * child as seen from the camera. It detaches only from exactly that child while moving in +x. When
 * released and attached, it springs back toward the AttachBounds origin, which is the seated
 * point.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augUSM : DetailController
    {
        public enum State
        {
            attached,
            detached
        }

        public State state;

        public GameObject DetachBounds;

        public GameObject AttachBounds;

        public AudioClip soundConnect;

        public AudioClip soundDisconnect;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            this.Detach();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            this.Attach();
            this.transform.position = this.AttachBounds.transform.position;
            // Full assembly puts the unit at the seated origin with toAngle, the angle used for an
            // attached unit throughout.
            this.transform.localEulerAngles = this.toAngle;
        }

        public void Attach()
        {
            this.state = State.attached;
            this.moveBoundsObj = this.AttachBounds;
            this.onTouchUp();
        }

        public void Detach()
        {
            this.state = State.detached;
            this.moveBoundsObj = this.DetachBounds;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            // Any attached state keeps the body kinematic after release.
            if (this.state != State.detached)
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        private void CheckState()
        {
            if (this.state == State.detached)
            {
                if (this.getLocalMoveDirection().x < 0 && augGameCtrl.instance.buttObj.state == augButt.State.detached)
                {
                    if (this.isPointCollidesFromCamera(this.AttachBounds.transform.GetChild(0).GetComponent<Collider>(), this.gameObject.transform.position))
                    {
                        this.Attach();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundConnect);
                    }
                }
            }
            else if (this.state == State.attached)
            {
                // The first child is the outer end of the attached travel, and the unit can only
                // leave from there.
                if (this.transform.position == this.AttachBounds.transform.GetChild(0).transform.position)
                {
                    if (this.getLocalMoveDirection().x > 0 && augGameCtrl.instance.buttObj.state == augButt.State.detached)
                    {
                        this.Detach();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
                        game.moveDetachingProgress(6);
                    }
                }
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (this.touchedDown)
            {
                if (this.state == State.detached)
                {
                    this.freeMove(this.fromAngle);
                }
                else
                {
                    this.deltaMove(this.toAngle);
                }
            }
            else if (this.state == State.attached)
            {
                if (this.transform.position != this.AttachBounds.transform.position)
                {
                    // Steps by Time.deltaTime along -right, not scaled by game.TimeScale, back
                    // toward the seated origin.
                    this.springMove(-this.transform.right * Time.deltaTime, this.toAngle);
                }
            }

            this.CheckState();
        }
    }
}
