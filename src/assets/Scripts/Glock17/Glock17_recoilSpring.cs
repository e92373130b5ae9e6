/*
 * Recoil spring of the Glock 17 model. When detached, it moves freely under Glock17_rama. When
 * attached_fixed or attached_deform, it rides with the slide inside attachedBounds. With the slide
 * detached, a detached spring whose ConnectPoint is reported over ConnectZone snaps to the first
 * child of attachedBounds and advances assembly progress. From that point, a drag toward local −x
 * detaches it and advances disassembly progress. When released in attached_fixed, it springs back
 * toward attachedBounds.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_recoilSpring : DetailController
    {
        public enum State
        {
            detached,
            attached_fixed,
            attached_deform
        }

        public State state = State.attached_deform;

        public GameObject attachedBounds;
        public GameObject detachedBounds;

        public GameObject ConnectPoint;
        public Collider ConnectZone;

        private Glock17_slide slideObj;

        public AudioClip soundConnect;
        public AudioClip soundDisconnect;

        public override void onStart()
        {
            base.onStart();

            slideObj = ((Glock17GameController)game).slideObj;
        }

        public override void onAllDetach()
        {
            Detach();
            // Physics takes over once the weapon is fully stripped; onAllAttach makes the spring
            // kinematic again.
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            AttachDeform();
            transform.position = attachedBounds.transform.position;
            transform.localEulerAngles = toAngle;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public void Detach()
        {
            state = State.detached;
            // Swapping moveBoundsObj changes the limits used by the inherited movement, and
            // reparenting decides which object the spring travels with.
            moveBoundsObj = detachedBounds;
            transform.parent = ((Glock17GameController)game).Glock17_rama.transform;
        }

        public void AttachFixed()
        {
            state = State.attached_fixed;
            moveBoundsObj = attachedBounds;
            transform.parent = slideObj.transform;
        }

        public void AttachDeform()
        {
            state = State.attached_deform;
            moveBoundsObj = attachedBounds;
            transform.parent = slideObj.transform;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            // Stays kinematic whenever attached, so physics moves only a detached spring.
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        private void CheckState()
        {
            if (state == State.detached)
            {
                if (slideObj.state == Glock17_slide.State.detached && isPointCollidesFromCamera(ConnectZone, ConnectPoint.transform.position))
                {
                    AttachFixed();
                    // The first child of attachedBounds is both where the spring connects and the
                    // only place from which it can be pulled off again.
                    transform.position = attachedBounds.transform.GetChild(0).transform.position;
                    transform.localEulerAngles = toAngle;
                    // Runs the touch-up handling at once, which makes the spring kinematic because
                    // its state is no longer detached.
                    onTouchUp();
                    GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    ((Glock17GameController)game).moveAttachingProgress(2);
                }
            }

            if (state == State.attached_fixed)
            {
                if (transform.position == attachedBounds.transform.GetChild(0).transform.position)
                {
                    // Detaching needs the spring exactly at that child and a drag heading toward
                    // local −x.
                    if (touchedDown && getLocalMoveDirection().x < 0)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                        ((Glock17GameController)game).moveDetachingProgress(4);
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
                else
                {
                    deltaMove(toAngle);
                }
            }
            else
            {
                // Only attached_fixed springs back; an attached_deform spring stays where it is
                // left.
                if (state == State.attached_fixed && transform.position != attachedBounds.transform.position)
                {
                    springMove(attachedBounds.transform.position - transform.position, toAngle);
                }
            }

            // CheckState runs after the move so it sees this frame's position.
            CheckState();
        }
    }
}
