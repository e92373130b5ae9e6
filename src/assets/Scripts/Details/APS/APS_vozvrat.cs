/*
 * Tracks a part through detached, preattached and attached, giving each state its own bounds
 * object as moveBoundsObj. Each frame a touch either moves it freely when detached or moves it
 * within bounds and forwards the motion to springEndObj. Without a touch, springEndObj is told the
 * touch was released. CheckState then changes state from where the part sits on its bounds and the
 * sign of its local x motion, playing a sound on each change. Detach and Attach also report
 * progress to APSGameController.
 */
using UnityEngine;
namespace Assets.Scripts
{
    public class APS_vozvrat : DetailController
    {
        public enum State
        {
            detached,
            preattached,
            attached
        }

        public GameObject detachedBounds;
        public GameObject preattachedBounds;
        public GameObject attachedBounds;

        public State state = State.attached;

        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundRemove;
        public AudioClip soundPreattach;

        public APS_vozvrat_spring_end springEndObj;

        protected APS_zatvor objZatvor;


        public override void onStart()
        {
            base.onStart();
            // springEndObj is started here so its objZatvor and objVozvrat are set before onUpdate
            // calls into it.
            springEndObj.onStart();
            objZatvor = ((APSGameController)game).objZatvor;
        }



        public override void onAllDetach()
        {
            Detach();
            // Physics is turned on only after all parts are detached; onTouchUp turns kinematic
            // back on for any state except detached.
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
           Attach();
            // Attach sets the bounds, and this line snaps the part to the first child of
            // attachedBounds.
            transform.position = attachedBounds.transform.GetChild(0).transform.position;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public virtual void Detach()
        {
            state = State.detached;
            // Swapping moveBoundsObj changes the range the part can be dragged within.
            moveBoundsObj = detachedBounds;
            ((APSGameController)game).moveDetachingProgress(4);
        }

        public void PreAttach()
        {
            state = State.preattached;
            moveBoundsObj = preattachedBounds;
        }

        public virtual void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            // Resetting to fromAngle clears any rotation picked up while detached.
            gameObject.transform.localEulerAngles = fromAngle;
            ((APSGameController)game).moveAttachingProgress(1);
        }

        public void AttachByZatvor()
        {
            Attach();
            // Snaps to the same point as onAllAttach, but leaves the Rigidbody setting unchanged.
            transform.position = attachedBounds.transform.GetChild(0).transform.position;
        }

        protected virtual void CheckState()
        {
            // Leaving attached needs a touch, an exact stop at attachedBounds, and motion toward
            // +x.
            if (state == State.attached)
            {
                if (touchedDown && transform.position == attachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        PreAttach();
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    }
                }
            }

            // These checks are separate ifs, so a state set above is checked again in the same
            // frame. The opposite direction each move requires keeps it from flipping straight
            // back.
            if (state == State.preattached)
            {
                if (transform.position == attachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }
                }

                if (transform.position == preattachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundRemove);
                    }
                }

            }

            // A detached part becomes preattached when it moves toward -x while objZatvor is
            // detached and the camera point test hits preattachedBounds' collider.
            if (state == State.detached)
            {
                //auto attach zone
                if (getLocalMoveDirection().x < 0 && objZatvor.state == APS_zatvor.State.detached && isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), transform.position))
                {
                    PreAttach();
                    GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                } 
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            // A detached part stays under physics after release.
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(toAngle);
                    springEndObj.onSpringTouchReleased();
                }
                else
                {
                    deltaMove(fromAngle);
                    // springEndObj is driven only on frames with x motion.
                    if (getLocalMoveDirection().x != 0)
                    {
                        springEndObj.onSpringTouched(this);
                    }
                }

            }
            else
            {
                springEndObj.onSpringTouchReleased();
            }


            // This runs after movement, so state changes use this frame's position.
            CheckState();
        }
    }
}
