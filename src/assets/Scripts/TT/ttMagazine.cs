/*
 * Models a detachable magazine: its ammo count, the visible bullet objects and its movement
 * between detached, attached_move and attached states. onUpdate first updates the follower with
 * the ammo count, then moves the magazine by touch, then CheckState switches states from position
 * and move direction and decides whether the follower rests on the slide stop or on the bullets.
 * Attaching and detaching work together with the magazine lock, the slide stop and the bullet
 * emitter, and touching reloadObject respawns and refills the magazine.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ttMagazine : DetailController
    {
        public GameObject detachedBounds;
        public GameObject predetachedBounds;

        public GameObject attachedBounds;
        /// <summary>
        /// Current round count; removeOneBullet and reloadBullets clamp it to 0..MAX_AMMO.
        /// </summary>
        public int ammo_size;
        public int MAX_AMMO = 8;
        public bool isReloadOnDetach;


        public AudioClip soundClipIn1;
        public AudioClip soundClipIn2;
        public AudioClip soundClipOut1;
        public AudioClip soundClipOut2;
        public AudioClip soundReload;

        public GameObject respawnPoint; 

        public GameObject reloadObject;


        private ttMagazineLock magazinLockObj;
        private ttSlideStop slideStopObj;
        public ttFollower followerObj;

        /// <summary>
        /// Needs at least MAX_AMMO entries, since redrawBullets indexes 0 to MAX_AMMO-1; entry i
        /// shows while i is below ammo_size, so index ammo_size-1 is the top round.
        /// </summary>
        public GameObject[] bullets;

        private ttBulletEmmiter BulletEmmiterObj;


        public State state = State.attached;
 
        public enum State
        {
            detached, attached_move, attached
        }



        public override void onStart()
        {
            base.onStart();

            // Forced on at start whatever the inspector holds.
            isReloadOnDetach = true;

            followerObj.onStart();

            magazinLockObj = ((ttGameCtrl)game).magazineLockObj;
            slideStopObj = ((ttGameCtrl)game).slideStopObj;

            BulletEmmiterObj = ((ttGameCtrl)game).BulletEmmiterObj;

        }

        /// <summary>
        /// Full reset: physics on, angle back to fromAngle, moved to the respawn point and refilled
        /// to MAX_AMMO.
        /// </summary>
        public override void onAllDetach()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
            transform.localEulerAngles = fromAngle;
            transform.position = respawnPoint.transform.position;
            reloadBullets(MAX_AMMO);
        }

        public override void onAllAttach()
        {
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
        }



        public override void OnCollision(Collision collision)
        {
            base.OnCollision(collision);

            // Only a magazine that is not full is refilled; a full one touches reloadObject with
            // no effect.
            if (isReloadOnDetach && ammo_size < MAX_AMMO)
            {
                if (collision.gameObject == reloadObject)
                {
                    onAllDetach();
                    GetComponent<AudioSource>().PlayOneShot(soundReload);
                }
            }
        }



        public void removeOneBullet()
        {
           
            ammo_size--;
            // The clamp stops the count going negative: 0 becomes -1 and is clamped back to 0.
            ammo_size = Mathf.Clamp(ammo_size, 0, MAX_AMMO);
            redrawBullets();
 

  
        }

        public void hideUpperBullet(bool doHide)
        {
          
            if (doHide)
            {
                bullets[ammo_size - 1].SetActive(false);               
            }
        }



        public void reloadBullets(int bulletNumber)
        {
            // E.g. with MAX_AMMO 8, a request for 10 gives 8 and -3 gives 0; the follower is told
            // the clamped count.
            ammo_size = Mathf.Clamp(bulletNumber, 0, MAX_AMMO);
            redrawBullets();
            followerObj.Reload(ammo_size);
    
        }


        protected void redrawBullets()
        {
            // Hides every entry first, including any beyond MAX_AMMO, then shows only the first
            // ammo_size.
            foreach (GameObject bullet in bullets)
            {
                bullet.SetActive(false);
            }

            for (int i = 0; i < MAX_AMMO; i++)
            {
                bullets[i].SetActive(i < ammo_size);
                
            }

      

        }


        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            gameObject.GetComponent<MeshCollider>().enabled = true;
        }

        public void AttachMove()
        {
            state = State.attached_move;
  
            moveBoundsObj = predetachedBounds;
            // A round the emitter is holding in its magazine state is unloaded and the top bullet
            // shown again, so pulling the magazine does not lose it.
            if (BulletEmmiterObj.state == ttBulletEmmiter.State.magazin)
            {
                BulletEmmiterObj.Unload();
                bullets[ammo_size - 1].SetActive(true);
            }
            slideStopObj.setUpStoper();

            gameObject.GetComponent<MeshCollider>().enabled = true;
        }


        /// <summary>
        /// Unlatches the magazine; only a latched one reacts, and it jumps from its seat to the
        /// attachedBounds position to begin travel.
        /// </summary>
        public void Push()
        {
            if (state == State.attached)
            {
                AttachMove();
                transform.position = attachedBounds.transform.position;
                gameObject.GetComponent<MeshCollider>().enabled = true;
                GetComponent<AudioSource>().PlayOneShot(soundClipOut1);
            }
        }
 

        public virtual void Attach()
        {
            state = State.attached;  
            moveBoundsObj = attachedBounds;
            gameObject.transform.localEulerAngles = toAngle;
            // The latched seat is the first child of attachedBounds, while travel in attached_move
            // ends at attachedBounds itself.
            gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
            slideStopObj.setUpStoper();

            // Ends the drag so the latched magazine becomes kinematic.
            onTouchUp();
            gameObject.GetComponent<MeshCollider>().enabled = false;
        }
        

        protected void CheckState()
        {
            if (state == State.detached)
            {
                // A detached magazine enters travel when, seen from the camera, it overlaps the
                // predetachedBounds collider while moving in +z.
                if ((getLocalMoveDirection().z > 0f) && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), transform.position))
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundClipIn1);
                }
            }
            else if (state == State.attached_move)
            {
                // Reaching the predetached end in -z frees the magazine and adds 1 to detaching
                // progress; reaching the attachedBounds end in +z latches it, pushes the lock and
                // adds 7 to attaching progress.
                if ((getLocalMoveDirection().z < 0f) && predetachedBounds.transform.position == gameObject.transform.position)
                {

                    Detach();
                    ((ttGameCtrl)game).moveDetachingProgress(1);

                    GetComponent<AudioSource>().PlayOneShot(soundClipOut2);
                }

                if ((getLocalMoveDirection().z > 0f) && attachedBounds.transform.position == gameObject.transform.position)
                {
                    Attach();
                    magazinLockObj.PushOnce();
                    GetComponent<AudioSource>().PlayOneShot(soundClipIn2);
                    ((ttGameCtrl)game).moveAttachingProgress(7);
                }
            }
            else if (state == State.attached)
            {
                // Pulling in -z while the magazine's first child is away from the attachedBounds
                // position unlatches it.
                if ((getLocalMoveDirection().z < 0f) && attachedBounds.transform.position != gameObject.transform.GetChild(0).transform.position)
                {

                    AttachMove();
                    magazinLockObj.PushOnce();
                    GetComponent<AudioSource>().PlayOneShot(soundClipOut1);
                }

              
            }


            // An empty latched magazine with the slide stop in a magazine state lets the slide
            // stop position the follower; in every other case the bullet count does.
            if (ammo_size == 0 && state == State.attached && (slideStopObj.state == ttSlideStop.State.not_pushed_by_mag || slideStopObj.state == ttSlideStop.State.pushed_by_mag))
            {
                followerObj.moveBySlideStop();
            }
            else
            {
                followerObj.moveByBullets(ammo_size);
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

        public override void onUpdate()
        {
            base.onUpdate();

            followerObj.onUpdate(ammo_size);
   
            // No spring is applied on release, so the magazine stays where it was left.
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
