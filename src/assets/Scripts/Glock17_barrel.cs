/*
 * Moves the barrel through a five-state machine driven by drag direction and by reaching bounds
 * points. When attached_move, it rides on the frame following barrelMoveToPoint. When
 * attached_unmove, it is seated in the slide. In preattached and predetached it slides along the
 * slide. When detached, its collider is on and it can fall under physics. CheckState runs after
 * the movement in onUpdate. Seating reports attaching step 1 and freeing reports detaching step 5
 * to the game controller; pulling back with a chambered cartridge makes the bullet emitter eject
 * it.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_barrel : DetailController
    {

        public enum State
        {
            detached, predetached, preattached, attached_unmove, attached_move
        }

        public GameObject barrelLookToPoint, barrelMoveToPoint;
        public GameObject BarrelAttachPoint, AttachedHBounds, AttachedDBounds, preAttachedBounds, preDetachedBounds, detachedBounds;
        /// <summary>
        /// moveBoundsObj is switched with every state, so each state has its own movement limits.
        /// </summary>
        public State state = State.attached_move;

        private Glock17_slide slideObj;
        private Glock17_bulletEmmiter bulletEmmiterObj;

        public AudioClip soundOut, soundIn;

        override public void onStart()
        {
            base.onStart();
            slideObj = ((Glock17GameController)game).slideObj;
            bulletEmmiterObj = ((Glock17GameController)game).bulletEmmiterObj;
        }

        override public void onAllDetach()
        {
            // Detached for an assembly round: non-kinematic so it falls under physics, parented to
            // the frame.
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            transform.parent = ((Glock17GameController)game).Glock17_rama.transform;
            base.onAllDetach();
        }
        override public void onAllAttach()
        {
            // The assembled pose is kinematic at toAngle, on the frame.
            AttachMove();
            transform.localEulerAngles = toAngle;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public void AttachMove()
        {
            state = State.attached_move;
            moveBoundsObj = AttachedHBounds;
  
            transform.parent = ((Glock17GameController)game).Glock17_rama.transform;
            gameObject.GetComponent<MeshCollider>().enabled = false;
        }

        public void AttachUnMove()
        {
            // The insert sound plays only when seating from preattached. Every call reports
            // attaching step 1.
            if (state == State.preattached)
            {
                GetComponent<AudioSource>().PlayOneShot(soundIn);
            }
            state = State.attached_unmove;
            moveBoundsObj = preAttachedBounds;
            transform.position = preAttachedBounds.transform.position;
            transform.parent = slideObj.transform;
            gameObject.GetComponent<MeshCollider>().enabled = false;
            ((Glock17GameController)game).moveAttachingProgress(1);
        }

        public void PreAttach()
        {
            state = State.preattached;
            moveBoundsObj = preAttachedBounds;
            transform.parent = slideObj.transform;
            gameObject.GetComponent<MeshCollider>().enabled = false;

            // Pulling the barrel back while a cartridge is chambered ejects it.
            if (bulletEmmiterObj.state == BulletEmmiter.State.zatvor)
            {
                bulletEmmiterObj.Emmit();
            }
        }

        public void PreDetach()
        {
            state = State.predetached;
            moveBoundsObj = preDetachedBounds;
            transform.parent = slideObj.transform;
            gameObject.GetComponent<MeshCollider>().enabled = false;
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            gameObject.GetComponent<MeshCollider>().enabled = true;

        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            if (state == State.detached)
            {
                // While loose, grabbing it reparents it under the slide.
                transform.parent = slideObj.transform;
            }
        }
        public override void onTouchUp()
        {
            base.onTouchUp();
            // Released while loose, it becomes non-kinematic under the frame; in every other state
            // it stays kinematic.
            if (state == State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
                transform.parent = ((Glock17GameController)game).Glock17_rama.transform;
               
            }
            else
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        void CheckState()
        {
            if (state != State.detached)
            {
                // Outside detached, the barrel always faces barrelLookToPoint, using the parent's
                // up as its roll reference.
                transform.rotation = Quaternion.LookRotation(barrelLookToPoint.transform.position - transform.position, transform.parent.up);

            }

            if (state == State.attached_move)
            {
                transform.position = barrelMoveToPoint.transform.position;
                // Chooses the H bounds or the D bounds by the sign of the local x offset to
                // AttachedDBounds, then clamps to them.
                if (getLocalRelativePosition(transform.position, AttachedDBounds.transform.position).x > 0)
                {
                    moveBoundsObj = AttachedHBounds;
                }
                else
                {
                    moveBoundsObj = AttachedDBounds;
                }
                keepInBounds();
            }
            if (state == State.attached_unmove)
            {
                // Needs a grab, a detached slide and a drag toward negative local z.
                if (touchedDown && (((Glock17GameController)game).slideObj.state == Glock17_slide.State.detached))
                {
                    if (getLocalMoveDirection().z < 0)
                    {
                        PreAttach();
                    }
                }
            }

            if (state == State.preattached)
            {
                // These transitions fire only when the barrel sits on a bounds point; Unity's
                // Vector3 == allows only a very small tolerance.
                if (getLocalMoveDirection().z > 0 && transform.position == preAttachedBounds.transform.position)
                {
                    AttachUnMove();
                    // Ends the grab right after seating, and since the state is no longer detached
                    // the body stays kinematic.
                    this.onTouchUp();
                }
                if (getLocalMoveDirection().z < 0 && transform.position == preDetachedBounds.transform.position)
                {
                    PreDetach();
                }

            }
            if (state == State.predetached)
            {
                // Reaching the first child of preDetachedBounds while moving in -z frees the
                // barrel. If it is not held, it returns to the frame.
                if (getLocalMoveDirection().z < 0 && transform.position == preDetachedBounds.transform.GetChild(0).transform.position)
                {
                    if (!touchedDown)
                    {
                        transform.parent = ((Glock17GameController)game).Glock17_rama.transform;
                    }
                    Detach();
                    GetComponent<AudioSource>().PlayOneShot(soundOut);
                    ((Glock17GameController)game).moveDetachingProgress(5);
                    
                }
                if (getLocalMoveDirection().z > 0 && transform.position == preDetachedBounds.transform.position)
                {
                    PreAttach();
                }
            }

            if (state == State.detached)
            {
                if (getLocalMoveDirection().x > 0)
                {
                    // Reinserting from loose needs movement in +x and +z, a detached slide, and
                    // the camera collider test of barrelLookToPoint at BarrelAttachPoint.
                    if (getLocalMoveDirection().z > 0 && (((Glock17GameController)game).slideObj.state == Glock17_slide.State.detached) && isPointCollidesFromCamera(barrelLookToPoint.GetComponent<Collider>(), BarrelAttachPoint.transform.position))
                    {
                        PreDetach();
                    }
                }
            }
        }

        override public void onUpdate()
        {
            // внешняя сила
            base.onUpdate();
            if (touchedDown)
            {
                if (state == State.detached)
                {
                    // A held barrel drags freely at fromAngle when loose, and with deltaMove at
                    // toAngle while in the slide.
                    freeMove(fromAngle);
                }
                if (state == State.preattached || state == State.predetached)
                {
                    deltaMove(toAngle);
                }
            }
            else
            {
                if (state == State.predetached)
                {
                    // When released in predetached, it springs along its right axis at three times
                    // frame time.
                    springMove(transform.right * Time.deltaTime * 3, toAngle);
                }
            }
            CheckState();
        }

    }
}
