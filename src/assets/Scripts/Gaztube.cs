/*
 * Runs a gas tube part through four states: attached, attached_rotate, attached_move and detached.
 * While touched, onUpdate picks the motion by state: free move when detached, a slide along
 * detachedAngle in attached_move, and rotation otherwise. CheckState then changes state when drag
 * direction, position and rounded Y angle pass each transition's test. Touch down sets fromAngle
 * and toAngle from detachedAngle and attachedAngle, and swaps in a blocked angle when the flag is
 * closed or the bolt carrier is neither detached nor predetached. Releasing in any state but
 * attached sends the tube to detached.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Gaztube : DetailController
    {
        public enum State { detached, attached_move, attached_rotate, attached };
        public GameObject detachedBounds;
        public GameObject predetachedBounds;
        public Vector3 attachedAngle;
        public Vector3 blockedAttachAngle;
        public Vector3 blockedDetachAngle;
        public Vector3 detachedAngle;
        public ZatvornayaRama ZatvornayaRamaObj;
        public Flag FlagObj;
        public State state = State.attached;
        public AudioClip soundAttach;
        public AudioClip soundDetach;
        public AudioClip soundPreattach;

        public override void onStart()
        {
            base.onStart();
        }
        public override void onAllDetach()
        {
            Detach();
            // Non-kinematic while detached so physics moves the loose tube; onAllAttach and a
            // release in attached set it kinematic again.
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }
        public override void onAllAttach()
        {
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }


        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            // Every Detach, including the one on each release outside attached, passes 9 to
            // moveDetachingProgress.
            game.moveDetachingProgress(9);
        }

        public void AttachMove()
        {
            state = State.attached_move;
            moveBoundsObj = predetachedBounds;
        }

        public void AttachRotate()
        {
            state = State.attached_rotate;
            moveBoundsObj = predetachedBounds;
        }

        public virtual void Attach()
        {
            state = State.attached;
            moveBoundsObj = predetachedBounds;
            gameObject.transform.localEulerAngles = toAngle;
            // Snaps to the first child of predetachedBounds, the same point that moves
            // attached_move into attached_rotate.
            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
            // Ends the drag; with state already attached, onTouchUp makes the body kinematic
            // instead of detaching.
            onTouchUp();
        }

        private void CheckState()
        {
            if(state == State.detached)
            {
                if(getLocalMoveDirection().x<0)
                if (isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {
                    // Rounding absorbs small drift, e.g. 89.6 rounds to 90 and matches an
                    // attachedAngle.y of 90 while 89.4 does not, so the angle fields need whole
                    // values.
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == attachedAngle.y)
                    {
                        if (ZatvornayaRamaObj.state == ZatvornayaRama.State.detached || ZatvornayaRamaObj.state == ZatvornayaRama.State.predetached)
                        {
                            AttachMove();
                            return;
                        }
                    }
                }
            }

            if (state == State.attached_move)
            {
                // Detaching needs a drag with positive z and x, the tube on the predetachedBounds
                // position and its rounded angle at detachedAngle.y; Unity's Vector3 == allows
                // only a tiny tolerance, so the position must match almost exactly.
                if (getLocalMoveDirection().z > 0)
                    if (getLocalMoveDirection().x > 0)
                        if (predetachedBounds.transform.position == gameObject.transform.position)
                        {
                            if (Mathf.Round(gameObject.transform.localEulerAngles.y) == detachedAngle.y)
                            {
                                Detach();
                                GetComponent<AudioSource>().PlayOneShot(soundDetach);
                                return;
                            }
                        }
            }

            // Sliding back with negative x onto the first child of predetachedBounds hands the
            // tube to rotation and plays the preattach clip.
            if (state == State.attached_move)
            {
                if (getLocalMoveDirection().x < 0)
                    if (predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
                    {
                        AttachRotate();
                        GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                        return;
                    }
            }

            // Rotating back to detachedAngle while dragging with positive x returns the tube to
            // sliding.
            if (state == State.attached_rotate)
            {
                if (getLocalMoveDirection().x>0)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == detachedAngle.y)
                    {
                        AttachMove();
                        return;
                    }
                }
            }

            if (state == State.attached_rotate)
            {
                if (Mathf.Round(gameObject.transform.localEulerAngles.y) == attachedAngle.y)
                {
                    Attach();
                    GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    return;
                }
            }

            if (state == State.attached)
            {
                // Unlocks only past a 10 degree margin and only while turning with negative delta,
                // e.g. an attachedAngle.y of 90 needs the angle below 80.
                if (gameObject.transform.localEulerAngles.y < attachedAngle.y-10 && getTouchRotateDelta()<0)
                {
                    AttachRotate();
                }
            }
        }

        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            fromAngle = detachedAngle;
            toAngle = attachedAngle;
            // && binds tighter than ||, so this reads (flag present and closed) or (carrier
            // neither detached nor predetached); when blocked, an attached tube starts from
            // blockedAttachAngle and any other tube ends at blockedDetachAngle.
            if (FlagObj != null && FlagObj.state == Flag.State.closed || ZatvornayaRamaObj.state != ZatvornayaRama.State.detached && ZatvornayaRamaObj.state != ZatvornayaRama.State.predetached)
            {
                if (state == State.attached)
                    fromAngle = blockedAttachAngle;
                else
                    toAngle = blockedDetachAngle;
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (state == State.attached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            else
            {
                Detach();
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                if (state == State.detached)
                {
                    freeMove(attachedAngle);
                }
                else if (state == State.attached_move)
                {
                    deltaMove(detachedAngle);
                }
                else
                {
                    Rotate();
                }
            }
            else
            {
                // When released and attached, SpringRotate gets 720 times frame time toward
                // attachedAngle, e.g. 12 at 60 frames per second.
                if(state == State.attached)
                    SpringRotate(720 * Time.deltaTime, attachedAngle);
            }

            // Runs every frame, touched or not, after the motion, so transitions see this frame's
            // position and angle.
            CheckState();
        }

    }
}
