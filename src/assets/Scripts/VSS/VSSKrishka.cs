/*
 * Drives one part through four states: detached, attached_move along the predetachedBounds track,
 * attached_rotate at the track's inner end, and attached. Each frame onUpdate moves, rotates or
 * springs the part by state and touch, then CheckState uses drag direction, exact position and
 * rounded y-angle to change state. Seating in attached_rotate also needs the PrujinaVozvrat part
 * to be attached; the reference is taken from the game controller in onStart. Releasing the part
 * in any state but attached calls Detach. Detach and Attach report fixed values to the game's
 * progress.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class VSSKrishka : DetailController
    {
        public enum State
        {
            detached = 0, // вне собранной кобуры
            attached_move, // в собранной кобуре типо
            attached_rotate, // в собранной кобуре типо
            attached, // в собранной кобуре в заале
        }
        public GameObject detachedBounds;
        public GameObject predetachedBounds;

        private VSSPrujinaVozvrat objPrujinaVozvrat;
        public State state = State.attached;

        // sound
        public AudioClip soundAttach;
        public AudioClip soundDetach;
        public AudioClip soundPreattach;
        public AudioClip soundPredetach;

        public override void onStart()
        {
            base.onStart();
            objPrujinaVozvrat = ((VSSGameController)game).PrujinaVozvrat;
        }

        public override void onAllDetach()
        {
            // The state is set before the rigidbody is freed.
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

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            game.moveDetachingProgress(5);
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
        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = predetachedBounds;
            // Both angle and position are set exactly to the seated values, so the attached branch
            // starts from toAngle.
            gameObject.transform.localEulerAngles = toAngle;
            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
            // State is attached here, so onTouchUp only makes the rigidbody kinematic.
            onTouchUp();
            game.moveAttachingProgress(9);
        }

        /// <summary>
        /// After attached_move the remaining branches form an else-if chain, so no more than one of
        /// them runs per frame; the detached branch returns after AttachMove for the same effect.
        /// </summary>
        private void CheckState()
        {
            if (state == State.detached)
            {
                // Entering the track needs motion toward negative local x, a hit on the
                // predetachedBounds collider as seen from the camera, and the part held at
                // toAngle, the angle freeMove keeps it at.
                if (getLocalMoveDirection().x < 0f
                    && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                    {
                        AttachMove();
                        return;
                    }
                }
            }

            if (state == State.attached_move)
            {
                if (getLocalMoveDirection().x > 0f)
                {
                    // Leaving the track needs motion toward positive x and positive z at the entry
                    // end, with the part at fromAngle, the angle deltaMove keeps it at on the
                    // track.
                    if (getLocalMoveDirection().z > 0f && predetachedBounds.transform.position == gameObject.transform.position)
                    {
                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                        {
                            Detach();
                            GetComponent<AudioSource>().PlayOneShot(soundDetach);
                        }
                    }
                }
                // Reaching the inner end moving toward negative x switches to rotation and needs
                // no particular angle.
                if (getLocalMoveDirection().x < 0f && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
                {
                    AttachRotate();
                    GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                }
            } else if (state == State.attached_rotate)
            {
                if (getLocalMoveDirection().x > 0f)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        AttachMove();
                    }
                }
                // Seating happens only once the rotation reaches toAngle and PrujinaVozvrat is
                // attached; until then the part stays in attached_rotate.
                if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y && objPrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached)
                {
                    Attach();
                    GetComponent<AudioSource>().PlayOneShot(soundAttach);
                }
            } else if (state == State.attached)
            {
                // If toAngle.y is 90, the part is unseated once its y drops below 85 while the
                // touch is rotating in the negative direction.
                if (gameObject.transform.localEulerAngles.y < toAngle.y - 5 && getTouchRotateDelta() < 0)
                {
                    AttachRotate();
                    GetComponent<AudioSource>().PlayOneShot(soundPredetach);
                }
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
                // A release in attached_move or attached_rotate makes the part detached, not left
                // half-fitted.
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
                    freeMove(toAngle);
                }
                else if (state == State.attached_move)
                {
                    deltaMove(fromAngle);
                }
                else
                {
                    // This covers both attached_rotate and attached, so a seated part can be
                    // turned by hand toward the unseat threshold.
                    Rotate();
                }
            }
            else {
                
                if (state == State.attached)
                {
                    // Once released, a seated part springs back to toAngle at 720 times the frame
                    // time, which cancels any partial turn.
                    SpringRotate(720f * Time.deltaTime, toAngle);
                }
            }

            CheckState();
        }
    }
}
