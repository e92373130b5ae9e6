/*
 * Models a removable magazine with detached, attached_move and attached states, plus an ammo count
 * and two visible bullet objects. While touched, it moves freely when detached and along toAngle
 * otherwise. When attached and let go, it springs back to the first child of attachedBounds.
 * CheckState turns the drag direction and position matches against the bounds objects into
 * transitions; each transition reparents the magazine, swaps moveBoundsObj and may call
 * ZashyolkaObj, BulletEmmiterObj or ZaderjkaObj. Hitting reloadObject with fewer than 30 rounds
 * resets it.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class m4a1Magazin : DetailController
    {
        public enum State { detached, attached_move, attached };
        public State state = State.attached;

        public GameObject detachedBounds, predetachedBounds, attachedBounds;
        public GameObject reloadObject, Bullet1Obj, Bullet2Obj;
        public m4a1ZashyolkaMag ZashyolkaObj;
        public BulletEmmiter BulletEmmiterObj;

        /// <summary>
        /// Set to 30 in onStart, and reloadBullets clamps it to the range 0 to 30.
        /// </summary>
        public int ammo_size;
        public bool isReloadOnDetach;
        public AudioClip soundAttach, soundConnect, soundRemove, soundReload;


        public GameObject detachedParent, attachedParent;

        public GameObject respawnPoint;

        /// <summary>
        /// The local rotation at start. It is added to attachedParent's angles to orient the part
        /// while it moves freely.
        /// </summary>
        private Vector3 parentsIntentAngle;
        private m4a1Zaderjka ZaderjkaObj;
        private m4a1Lower LowerObj;
        public override void onStart()
        {
            base.onStart();
            ZaderjkaObj = ((m4a1GameController)game).ZaderjkaObj;
            LowerObj = ((m4a1GameController)game).LowerObj;
            parentsIntentAngle = this.transform.localEulerAngles;
            ammo_size = 30;
            isReloadOnDetach = true;
        }

        /// <summary>
        /// Detach runs first, so the part is reparented before it is made non-kinematic, refilled,
        /// turned to fromAngle and moved to respawnPoint.
        /// </summary>
        public override void onAllDetach()
        {
            Detach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            reloadBullets(30);
            base.onAllDetach();
            this.transform.localEulerAngles = fromAngle;
            this.transform.position = respawnPoint.transform.position;
        }
        public override void onAllAttach()
        {
            Attach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }


        public override void OnCollision(Collision collision)
        {
            base.OnCollision(collision);
            // Only a magazine with fewer than 30 rounds is reset by touching reloadObject; a full
            // one ignores the hit.
            if (isReloadOnDetach)
            {
                if (ammo_size < 30)
                {
                    if (collision.gameObject == reloadObject)
                    {
                        onAllDetach();
                        GetComponent<AudioSource>().PlayOneShot(soundReload);
                    }

                }
            }
        }

        /// <summary>
        /// redrawBullets treats any count of 0 or less as empty.
        /// </summary>
        public void removeOneBullet()
        {
            ammo_size--;
            redrawBullets();
        }
        public void reloadBullets(int bulletNumber)
        {
            ammo_size = Mathf.Clamp(bulletNumber, 0, 30);
            redrawBullets();
        }

        /// <summary>
        /// Shows at most two bullet objects. A count of 0 shows none, 1 shows only Bullet1Obj, and
        /// 2 or more shows both; for example, 30 shows both.
        /// </summary>
        private void redrawBullets()
        {
            if (ammo_size > 0)
            {
                Bullet1Obj.SetActive(true);
                if (ammo_size > 1)
                {
                    Bullet2Obj.SetActive(true);
                }
                else
                {
                    Bullet2Obj.SetActive(false);
                }
            }
            else
            {
                Bullet1Obj.SetActive(false);
                Bullet2Obj.SetActive(false);
            }
        }

        public void Detach()
        {
            state = State.detached;
            this.gameObject.transform.parent = detachedParent.transform;
            moveBoundsObj = detachedBounds;
        }

        public void AttachMove()
        {
            state = State.attached_move;
            this.gameObject.transform.parent = attachedParent.transform;
            moveBoundsObj = predetachedBounds;
            // Entering attached_move calls Unload on BulletEmmiterObj if it is in its magazin
            // state.
            if(BulletEmmiterObj.state == BulletEmmiter.State.magazin)
            {
                BulletEmmiterObj.Unload();
            }

            GetComponent<AudioSource>().PlayOneShot(soundConnect);
            // ZaderjkaObj is re-checked only while the lower is not fully attached.
            if (LowerObj.state != m4a1Lower.State.attached)
            {
                ZaderjkaObj.trySetUp();
            }


        }
        /// <summary>
        /// Acts only from attached: it switches to attached_move and jumps to attachedBounds.
        /// </summary>
        public void Push()
        {
            if (state == State.attached)
            {
                AttachMove();
                this.transform.position = attachedBounds.transform.position;
            }
        }

        public void Attach()
        {
            state = State.attached;
            this.gameObject.transform.parent = attachedParent.transform;
            moveBoundsObj = attachedBounds;

            this.gameObject.transform.localEulerAngles = toAngle;
            // The rest point is the first child of attachedBounds, the same point the spring in
            // onUpdate returns to.
            this.gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
 
            if (LowerObj.state != m4a1Lower.State.attached)
            {
                ZaderjkaObj.trySetUp();
            }

        }

        /// <summary>
        /// Each transition returns at once, so at most one happens per call and the new state's
        /// checks wait for the next frame.
        /// </summary>
        private void CheckState()
        {
            if (state == State.detached)
            {
                // A free part enters attached_move when dragged toward positive z and the camera
                // test hits predetachedBounds.
                if (getLocalMoveDirection().z > 0 &&
                isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), this.gameObject.transform.position))
                {
                    AttachMove();
                    return;
                }

            }

            if (state == State.attached_move)
            {
                // Pulling the magazine out needs a drag toward positive x, the part at
                // predetachedBounds, and its rounded angle at toAngle.y.
                if (getLocalMoveDirection().x > 0 && predetachedBounds.transform.position == this.gameObject.transform.position)
                {
                    if (Mathf.Round(this.gameObject.transform.localEulerAngles.y) == toAngle.y )
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundRemove);
                        game.moveDetachingProgress(1);
                        return;
                    }
                }
            }
            if (state == State.attached_move)
            {
                // Seating needs a drag toward negative x at attachedBounds, and is followed by
                // ZashyolkaObj.PushOnce and attaching progress 7.
                if (getLocalMoveDirection().x < 0 && attachedBounds.transform.position == this.gameObject.transform.position)
                {
                    Attach();
                    ZashyolkaObj.PushOnce();
                    GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    game.moveAttachingProgress(7);
                    return;
                }
            }

            if (state == State.attached)
            {
                // From attached, dragging toward positive x to attachedBounds moves the magazine
                // to attached_move.
                if (getLocalMoveDirection().x > 0 && attachedBounds.transform.position == this.gameObject.transform.position)
                {
                    AttachMove();
                    ZashyolkaObj.PushOnce();
                }
            }


        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (state != State.detached)
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }
        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                if (state == State.detached)
                    freeMove(attachedParent.transform.localEulerAngles + parentsIntentAngle);
                else
                    deltaMove(toAngle);

                if (state == State.attached)
                {
                    // ZashyolkaObj.Push is called every frame that the attached magazine is held.
                    ZashyolkaObj.Push();
                }
            }
            else
            {
                if(state == State.attached)
                {
                    // Springs along -attachedParent.right at deltaTime times 10 until it is back
                    // at the rest point.
                    if(this.gameObject.transform.position != attachedBounds.transform.GetChild(0).transform.position)
                    springMove(-attachedParent.transform.right * Time.deltaTime * 10, toAngle);
                }
            }
            CheckState();
        }

    }
}
