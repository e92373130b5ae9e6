/*
 * Takes a removable spring part through detached, preattached and attached states, each with its
 * own bounds object assigned to moveBoundsObj. CheckState runs every frame after movement and
 * changes state from the position at a bound and the local move direction. Pulling with x > 0 at
 * the attached bound preattaches, and at the preattached bound detaches. Pushing with x < 0 at the
 * attached bound attaches, and a detached part pushed over the preattached collider while the
 * zatvor is detached preattaches. While dragged, it passes its motion to springEndObj.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PM_vozvrat : DetailController
    {
        public enum State
        {
            detached,
            preattached,
            attached
        }

        public State state = State.attached;

        public GameObject detachedBounds;
        public GameObject preattachedBounds;
        public GameObject attachedBounds;

        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundRemove;
        public AudioClip soundPreattach;

        public PM_vozvrat_spring_end springEndObj;

        protected PM_zatvor objZatvor;

        public override void onStart()
        {
            base.onStart();
            // springEndObj is started from here, so its references are set alongside this part's.
            springEndObj.onStart();
            objZatvor = ((PMGameController)game).objZatvor;
        }

        public override void onAllDetach()
        {
            Detach();
            // Physics is enabled only after Detach has switched the bounds.
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach()
        {
            Attach();
            // After Attach, the part snaps to the first child of attachedBounds and becomes
            // kinematic.
            transform.position = attachedBounds.transform.GetChild(0).transform.position;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public virtual void Detach()
        {
            state = State.detached;
            // Detaching reports step 5; Attach reports attaching step 1 and restores rotation to
            // fromAngle.
            moveBoundsObj = detachedBounds;
            ((PMGameController)game).moveDetachingProgress(5);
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

            gameObject.transform.localEulerAngles = fromAngle;
            ((PMGameController)game).moveAttachingProgress(1);
        }

        /// <summary>
        /// Attaches and snaps to the attached end, with no sound and no change to the Rigidbody.
        /// </summary>
        public void AttachByZatvor()
        {
            Attach();
            transform.position = attachedBounds.transform.GetChild(0).transform.position;
        }

        protected virtual void CheckState()
        {
            // Only a drag can take an attached part to preattached. The preattached and detached
            // checks run whether or not the part is touched.
            if (state == State.attached && touchedDown)
                if (transform.position == attachedBounds.transform.position)
                    if (getLocalMoveDirection().x > 0)
                    {
                        PreAttach();
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    }

            // Both ends of the preattached range are tested every frame. The attach check runs
            // first, so after a switch the second test compares against the new state's fields.
            if (state == State.preattached)
            {
                if (transform.position == attachedBounds.transform.position)
                    if (getLocalMoveDirection().x < 0)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }

                if (transform.position == preattachedBounds.transform.position)
                    if (getLocalMoveDirection().x > 0)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundRemove);
                    }
            }

            //если возвратная пружина не присоединена, и пружину тянут налево и направляющие затвора убраны, то возвратная пружина присоединена
            if (state == State.detached)
            {
                // Needs inward motion, a detached zatvor and the part's position over the
                // preattached collider as seen by isPointCollidesFromCamera.
                if (getLocalMoveDirection().x < 0 &&
                    objZatvor.state == PM_zatvor.State.detached &&
                    isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), transform.position))
                {
                    PreAttach();
                    GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                }
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            // Releasing leaves physics active only for a detached part.
            if (state != State.detached)
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }

        public override void onUpdate()
        {
            base.onUpdate();

            // Detached, it uses freeMove and tells the spring end it is released. Otherwise it
            // uses deltaMove, and the spring end copies the motion only on frames with nonzero
            // local x movement.
            if (touchedDown)
                if (state == State.detached)
                {
                    freeMove(toAngle);
                    springEndObj.onSpringTouchReleased();
                }
                else
                {
                    deltaMove(fromAngle);

                    if (getLocalMoveDirection().x != 0)
                        springEndObj.onSpringTouched(this);
                }
            else
                springEndObj.onSpringTouchReleased();

            CheckState();
        }
    }
}
