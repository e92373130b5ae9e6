/*
 * Drives the recoil spring part as a five-step state machine, from detached through preattached,
 * preattached_rotate and attached_unlock to attached, once per frame from onUpdate. While held,
 * the current state picks the drag mode; while released, the part is eased or sprung toward its
 * anchors. CheckState then moves one step to a neighbouring state, using the sign of the move
 * direction, exact position matches with the bounds anchors and the y angle rounded to whole
 * degrees. Each step sets moveBoundsObj, the second CapsuleCollider's radius and sometimes the
 * Rigidbody, and springScaleAnimation then places the spring end.
 */
using UnityEngine;


namespace Assets.Scripts
{
    public class pp19RecoilSpring : DetailController
    {
        /// <summary>
        /// Starts attached; it changes only through Detach, PreAttach, PreAttachRotate,
        /// AttachUnlock and Attach, and CheckState only moves it to a neighbouring value in this
        /// list.
        /// </summary>
        public State state = State.attached;
        public enum State
        {
            detached,
            preattached,
            preattached_rotate,
            attached_unlock,
            attached,
        }
        /// <summary>
        /// Each state assigns one of these to moveBoundsObj; attachedBounds' own position is the
        /// rotation point and its first child is the seated point.
        /// </summary>
        public GameObject detachedBounds;
        public GameObject preattachedBounds;
        public GameObject attachedBounds;
        /// <summary>
        /// The spring end aims at the detached look point only in the detached state and at the
        /// attached one in every other state.
        /// </summary>
        public GameObject springEndAttachedLookToPoint, springEndDetachedLookToPoint;
        public GameObject springEndDetachedPosition, SpringEndPusherPoint;
        public DetailController springEndObj;
        /// <summary>
        /// Target the part eases toward while attached, released, and the reciever closer is held
        /// but not opened.
        /// </summary>
        public GameObject onRecieverCloserRemovePosition;
        /// <summary>
        /// In the detached state, reconnecting needs springEndDetachedLookToPoint to fall inside
        /// this collider as seen from the camera.
        /// </summary>
        public GameObject ConnectZone;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundRemove;
        public AudioClip soundPreattach;
        public override void onStart()
        {
            base.onStart();
        }
        /// <summary>
        /// Hands the part to physics after detaching it; onAllAttach below does the reverse.
        /// </summary>
        public override void onAllDetach()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }
        public override void onAllAttach()
        {
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }
        /// <summary>
        /// Runs when the part is released at the removal point: besides detaching, it pushes the
        /// part along the parent's right with force 100 so it pops out.
        /// </summary>
        void DetachBySpring()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            gameObject.GetComponent<Rigidbody>().AddForceAtPosition(transform.parent.right * 100, gameObject.transform.position);
            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0.2f;
        }
        /// <summary>
        /// The second CapsuleCollider's radius is 0.2 in detached and preattached and 0 in the
        /// three deeper states; the object needs at least two CapsuleColliders.
        /// </summary>
        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0.2f;
        }
        public void PreAttach()
        {
            state = State.preattached;
            moveBoundsObj = preattachedBounds;
            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0.2f;
            // Entering preattached while the slider is in attached_reload also seats the slider.
            if (pp19GameCtrl.instance.pp19SliderObj.state ==  pp19Slider.State.attached_reload)
            {
                pp19GameCtrl.instance.pp19SliderObj.Attach();
            }
        }
        public void PreAttachRotate()
        {
            state = State.preattached_rotate;
            moveBoundsObj = preattachedBounds;
            // Snaps to the rotation point so later equality checks against attachedBounds start
            // from an exact match.
            gameObject.transform.position = attachedBounds.transform.position;
            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0;
        }
        public void AttachUnlock()
        {
            state = State.attached_unlock;
            moveBoundsObj = attachedBounds;
            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0;
        }
        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            // Snaps both rotation and position, so the exact seated-point test in CheckState holds
            // until the part is pulled again.
            gameObject.transform.localEulerAngles = toAngle;
            gameObject.transform.position = this.attachedBounds.transform.GetChild(0).transform.position;
            gameObject.GetComponents<CapsuleCollider>()[1].radius = 0;
        }
        /// <summary>
        /// Vector3 == is Unity's approximate comparison, and the angles are rounded, so each test
        /// allows small drift.
        /// </summary>
        void CheckState()
        {
            if (state == State.attached)
            {
                // Pulling along negative x away from the seated point unlocks the part.
                if (getLocalMoveDirection().x < 0 && gameObject.transform.position != this.attachedBounds.transform.GetChild(0).transform.position)
                {
                    AttachUnlock();
                    GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                }
            }
            else if (state == State.attached_unlock)
            {
                // Reseats when pushed along +x or released, but only once the part is back on the
                // seated point; attaching progress goes up by 3.
                if (getLocalMoveDirection().x > 0||!touchedDown)
                {
                    if (gameObject.transform.position == this.attachedBounds.transform.GetChild(0).transform.position)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                        game.moveAttachingProgress(3);
                    }
                }
                // Moving along +z while exactly on the rotation point starts rotation.
                if (getLocalMoveDirection().z > 0)
                {
                    if (attachedBounds.transform.position == gameObject.transform.position)
                    {
                        PreAttachRotate();
                    }
                }
            }
            else if (state == State.preattached_rotate)
            {
                if (getLocalMoveDirection().z < 0 || !touchedDown)
                {
                    // For example, a y of 89.6 rounds to 90 and matches a toAngle.y of 90.
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                    {
                        AttachUnlock();
                    }
                }
                // Going back out to preattached needs both +x and +z movement and the angle back
                // at fromAngle.y.
                if (getLocalMoveDirection().x > 0)
                {
                    if (getLocalMoveDirection().z > 0)
                    {
                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                        {
                            PreAttach();
                        }
                    }
                }
            }
            else if (state == State.preattached)
            {
                // Re-enters rotation only on combined -x and -z movement at the rotation point.
                if (getLocalMoveDirection().x < 0)
                {
                    if (getLocalMoveDirection().z < 0)
                    {
                        if (attachedBounds.transform.position == gameObject.transform.position)
                        {
                            PreAttachRotate();
                        }
                    }
                }
                // Removal happens at the preattached point with fromAngle: dragging along +x
                // detaches in place, and releasing there uses DetachBySpring; either way detaching
                // progress goes up by 5.
                if (getLocalMoveDirection().x > 0 || !touchedDown)
                {
                    if (preattachedBounds.transform.position == gameObject.transform.position)
                    {
                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                        {
                            if (touchedDown)
                            {
                                Detach();
                            }
                            else
                            {
                                DetachBySpring();
                            }
                            game.moveDetachingProgress(5);
                            GetComponent<AudioSource>().PlayOneShot(soundRemove);
                        }
                    }
                }
            }
            else if (state == State.detached)
            {
                if (getLocalMoveDirection().x < 0)
                {
                    // Reconnecting needs -x movement, the slider in attached or attached_reload,
                    // the look point over ConnectZone, and the angle at toAngle.
                    if (pp19GameCtrl.instance.pp19SliderObj.state == pp19Slider.State.attached_reload || pp19GameCtrl.instance.pp19SliderObj.state == pp19Slider.State.attached)
                    {
                        if (isPointCollidesFromCamera(ConnectZone.GetComponent<Collider>(), springEndDetachedLookToPoint.transform.position))
                        {
                            if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                            {
                                PreAttach();
                                GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                            }
                        }
                    }
                }
            }

        }
        public override void onTouchUp()
        {
            base.onTouchUp();
            // Only the detached part stays under physics after release.
            if (this.state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }
        public override void onUpdate()
        {
            base.onUpdate();
            if (this.touchedDown)
            {
                // While held, detached uses freeMove, rotation uses Rotate, and the others use
                // deltaMove with fromAngle for preattached or toAngle otherwise.
                if (this.state == State.detached)
                {
                    freeMove(toAngle);
                }
                else if (this.state == State.preattached)
                {
                    deltaMove(fromAngle);
                }
                else if (this.state == State.preattached_rotate)
                {
                    Rotate();
                }
                else
                {
                    deltaMove(toAngle);
                }
            }
            else
            {
                if (this.state == State.attached)
                {
                    // Lerp factors are per second: at deltaTime 0.016 the rate of 60 covers 0.96
                    // of the remaining gap per frame, and the rate of 20 covers 0.32.
                    if (pp19GameCtrl.instance.pp19RecieverCloserObj.state != pp19RecieverCloser.State.opened && pp19GameCtrl.instance.pp19RecieverCloserObj.touchedDown && !this.touchedDown)
                    {
                        transform.position = Vector3.Lerp(transform.position, onRecieverCloserRemovePosition.transform.position, Time.deltaTime * 20);
                    }
                    else
                    {
                        transform.position = Vector3.Lerp(transform.position, this.attachedBounds.transform.GetChild(0).transform.position, Time.deltaTime * 60);
                    }
                }
                if (this.state == State.attached_unlock)
                {
                    // Released in attached_unlock or preattached, springMove gets a step of 10
                    // units per second along the parent's right; rotation gets 720 degrees per
                    // second.
                    springMove(transform.parent.right * Time.deltaTime * 10, toAngle);
                }
                if (this.state == State.preattached)
                {
                    springMove(transform.parent.right * Time.deltaTime * 10, fromAngle);
                }
                if (this.state == State.preattached_rotate)
                {
                    SpringRotate(720 * Time.deltaTime, toAngle);
                }
            }
            // CheckState runs after this frame's move so transitions see the new position, and the
            // spring end is placed last to follow it.
            CheckState();
            springScaleAnimation();
        }
        void springScaleAnimation()
        {
            if (this.state == State.detached)
            {
                springEndObj.LookToPointRotate(springEndDetachedLookToPoint.transform.position);
            }
            else
            {
                springEndObj.LookToPointRotate(springEndAttachedLookToPoint.transform.position);
            }
            
            // Attached-side states pin the spring end to the pusher point and clamp it with
            // keepInBounds; detached puts it at its fixed detached position.
            if (this.state != State.detached)
            {
                this.springEndObj.transform.position = SpringEndPusherPoint.transform.position;
                this.springEndObj.keepInBounds();
            }
            else
            {
                this.springEndObj.transform.position = springEndDetachedPosition.transform.position;
            }
        }
    }
}
