/*
 * Controls the recoil spring guide, which travels between detached, predetached, preattach and
 * attached_on_slide states. onUpdate moves it by touch or springs it when released, then
 * CheckState changes state from its position, the local move direction and the slide and barrel
 * states. Each state change picks a bounds object, sets the parent (the slide, except a detached
 * guide that is not held, which belongs to the frame), turns colliders off or on and notifies the
 * recoil spring. In the two intermediate states the guide turns to face LookToPoint, which
 * CheckState repositions first.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ttRecoilGuide : DetailController
    {

        public GameObject PreDetachedBounds;
        public GameObject PreAttachedBounds;
        public GameObject AttachedOnSlideBounds;
        public GameObject DetachedBounds;
        public GameObject AttachedOnFramePoint;
        public GameObject LookToPointStart;
        public DetailController LookToPoint;

        public GameObject ConnectPoint;
        public Collider ConnectZone;

        private ttSlide slideObj;
        private ttRecoilSpring recoilSpringObj;

        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundIn;

        private ttBarrel barrelObj;

        public State state = State.attached_on_slide;

        public enum State
        {
            detached, attached_on_slide, preattach, predetached
        }

        public override void onStart()
        {
            base.onStart();
            slideObj = ((ttGameCtrl)game).slideObj;
            recoilSpringObj = ((ttGameCtrl)game).recoilSpringObj;
            barrelObj = ((ttGameCtrl)game).barrelObj;

        }

        public override void onAllDetach()
        {
            Detach();
            // Moved under the frame and given physics so the free guide can fall.
            transform.parent = ((ttGameCtrl)game).TT_frame.transform;
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }



        public override void onAllAttach()
        {
            AttachToSlide();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        /// <summary>
        /// Used when the guide is released at the detach point: besides Detach it hands the guide
        /// to physics under the frame at once; a held guide gets the same treatment later from
        /// onTouchUp.
        /// </summary>
        public void DetachBySpring()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            transform.parent = ((ttGameCtrl)game).TT_frame.transform;
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = DetachedBounds;
           
            gameObject.GetComponent<BoxCollider>().enabled = true;
            gameObject.GetComponent<MeshCollider>().enabled = true;

            recoilSpringObj.onRecoilGuideDetach();
        }

        /// <summary>
        /// Snaps to the slide seat and angle with colliders off, then tells the spring.
        /// </summary>
        public void AttachToSlide()
        {
            state = State.attached_on_slide;
            moveBoundsObj = AttachedOnSlideBounds;

            transform.parent = slideObj.transform;
            transform.position = AttachedOnSlideBounds.transform.position;
            transform.localEulerAngles = toAngle;

            gameObject.GetComponent<BoxCollider>().enabled = false;
            gameObject.GetComponent<MeshCollider>().enabled = false;

            recoilSpringObj.onRecoilGuideAttach();
        }



        public void PreAttach()
        {
            state = State.preattach;
            moveBoundsObj = PreAttachedBounds;

             transform.parent = slideObj.transform;

            gameObject.GetComponent<BoxCollider>().enabled = false;
            gameObject.GetComponent<MeshCollider>().enabled = false;

            recoilSpringObj.onRecoilGuidePreAttach();
        }

        public void PreDetach()
        {
            state = State.predetached;
            moveBoundsObj = PreDetachedBounds;
            transform.parent = slideObj.transform;

            gameObject.GetComponent<BoxCollider>().enabled = false;
            gameObject.GetComponent<MeshCollider>().enabled = false;

            recoilSpringObj.onRecoilGuidePreDetach();
        }


       

       
        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            // A held detached guide is parented to the slide so it moves relative to it, and on
            // release it returns to the frame with physics.
            if (state == State.detached)
            {
                transform.parent = slideObj.transform;
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (state == State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
                transform.parent = ((ttGameCtrl)game).TT_frame.transform;
            }
            else
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public void CheckState()
        {
            if (state == State.predetached || state == State.preattach)
            {
                if (state == State.preattach)
                {
                    // In preattach the look target is reset to its start point and kept inside its
                    // bounds.
                    LookToPoint.transform.position = LookToPointStart.transform.position;
                    LookToPoint.keepInBounds();
                }

                if (state == State.predetached)
                {
                    // In predetached the look target sits at the same fraction of its bounds as
                    // the guide does of its own, e.g. 0.25 for both, so the aim follows the
                    // travel.
                    LookToPoint.setInCurrentBoundsPercentPosition(getInCurrentBoundsPercentPosition());
                }

                LookToPointRotate(LookToPoint.transform.position);
            }

            if (state == State.attached_on_slide)
            {
                // Leaving the seat needs the guide off its position and moving in both -z and -x.
                if (transform.position != AttachedOnSlideBounds.transform.position)
                {
                    if (getLocalMoveDirection().z < 0f)
                    {
                        if (getLocalMoveDirection().x < 0f)
                        {
                            PreAttach();
                        }

                    }
                }
                // With the slide off the frame a released guide snaps back to its slide seat; with
                // the slide on the frame it is held at AttachedOnFramePoint every frame, held or
                // not.
                if (slideObj.state == ttSlide.State.detached  || slideObj.state == ttSlide.State.predetached)
                {
                    if (!touchedDown)
                    {
                        transform.position = AttachedOnSlideBounds.transform.position;                        
                    }
                }
                else
                {
                    transform.position = AttachedOnFramePoint.transform.position;
                }
            }

            if (state == State.preattach)
            {
                if (transform.position == PreAttachedBounds.transform.position)
                {
                    // Releasing at the preattached end also attaches, so the user need not push it
                    // home; onTouchUp ends the drag, and attaching progress gains 4.
                    if ((getLocalMoveDirection().z > 0f && getLocalMoveDirection().x > 0f) || !touchedDown)
                    {                       
                        AttachToSlide();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                        onTouchUp();
                        ((ttGameCtrl)game).moveAttachingProgress(4);
                    }


                }

                if (transform.position == PreDetachedBounds.transform.position)
                {
                    // From the preattach end, moving in -x and -z carries the guide into
                    // predetached.
                    if (getLocalMoveDirection().x < 0f)
                    {
                        if (getLocalMoveDirection().z < 0f)
                        {
                            PreDetach();
                        }
                    }
                }
            }

            if (state == State.predetached)
            {
                if (transform.position == PreDetachedBounds.transform.position)
                {
                    if (getLocalMoveDirection().x > 0f)
                    {
                        if (getLocalMoveDirection().z > 0f)
                        {
                            PreAttach();
                        }
                    }
                }

                // The first child of PreDetachedBounds is the outer end; reaching it in -z and -x
                // frees the guide and adds 5 to detaching progress.
                if (transform.position == PreDetachedBounds.transform.GetChild(0).transform.position)
                {
                    if (getLocalMoveDirection().z < 0f)
                    {
                        if (getLocalMoveDirection().x < 0f)
                        {
                            if (!touchedDown)
                            {
                                DetachBySpring();
                            }
                            else
                            {
                                Detach();
                            }
                            ((ttGameCtrl)game).moveDetachingProgress(5);

                            GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                        }
                    }
                }
            }

            if (state == State.detached)
            {

                if (isPointCollidesFromCamera(ConnectZone, ConnectPoint.transform.position))
                {
                    if (getLocalMoveDirection().z > 0f)
                    {
                        if (getLocalMoveDirection().x > 0f )
                        {
                            // Reinsertion also needs the slide detached and the barrel
                            // attached_unmove, besides ConnectPoint lying inside ConnectZone from
                            // the camera and motion in +z and +x.
                            if (slideObj.state == ttSlide.State.detached && barrelObj.state == ttBarrel.State.attached_unmove)
                            {
                                PreDetach();
                                GetComponent<AudioSource>().PlayOneShot(soundIn);
                            }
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
                else
                {
                    deltaMove(toAngle);
                }
            }
            else
            {
                if (state == State.preattach)
                {
                    // A released guide in preattach springs along -right.
                    springMove(-transform.right * Time.deltaTime, toAngle);
                }

                if (state == State.predetached)
                {
                    // A released predetached guide springs along -forward once past halfway, e.g.
                    // at 0.7, and along +forward at 0.5 or below, e.g. at 0.3.
                    if (getInCurrentBoundsPercentPosition() > 0.5)
                    {
                        springMove(-transform.forward * Time.deltaTime, toAngle);
                    }
                    else
                    {
                        springMove(transform.forward * Time.deltaTime, toAngle);
                    }

                }
                

            }
            CheckState();
        }


      

    }
}
