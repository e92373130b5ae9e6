/*
 * Manages a housing part that slides along one axis between detached, preattached and attached
 * states. onUpdate moves it by touch (freeMove when detached, deltaMove within the current bounds
 * otherwise), springs it when released while attached, and then calls CheckState, which switches
 * states from the current position and the local move direction. Each state chooses its own bounds
 * object and turns the collision shapes off or on, and a completed attach or detach notifies the
 * trigger or the game's progress counters.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ttHousing : DetailController
    {

        public GameObject AttachedBounds;
        public GameObject PreAttachedBounds;
        public GameObject DetachedBounds;
        private ttTrigger triggerObj;

        public AudioClip soundAttach;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;

        public State state = State.attached;

        public enum State
        {
            detached, preattached, attached
        }

        public override void onStart()
        {
            base.onStart();
            triggerObj = ((ttGameCtrl)game).triggerObj;
        }

        public override void onAllDetach()
        {
            Detach();
            // A detached housing is handed to the physics engine so it can fall free.
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }

        /// <summary>
        /// Snaps the housing onto its seat and angle; the object needs at least two BoxColliders,
        /// and all three shapes stay off while attached or preattached.
        /// </summary>
        private void Attach()
        {
            state = State.attached;
            moveBoundsObj = AttachedBounds;
            transform.position = AttachedBounds.transform.position;
            transform.localEulerAngles = toAngle;
            gameObject.GetComponent<MeshCollider>().enabled = false;
            gameObject.GetComponents<BoxCollider>()[0].enabled = false;
            gameObject.GetComponents<BoxCollider>()[1].enabled = false;

        }

        private void PreAttach()
        {
            state = State.preattached;
            moveBoundsObj = PreAttachedBounds;
            gameObject.GetComponent<MeshCollider>().enabled = false; 
            gameObject.GetComponents<BoxCollider>()[0].enabled = false;
            gameObject.GetComponents<BoxCollider>()[1].enabled = false;
        }


        private void Detach()
        {
            state = State.detached;
            moveBoundsObj = DetachedBounds;
            gameObject.GetComponent<MeshCollider>().enabled = true;
            gameObject.GetComponents<BoxCollider>()[0].enabled = true;
            gameObject.GetComponents<BoxCollider>()[1].enabled = true;
        }

        private void CheckState()
        {
      
            if (state == State.attached)
            {
                // The housing leaves attached only once it is off its seat and moving in +z.
                if (transform.position != AttachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().z > 0f)
                    {
                        PreAttach();
                    }
                }
            }

            if (state == State.preattached)
            {

                // Reaching the preattached end while moving in -z completes the attach; onTouchUp
                // ends the drag so the part stops there and turns kinematic.
                if (transform.position == PreAttachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().z < 0f)
                    {
                        Attach();
                        triggerObj.OnHousingAttach();
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                        onTouchUp();
                        ((ttGameCtrl)game).moveAttachingProgress(1);
                    }
                }

                // The first child of PreAttachedBounds marks the far end of travel; reaching it in
                // +z frees the housing and adds 8 to detaching progress.
                if(transform.position == PreAttachedBounds.transform.GetChild(0).transform.position)
                {
                    if (getLocalMoveDirection().z > 0f)
                    {
                        Detach();
                        ((ttGameCtrl)game).moveDetachingProgress(8);
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    }
                }
            }

            // A detached housing re-enters travel when, seen from the camera, it overlaps that
            // end's collider while moving in -z.
            if(state == State.detached && isPointCollidesFromCamera(PreAttachedBounds.transform.GetChild(0).GetComponent<Collider>(), transform.position))
            {
                if (getLocalMoveDirection().z < 0f)
                {
                    PreAttach();
                    GetComponent<AudioSource>().PlayOneShot(soundConnect);
                }
            }
        
            
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            // Every state other than detached stays kinematic after release, so physics cannot
            // move the housing off the gun.
            if (  state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                if ( state == State.detached)
                {
                    freeMove(toAngle);
                }
                else
                {
                    deltaMove(toAngle);
                }
            }
            else
            {
                if (state == State.attached)
                {
                    // Only the attached state springs on release; a preattached housing stays
                    // where it was left.
                    springMove(transform.right * Time.deltaTime, toAngle);
                }
            }

           
            CheckState();
        }

    }
}
