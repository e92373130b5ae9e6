/*
 * Drives a touch-dragged part through three states (detached, preattached and attached) on top of
 * DetailController. Each frame onUpdate moves the part while it is touched, then CheckState
 * changes its state by comparing its position with attachedBounds and that object's first child.
 * Releasing a preattached part settles it at whichever end is nearer. The part can only be put
 * back while the ZatvornayaRama taken from the game controller is detached. Removing the part
 * resets that object's jam counter and reports detaching progress.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class m4a1Zatvor : DetailController
    {
        /// <summary>
        /// Taken from the m4a1GameController in onStart, so onStart has to run before Detach or
        /// CheckState can use it.
        /// </summary>
        private m4a1ZatvornayaRama objZatvornayaRama;
        public GameObject detachedBounds;
        public GameObject attachedBounds;
        public GameObject attachedWithPinPoint;

        public Transform DetachedParent;
        public Transform AttachedParent;

        public AudioClip soundAttach;
        public AudioClip soundConnect;
        public AudioClip soundDetach;

        public enum State { detached, preattached, attached };
        public State state = State.attached;

        public override void onStart()

        {
            base.onStart();
            objZatvornayaRama = ((m4a1GameController)game).ZatvornayaRamaObj;
        }

        /// <summary>
        /// Bulk reset to detached. Unlike Detach, it makes the Rigidbody non-kinematic and plays no
        /// sound.
        /// </summary>
        public override void onAllDetach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;

            gameObject.transform.parent = DetachedParent;

            gameObject.GetComponent<MeshCollider>().enabled = true; 
            gameObject.GetComponent<Rigidbody>().isKinematic = false;

            base.onAllDetach();
        }

        /// <summary>
        /// Bulk reset to attached: the part snaps to attachedWithPinPoint with fromAngle, and
        /// collision and physics are turned off silently.
        /// </summary>
        public override void onAllAttach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;

            gameObject.transform.parent = AttachedParent;
            gameObject.transform.localEulerAngles = fromAngle;

            gameObject.GetComponent<MeshCollider>().enabled = false;
            gameObject.transform.position = attachedWithPinPoint.transform.position;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;

            base.onAllAttach();
        }

        /// <summary>
        /// The Rigidbody is left unchanged here; onTouchUp makes it non-kinematic once the part is
        /// released in the detached state.
        /// </summary>
        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;

            gameObject.transform.parent = DetachedParent;

            gameObject.GetComponent<MeshCollider>().enabled = true; 

            GetComponent<AudioSource>().PlayOneShot(soundDetach);

            // Taking this part off draws a new long-range jam threshold for the ZatvornayaRama and
            // clears its jam.
            objZatvornayaRama.RefreshJam(true);

            game.moveDetachingProgress(7);
        }

        public void Preattach()
        {
            state = State.preattached;
            moveBoundsObj = attachedBounds;

            gameObject.transform.parent = AttachedParent;
            gameObject.GetComponent<MeshCollider>().enabled = false;

            GetComponent<AudioSource>().PlayOneShot(soundConnect);
        }

        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            
            gameObject.transform.parent = AttachedParent;
            gameObject.transform.localEulerAngles = fromAngle;

            gameObject.GetComponent<MeshCollider>().enabled = false;

            GetComponent<AudioSource>().PlayOneShot(soundAttach);
        }

        /// <summary>
        /// m4a1ZatvorPin calls this when the pin is seated. AttachWithoutPin is called when the pin
        /// is pulled out, and it uses the first child of attachedBounds and toAngle instead.
        /// </summary>
        public void AttachWithPin()
        {
            Attach();
            gameObject.transform.position = attachedWithPinPoint.transform.position;
            transform.localEulerAngles = fromAngle;
        }

        public void AttachWithoutPin()
        {
            Attach();
            gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
            transform.localEulerAngles = toAngle;
        }

        /// <summary>
        /// Vector3 == in Unity is an approximate comparison, so these transitions fire once the
        /// part is at, or very near, the tested point.
        /// </summary>
        private void CheckState()
        {
            if (state == State.attached)
            if (touchedDown)
            if (gameObject.transform.position != attachedBounds.transform.GetChild(0).transform.position)
            {
                // An attached part that is being touched and has left the first child of
                // attachedBounds drops back to preattached.
                Preattach();
            }

            if (state == State.preattached)
            {
                if (gameObject.transform.position == attachedBounds.transform.GetChild(0).transform.position)
                {
                    Attach();
                }
                if (gameObject.transform.position == attachedBounds.transform.position)
                {
                    // At the outer point of attachedBounds, a drag with negative local x takes the
                    // part off.
                    if (getLocalMoveDirection().x < 0)
                    {
                        Detach();
                    }
                }
            }

            // attach
            
            if (state == State.detached)
            if (touchedDown)
            if (objZatvornayaRama.state == m4a1ZatvornayaRama.State.detached)
            if (isPointCollidesFromCamera(attachedBounds.GetComponent<Collider>(), gameObject.transform.position))
            {
                // Reattaching needs a drag within attachedBounds, as seen from the camera, that
                // moves in positive x relative to AttachedParent.
                if (getLocalMoveDirection(AttachedParent).x > 0)
                {
                    Preattach();
                }
            }

        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            if (state == State.preattached)
            {
                // d1 is the distance to the seated point and d2 the distance to the outer point.
                // For example, d1 0.02 and d2 0.05 attaches the part with the pin. A tie also
                // attaches.
                var d1 = (gameObject.transform.position - attachedBounds.transform.GetChild(0).transform.position).magnitude;
                var d2 = (gameObject.transform.position - attachedBounds.transform.position).magnitude;
                if (d1 > d2)
                {
                    Detach();
                }
                else
                {
                    AttachWithPin();
                }
            }

            // Every state except detached is held kinematic after release, so physics does not
            // move a part that is on.
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            else
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();

            if (touchedDown)
            {
                // A part that is on moves by deltaMove with fromAngle, and a detached one moves by
                // freeMove with toAngle. CheckState runs every frame whether or not the part is
                // touched.
                if (state != State.detached)
                {
                    deltaMove(fromAngle);
                }
                else
                {
                    freeMove(toAngle);
                }
            }


            CheckState();
        }
    }
}
