/*
 * Glock 17 magazine with three states. When detached it is free with physics on; attached_move
 * lets it move between predetachedBounds and attachedBounds; attached locks it at the first child
 * of attachedBounds. Each frame it updates its follower, moves with the touch and runs CheckState,
 * which turns drags along local z into state changes. Pushing inward locks it, pressing
 * magazineLockObj and adding assembly progress. Pulling it out to predetachedBounds releases it
 * and adds disassembly progress. Touching reloadObject while not full refills it and respawns it
 * detached.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Glock17_magazine : DetailController
    {
        public enum State
        {
            detached, attached_move, attached
        }

        public State state = State.attached;

        public GameObject detachedBounds;
        public GameObject predetachedBounds;
        public GameObject attachedBounds;

        public int MAX_AMMO = 17;
        /// <summary>
        /// Rounds left, kept within 0..MAX_AMMO by removeOneBullet and reloadBullets.
        /// </summary>
        public int ammo_size;
        public bool isReloadOnDetach;

        public AudioClip soundClipIn1;
        public AudioClip soundClipIn2;
        public AudioClip soundClipOut1;
        public AudioClip soundClipOut2;
        public AudioClip soundReload;

        public GameObject respawnPoint;
        public GameObject reloadObject;

        public Glock17_follower objPodavatel;

        private Glock17_MagazineLock magazineLockObj;
        private Glock17_slideStoper slideStoperObj;
        private Glock17_bulletEmmiter BulletEmmiterObj;

        override public void onStart()
        {
            base.onStart();

            // The follower is started from here, and its per-frame update also comes from onUpdate
            // here.
            objPodavatel.onStart();

            // Set on every start, whatever value the Inspector holds.
            isReloadOnDetach = true;

            magazineLockObj = ((Glock17GameController)game).magazineLockObj;
            slideStoperObj = ((Glock17GameController)game).slideStoperObj;
            BulletEmmiterObj = ((Glock17GameController)game).bulletEmmiterObj;
        }

        override public void onAllDetach()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            reloadBullets(MAX_AMMO);
            base.onAllDetach();
            // The angle and respawn point are applied after base.onAllDetach has run.
            transform.localEulerAngles = fromAngle;
            transform.position = respawnPoint.transform.position;
        }

        override public void onAllAttach()
        {
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }

        public override void OnCollision(Collision collision)
        {
            base.OnCollision(collision);

            // A full magazine (ammo_size equal to MAX_AMMO) ignores the reload object.
            if (isReloadOnDetach && ammo_size < MAX_AMMO && collision.gameObject == reloadObject)
            {
                onAllDetach();
                GetComponent<AudioSource>().PlayOneShot(soundReload);
            }
        }

        public void removeOneBullet()
        {
            // Clamped after the decrement, so an empty magazine stays at 0, while the follower
            // still starts a moveUp step.
            ammo_size--;
            ammo_size = Mathf.Clamp(ammo_size, 0, MAX_AMMO);
            objPodavatel.moveUp();
        }

        public void reloadBullets(int bulletNumber)
        {
            ammo_size = Mathf.Clamp(bulletNumber, 0, MAX_AMMO);
            objPodavatel.Reload(ammo_size);
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            // Only the first Collider is toggled: it is on while detached or moving and off once
            // attached.
            gameObject.GetComponents<Collider>()[0].enabled = true;
        }

        public void AttachMove()
        {
            state = State.attached_move;
            moveBoundsObj = predetachedBounds;

            // If the emitter is in its magazin state, Unload is called on it before the slide stop
            // is set up.
            if (BulletEmmiterObj.state == BulletEmmiter.State.magazin)
            {
                BulletEmmiterObj.Unload();
            }

            slideStoperObj.setUpZaderjka();
            gameObject.GetComponents<Collider>()[0].enabled = true;
        }

        public void Push()
        {
            if (state == State.attached)
            {
                AttachMove();
                // Push jumps straight to attachedBounds, the locking end of the attached_move
                // range, where a further drag either locks the magazine again or pulls it out.
                transform.position = attachedBounds.transform.position;
                GetComponent<AudioSource>().PlayOneShot(soundClipOut1);
            }
        }

        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            transform.localEulerAngles = toAngle;
            // Locked at the first child of attachedBounds; CheckState uses that child to tell a
            // locked magazine from one being pulled.
            transform.position = attachedBounds.transform.GetChild(0).transform.position;

            slideStoperObj.setUpZaderjka();
            // Runs the touch-up handling so the now-attached magazine turns kinematic.
            onTouchUp();
            gameObject.GetComponents<Collider>()[0].enabled = false;
        }

        private void CheckState()
        {
            if (state == State.detached)
            {
                // Only a drag in local +z, with the magazine reported over the predetached
                // collider, catches a loose magazine.
                if ((getLocalMoveDirection().z > 0) && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), transform.position))
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundClipIn1);
                }
            }
            else if (state == State.attached_move)
            {
                // Leaving and locking both need an exact position at one end plus a drag in the
                // matching z direction; between the ends, nothing changes.
                if ((getLocalMoveDirection().z < 0) && (predetachedBounds.transform.position == transform.position))
                {
                    Detach();
                    GetComponent<AudioSource>().PlayOneShot(soundClipOut2);
                    ((Glock17GameController)game).moveDetachingProgress(1);
                }
                else if ((getLocalMoveDirection().z > 0) && (attachedBounds.transform.position == transform.position))
                {
                    Attach();
                    magazineLockObj.PushOnce();
                    GetComponent<AudioSource>().PlayOneShot(soundClipIn2);
                    ((Glock17GameController)game).moveAttachingProgress(4);
                }
            }
            else if (state == State.attached)
            {
                // A −z drag that has moved the magazine off the locked child unlocks it and calls
                // magazineLockObj.PushOnce.
                if ((getLocalMoveDirection().z < 0) && (transform.position != attachedBounds.transform.GetChild(0).transform.position))
                {
                    AttachMove();
                    magazineLockObj.PushOnce();
                    GetComponent<AudioSource>().PlayOneShot(soundClipOut1);
                }
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        override public void onUpdate()
        {
            base.onUpdate();

            // The follower is updated every frame, attached or not, so its bullets keep easing
            // after a round is removed.
            objPodavatel.onUpdate(ammo_size);

            // No spring-back call is made while the magazine is not touched.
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

            CheckState();
        }
    }
}
