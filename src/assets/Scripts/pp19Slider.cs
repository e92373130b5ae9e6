/*
 * Runs a bolt-like part as a five-state machine that the player drags off and back onto the
 * weapon. Each frame onUpdate moves the part by the current state: free or constrained dragging
 * while touched, and spring motion along the parent's right axis in the attached states when
 * released. CheckState then compares the part's position and rounded rotation against the bound
 * objects and the drag direction to advance or reverse the state. Each state setter swaps
 * moveBoundsObj and the collider, and the flags isFireBack and isReloadSound carry firing and
 * reload-sound progress across frames.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19Slider : DetailController
    {
        public AudioClip soundConnect;
        public AudioClip soundReload2;
        public AudioClip soundRemove;
        public AudioClip soundPreattach;
        public State state = State.attached;
        /// <summary>
        /// Removal goes attached, attached_reload, preattached_rotate, predetached, detached, and
        /// fitting walks the same chain in reverse.
        /// </summary>
        public enum State
        {
            detached,
            predetached,
            preattached_rotate,
            attached_reload,
            attached
        }
        public GameObject detachedBounds;
        public GameObject predetachedBounds;
        public GameObject reloadBounds;
        public GameObject attachedBounds;
        /// <summary>
        /// Set by Fire and cleared on touch down or once the spring-back reaches predetachedBounds.
        /// </summary>
        public bool isFireBack;
        /// <summary>
        /// Set on entering attached_reload and consumed the first time the part is back at
        /// attachedBounds in the attached state, so soundReload2 plays once per reload pull.
        /// </summary>
        bool isReloadSound;
        public override void onStart()
        {
            base.onStart();
        }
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
        /// Detached is the only state that enables the MeshCollider; every other setter disables
        /// it.
        /// </summary>
        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            GetComponent<MeshCollider>().enabled = true;
        }
        public void PreDetach()
        {
            state = State.predetached;
            moveBoundsObj = predetachedBounds;
            GetComponent<MeshCollider>().enabled = false;
        }
        /// <summary>
        /// Snaps the part to the predetachedBounds position; if the ak74 selector is in hold it is
        /// switched with Multi before rotating.
        /// </summary>
        public void PreAttachRotate()
        {
            state = State.preattached_rotate;
            moveBoundsObj = predetachedBounds;
            gameObject.transform.position = predetachedBounds.transform.position;
            if (ak74_USM.instance.ak74SelectorObj.state == ak74_selector.State.hold)
            {
                ak74_USM.instance.ak74SelectorObj.Multi();
            }
            GetComponent<MeshCollider>().enabled = false;
        }
        public void AttachReload()
        {
            state = State.attached_reload;
            moveBoundsObj = reloadBounds;
            GetComponent<MeshCollider>().enabled = false;
            isReloadSound = true;
        }
        /// <summary>
        /// Snaps rotation to toAngle and position to attachedBounds, so a transition here needs no
        /// further movement.
        /// </summary>
        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            gameObject.transform.localEulerAngles = toAngle;
            gameObject.transform.position = attachedBounds.transform.position;
            GetComponent<MeshCollider>().enabled = false;
        }
        /// <summary>
        /// Fires only when attached, the emitter is in state zatvor and isBulletFired is false;
        /// isFireBack then drives the spring-back in onUpdate.
        /// </summary>
        public void Fire()
        {
            if (state == State.attached && pp19GameCtrl.instance.pp19BulletEmmiterObj.state ==  BulletEmmiter.State.zatvor)
            {
                if (!pp19GameCtrl.instance.pp19BulletEmmiterObj.isBulletFired())
                {
                    pp19GameCtrl.instance.pp19BulletEmmiterObj.Fire();
                    isFireBack = true;
                }
            }
        }
        public bool canInteractWithUSM()
        {
            return state == State.attached || state == State.attached_reload;
        }
        /// <summary>
        /// Positions are compared with Unity's Vector3 ==, which allows only a tiny tolerance, so
        /// each transition needs the part to sit on the bound's position.
        /// </summary>
        void CheckState()
        {
            if (state == State.attached)
            {
                // Attached goes to attached_reload on positive local x drag at reloadBounds,
                // unless the selector is in hold.
                if (getLocalMoveDirection().x > 0&& ak74_USM.instance.ak74SelectorObj.state != ak74_selector.State.hold)
                {
                    if (reloadBounds.transform.position == gameObject.transform.position)
                    {
                        AttachReload();
                    }
                }
            }
            else if (state == State.attached_reload)
            {
                if (gameObject.transform.position == reloadBounds.transform.position)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        Attach();
                    }
                }
                // Going on to preattached_rotate needs positive x and z drag, the recoil spring
                // detached and the part at predetachedBounds.
                if (getLocalMoveDirection().x > 0)
                {
                    if (getLocalMoveDirection().z > 0)
                    {
                        if (pp19GameCtrl.instance.pp19RecoilObj.state == pp19RecoilSpring.State.detached)
                        {
                            if (predetachedBounds.transform.position == gameObject.transform.position)
                            {
                                PreAttachRotate();
                            }
                        }
                    }
                }
            }
            else if (state == State.preattached_rotate)
            {
                if (getLocalMoveDirection().x < 0)
                {
                    if (getLocalMoveDirection().z < 0)
                    {
                        // The y angle is rounded before comparing, so toAngle.y must be a whole
                        // number: with toAngle.y 90, a reading of 89.6 matches but 89.4 does not.
                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                        {
                            AttachReload();
                            GetComponent<AudioSource>().PlayOneShot(soundConnect);
                            game.moveAttachingProgress(2);
                        }
                    }
                }
                // The opposite drag at fromAngle.y backs off into predetached.
                if (getLocalMoveDirection().x > 0)
                {
                    if (getLocalMoveDirection().z > 0)
                    {
                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                        {
                            PreDetach();
                            GetComponent<AudioSource>().PlayOneShot(soundRemove);
                        }
                    }
                }
            }
            else if (state == State.predetached)
            {
                if (getLocalMoveDirection().x < 0)
                {
                    if (predetachedBounds.transform.position == gameObject.transform.position)
                    {
                        PreAttachRotate();
                    }
                }
                if (getLocalMoveDirection().x > 0)
                {
                    // Leaving predetached needs the part at the first child of predetachedBounds,
                    // not at predetachedBounds itself.
                    if (predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
                    {
                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                        {
                            Detach();
                            game.moveDetachingProgress(6);
                        }
                    }
                }
            }
            else if (state == State.detached)
            {
                if (getLocalMoveDirection().x < 0)
                {
                    // Reentry is tested by whether the position hits the child collider as seen
                    // from the camera, not by exact equality.
                    if (isPointCollidesFromCamera(this.predetachedBounds.transform.GetChild(0).GetComponent<Collider>(), gameObject.transform.position))
                    {
                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                        {
                            PreDetach();
                            GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                        }
                    }
                }
            }
            // Runs after the chain, so it also catches the frame where attached_reload just called
            // Attach, which places the part at attachedBounds at once.
            if (state == State.attached)
            {
                if (gameObject.transform.position == this.attachedBounds.transform.position)
                {
                    if (isReloadSound)
                    {
                        GetComponent<AudioSource>().PlayOneShot(soundReload2);
                        isReloadSound = false;
                    }
                }
            }
        }
        public override void onTouchDown(Vector3 touch_position, Vector3 pivot_point, int touchIndex)
        {
            base.onTouchDown(touch_position, pivot_point, touchIndex);
            isFireBack = false;
        }
        /// <summary>
        /// Releasing in an attached state makes the body kinematic; releasing mid-removal drops the
        /// part to detached, counts detach progress and resets rotation to fromAngle.
        /// </summary>
        public override void onTouchUp()
        {
            base.onTouchUp();
            if (this.state == State.attached_reload || this.state == State.attached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            else if (state == State.predetached || state == State.preattached_rotate)
            {
                Detach();
                game.moveDetachingProgress(6);
                gameObject.transform.localEulerAngles = fromAngle;
            }
        }
        public override void onUpdate()
        {
            base.onUpdate();
            if (this.touchedDown)
            {
                if (this.state == State.detached)
                {
                    freeMove(fromAngle);
                }
                else if (this.state == State.predetached)
                {
                    deltaMove(fromAngle);
                }
                else if (this.state == State.preattached_rotate)
                {
                    Rotate();
                }
                else
                {
                    // Covers attached and attached_reload.
                    deltaMove(toAngle);
                }
            }
            else
            {
                if (this.state == State.attached_reload || this.state == State.attached)
                {
                    if (!this.isFireBack)
                    {
                        if (pp19GameCtrl.instance.pp19RecoilObj.state == pp19RecoilSpring.State.attached)
                        {
                            // The step vector has length 15 times deltaTime times TimeScale
                            // because transform.right is a unit vector: at 60 fps and TimeScale 1
                            // that is 0.25 per frame.
                            springMove(-transform.parent.right * Time.deltaTime * 15 * game.TimeScale, toAngle);
                        }
                    }
                }
                // Cannot run in the same frame as the block above, which requires isFireBack
                // false; the step here uses 35 instead of 15.
                if (this.isFireBack)
                {
                    if (this.state == State.attached || this.state == State.attached_reload)
                    {
                        springMove(transform.parent.right * Time.deltaTime * 35 * game.TimeScale, toAngle);
                        if (transform.position == predetachedBounds.transform.position)
                        {
                            isFireBack = false;
                        }
                    }
                }
            }
            CheckState();
        }
    }
}
