/*
 * A touch-driven part with attached and detached states. canConnect gates both transitions:
 * pulling off requires it to be false and reattaching requires it to be true. Both transitions
 * need augGameCtrl's usm lock to be detached, and reattaching also needs the usm attached. While
 * touched, the detached part moves freely and the attached one slides; when released, the attached
 * part springs back.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class augButt : DetailController
    {
        public enum State
        {
            attached,
            detached
        }

        public State state;
        public GameObject DetachBounds;
        public GameObject AttachBounds;

        /// <summary>
        /// Attach leaves this true, and the next release clears it, so after attaching the part
        /// must be let go once before it can be pulled off. Detach clears it, and it rearms on
        /// release or after a drag more than 0.4 away.
        /// </summary>
        public bool canConnect = false;

        public AudioClip soundConnect, soundDisconnect;

        public override void onStart()
        {
            base.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            Detach();
            canConnect = false;
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            Attach();
            transform.position = AttachBounds.transform.position;
            transform.localEulerAngles = this.toAngle;
            canConnect = false;
        }

        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = AttachBounds;
            // onTouchUp clears canConnect here because the state is attached; the next line sets
            // it again.
            this.onTouchUp();
            canConnect = true;
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = DetachBounds;
            canConnect = false;
        }

        /// <summary>
        /// Detaches at the far marker of AttachBounds and turns off kinematic mode, so physics
        /// takes the part from there.
        /// </summary>
        public void DetachByFire()
        {
            this.Detach();
            transform.position = AttachBounds.transform.GetChild(0).transform.position;
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            canConnect = (state == State.detached);
        }

        void CheckState()
        {
            if (state == State.detached && canConnect)
            {
                // Reattaching needs a -x drag onto the first child's collider as seen from the
                // camera.
                if (isPointCollidesFromCamera(AttachBounds.transform.GetChild(0).GetComponent<Collider>(), gameObject.transform.position))
                {
                    if (getLocalMoveDirection().x < 0 && augGameCtrl.instance.usmLockObj.state == augUSM_lock.State.detached && augGameCtrl.instance.usmObj.state == augUSM.State.attached)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(this.soundConnect);
                    }
                }
            }
            if (state == State.attached && !canConnect)
            {
                // Pulling off happens only at the first child's marker while moving +x.
                if (transform.position == AttachBounds.transform.GetChild(0).transform.position)
                {
                    if (getLocalMoveDirection().x > 0 && augGameCtrl.instance.usmLockObj.state == augUSM_lock.State.detached)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
                    }
                }
            }
            if (state == State.detached)
            {
                if (touchedDown)
                {
                    if (!canConnect)
                    {
                        // Measured as the length of the offset in local space.
                        if (this.getLocalRelativePosition(transform.position, this.AttachBounds.transform.GetChild(0).transform.position).magnitude > 0.4f)
                        {
                            canConnect = true;
                        }
                    }
                }
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(fromAngle);
                }
                if (state == State.attached)
                {
                    deltaMove(toAngle);
                }
            }
            else
            {
                if (state == State.attached)
                {
                    // A released attached part springs along -forward at a speed of one unit per
                    // second.
                    springMove(-this.transform.forward * Time.deltaTime, this.toAngle);
                   
                }
            }
            CheckState();
        }


    }
}
