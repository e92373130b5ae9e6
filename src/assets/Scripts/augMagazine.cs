/*
 * Drives a magazine through three states, attached, preattached and detached, and each state picks
 * the bounds object that limits its motion. Each frame onUpdate moves it by touch, freely when
 * detached and along its bounds otherwise. CheckState then reads its position and the local z sign
 * of the move direction to step between states, playing sounds, pushing the magazine lock through
 * augGameCtrl.instance and reporting attach or detach progress to game. When reloading on detach
 * is enabled, touching the reload object refills the bullets and resets the part to detached. The
 * bullet object gets its start, reset and per-frame calls from here.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class augMagazine : DetailController
    {
        public enum State
        {
            attached,
            preattached,
            detached
        }

        /// <summary>
        /// Also read by the magazine lock. It is changed only through Attach, PreAttach or Detach,
        /// which keeps moveBoundsObj in step with it.
        /// </summary>
        public State state;

        public GameObject DetachBounds;

        public GameObject AttachBounds;

        public augMagazineBullets MagazineBulletsObj;

        public bool isReloadOnDetach;

        public GameObject reloadObject;

        public GameObject respawnPoint;

        public AudioClip soundAttach;

        public AudioClip soundConnect;

        public AudioClip soundDisconnect;

        public AudioClip soundReload;

        public AudioClip soundDetach;

        public bool canConnect;

        public override void onStart()
        {
            base.onStart();
            this.MagazineBulletsObj.onStart();
        }

        public override void onAllDetach()
        {
            base.onAllDetach();
            // Physics is turned on while the magazine is detached and off when it is attached;
            // onTouchUp keeps it off in the two non-detached states.
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            this.Detach();
            this.transform.localEulerAngles = this.fromAngle;
            // After Detach switches to DetachBounds, the magazine is placed at the respawn point
            // with its starting rotation.
            this.transform.position = this.respawnPoint.transform.position;
            this.canConnect = false;
            this.MagazineBulletsObj.onAllDetach();
        }

        public override void onAllAttach()
        {
            base.onAllAttach();
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            this.Attach();
            this.transform.localEulerAngles = this.fromAngle;
            this.canConnect = false;
            this.MagazineBulletsObj.onAllAttach();
        }

        public override void OnCollision(Collision collision)
        {
            base.OnCollision(collision);
            if (this.isReloadOnDetach)
            {
                if (collision.gameObject == this.reloadObject)
                {
                    // ReloadAll returns false when the magazine is already at capacity, so nothing
                    // is reset and no sound plays then.
                    if (this.MagazineBulletsObj.ReloadAll())
                    {
                        this.onAllDetach();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundReload);
                    }
                }
            }
        }

        public void Attach()
        {
            this.state = State.attached;
            this.moveBoundsObj = this.AttachBounds;
            this.transform.localEulerAngles = this.fromAngle;
            this.transform.position = this.AttachBounds.transform.position;
            // Called so that the rigidbody turns kinematic, since the state is no longer detached.
            this.onTouchUp();
        }

        public void PreAttach()
        {
            // Only when leaving attached is the magazine nudged 30% along AttachBounds, any round
            // held by the emitter in its magazin state unloaded, and the disconnect sound played.
            if (this.state == State.attached)
            {
                this.setInCurrentBoundsPercentPosition(0.3f);
                if (augGameCtrl.instance.BulletEmmiterObj.state == augBulletEmmiter.State.magazin)
                {
                    augGameCtrl.instance.BulletEmmiterObj.Unload();
                }

                this.GetComponent<AudioSource>().PlayOneShot(this.soundDisconnect);
            }

            this.state = State.preattached;
            this.moveBoundsObj = this.AttachBounds;
        }

        public void Detach()
        {
            this.state = State.detached;
            this.moveBoundsObj = this.DetachBounds;
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (this.state != State.detached)
            {
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        private void CheckState()
        {
            if (this.state == State.attached)
            {
                // Moving in negative local z while past the start of the bounds releases it to
                // preattached and pushes the lock once.
                if (this.getLocalMoveDirection().z < 0 && this.getInCurrentBoundsPercentPosition() > 0)
                {
                    this.PreAttach();
                    augGameCtrl.instance.magazineLockObj.PushOnce();
                }
            }

            if (this.state == State.preattached)
            {
                // Below 25% of the attach bounds and moving in positive z, it seats: it becomes
                // attached, the lock is pushed and attach progress advances by 5.
                if (this.getInCurrentBoundsPercentPosition() < 0.25f)
                {
                    if (this.getLocalMoveDirection().z > 0)
                    {
                        this.Attach();
                        augGameCtrl.instance.magazineLockObj.PushOnce();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundAttach);
                        game.moveAttachingProgress(5);
                    }
                }

                // Unity's Vector3 == allows only a tiny tolerance, so the magazine must sit on the
                // first child of AttachBounds; moving back from there detaches it with detach
                // progress 1.
                if (this.transform.position == this.AttachBounds.transform.GetChild(0).transform.position)
                {
                    if (this.getLocalMoveDirection().z < 0)
                    {
                        this.Detach();
                        game.moveDetachingProgress(1);
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundDetach);
                    }
                }
            }

            if (this.state == State.detached)
            {
                if (this.getLocalMoveDirection().z > 0)
                {
                    // A detached magazine moving forward reconnects as preattached when
                    // isPointCollidesFromCamera reports its position over the collider of
                    // AttachBounds' first child.
                    if (this.isPointCollidesFromCamera(this.AttachBounds.transform.GetChild(0).GetComponent<Collider>(), this.gameObject.transform.position))
                    {
                        this.PreAttach();
                        this.GetComponent<AudioSource>().PlayOneShot(this.soundConnect);
                    }
                }
            }
        }

        public override void onUpdate()
        {
            base.onUpdate();
            // freeMove is used only when detached; in the other states motion goes through
            // deltaMove with fromAngle.
            if (this.touchedDown)
            {
                if (this.state == State.detached)
                {
                    this.freeMove(this.toAngle);
                }
                else
                {
                    this.deltaMove(this.fromAngle);
                }
            }

            // Runs after the move, so state changes see this frame's position and direction.
            this.CheckState();

            // The bullets update after CheckState, so they react to any unload PreAttach triggered
            // this frame.
            this.MagazineBulletsObj.onUpdate();
        }
    }
}
