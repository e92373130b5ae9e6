/*
 * Moves a removable part between detached, attached_move and attached, giving each state its own
 * bounds object as moveBoundsObj. Each onUpdate first updates objPodavatel and moves the part by
 * drag (freely when detached, along toAngle otherwise). CheckState then switches state from the
 * drag direction and position, plays sounds, and places objPodavatel either by ammo count or by
 * objZaderjka. ammo_size is kept within 0..MAX_AMMO and shown by toggling the bullets objects.
 * Touching reloadObject while not full refills through onAllDetach, which also returns the part to
 * respawnPoint.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class APS_magazin : DetailController
    {
        public GameObject detachedBounds;
        public GameObject predetachedBounds;        
        public GameObject attachedBounds;
        public int ammo_size;
        public bool isReloadOnDetach;

        public AudioClip soundClipIn1;
        public AudioClip soundClipIn2;
        public AudioClip soundClipOut1;
        public AudioClip soundClipOut2;
        public AudioClip soundReload;
        
        public GameObject respawnPoint;
        public GameObject reloadObject;

        /// <summary>
        /// Bounds ammo_size and sets how many bullets entries redrawBullets indexes, so bullets
        /// must hold at least MAX_AMMO elements.
        /// </summary>
        public int MAX_AMMO = 20;
        protected APS_zaderjka objZaderjka;
        protected APS_zashelka objZashelka;
        protected APS_zatvor objZatvor;
        public APS_podavatel objPodavatel;
        public GameObject[] bullets;
        public State state = State.attached;
        protected APS_BulletEmmiter BulletEmmiterObj;
        public GameObject ZatvorBulletPusherPoint;

        public enum State
        {
            detached = 0,
            attached_move = 1,
            attached = 2            
        }

        

        public override void onStart()
        {
            base.onStart();
            objPodavatel.onStart();
            // Forced to true here regardless of any inspector value.
            isReloadOnDetach = true;
            objZaderjka = ((APSGameController)game).objZaderjka;
            objZashelka = ((APSGameController)game).objZashelka;
            objZatvor = ((APSGameController)game).objZatvor;
            BulletEmmiterObj = ((APSGameController)game).BulletEmmiterObj;
        }

        /// <summary>
        /// Steps run in this order: Detach enables the collider, the rigidbody becomes
        /// non-kinematic, and bullets refill to MAX_AMMO. Rotation and position are reset to
        /// fromAngle and respawnPoint only after the base handler.
        /// </summary>
        public override void onAllDetach()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            reloadBullets(MAX_AMMO);
            base.onAllDetach();
            transform.localEulerAngles = fromAngle;
            transform.position = respawnPoint.transform.position;
        }

        public override void onAllAttach()
        {
            Attach();
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            base.onAllAttach();
            checkPodavatelPushed();
        }

        public override void OnCollision(Collision collision)
        {
            
            base.OnCollision(collision);
            // A full magazine touching reloadObject does nothing, because ammo_size must be below
            // MAX_AMMO.
            if (isReloadOnDetach && ammo_size < MAX_AMMO && collision.gameObject == reloadObject)
            {
                onAllDetach();
                GetComponent<AudioSource>().PlayOneShot(soundReload);
            }
        }

        public void removeOneBullet()
        {
            ammo_size--;
            // Clamping keeps removal from empty at 0 and addition at full at MAX_AMMO.
            ammo_size = Mathf.Clamp(ammo_size, 0, MAX_AMMO);
            redrawBullets();
        }

        public void addOneBullet()
        {
            ammo_size++;
            ammo_size = Mathf.Clamp(ammo_size, 0, MAX_AMMO);
            redrawBullets();
        }
        

        public void reloadBullets(int bulletNumber)
        {
            ammo_size = Mathf.Clamp(bulletNumber, 0, MAX_AMMO);
            redrawBullets();
        }

        protected void redrawBullets()
        {
            // Every bullet is hidden first, then the first ammo_size entries are shown; e.g.
            // ammo_size 3 shows bullets[0] to bullets[2], and entries past MAX_AMMO stay hidden.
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
            gameObject.GetComponents<Collider>()[0].enabled = true;
        }

        public void AttachMove()
        {
            state = State.attached_move;
            moveBoundsObj = predetachedBounds;
            
            // A round held by the BulletEmmiter in its magazin state is unloaded back into this
            // part as one bullet, clamped at MAX_AMMO.
            if (BulletEmmiterObj.state == APS_BulletEmmiter.State.magazin)
            {
                BulletEmmiterObj.Unload();
                addOneBullet();
            }
            gameObject.GetComponents<Collider>()[0].enabled = true;
            objZaderjka.setUpZaderjka();
        }

        /// <summary>
        /// Acts only from attached, and places the part at attachedBounds' own position rather than
        /// at the first child that Attach uses.
        /// </summary>
        public void Push()
        {
            if (state == State.attached){
                AttachMove();
                transform.position = attachedBounds.transform.position;       
                gameObject.GetComponents<Collider>()[0].enabled = true;
            }            
        }

       
        /// <summary>
        /// The attached position is attachedBounds' first child. objZaderjka is re-evaluated and
        /// the touch is ended with onTouchUp before the first collider is disabled and progress
        /// step 4 is reported.
        /// </summary>
        public virtual void Attach()
        {
            state = State.attached;
            moveBoundsObj = attachedBounds;
           
            gameObject.transform.localEulerAngles = toAngle;            
                        
            gameObject.transform.position = attachedBounds.transform.GetChild(0).transform.position;
                        
            objZaderjka.setUpZaderjka();
            onTouchUp();

            gameObject.GetComponents<Collider>()[0].enabled = false;
            ((APSGameController)game).moveAttachingProgress(4);
        }      

        protected void CheckState()
        {
            if (state == State.detached)
            {
                // Entering needs movement with positive local z and the position inside
                // predetachedBounds' collider as seen from the camera.
                if (getLocalMoveDirection().z > 0 && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundClipIn1);
                }
            }
            else if (state == State.attached_move)
            {
                // attached_move is left only at an endpoint: back at predetachedBounds while
                // moving with negative z detaches, and at attachedBounds while moving with
                // positive z attaches. Unity's Vector3 == allows only a tiny tolerance, so the
                // part has to actually reach the end.
                if (getLocalMoveDirection().z < 0 && predetachedBounds.transform.position == gameObject.transform.position)
                {
                    Detach();
                    GetComponent<AudioSource>().PlayOneShot(soundClipOut2);
                    ((APSGameController)game).moveDetachingProgress(1);
                }

                if (getLocalMoveDirection().z > 0 && attachedBounds.transform.position == gameObject.transform.position)
                {
                    Attach();
                    objZashelka.PushOnce();
                    GetComponent<AudioSource>().PlayOneShot(soundClipIn2);
                    checkPodavatelPushed();
                }
            } else if (state == State.attached)
            {
                // Dragging back with negative z, once the part's own first child no longer sits at
                // attachedBounds, returns it to attached_move.
                if (getLocalMoveDirection().z < 0 && attachedBounds.transform.position != gameObject.transform.GetChild(0).transform.position)
                {
                    AttachMove();
                    objZashelka.PushOnce();
                    checkPodavatelPushed();
                    GetComponent<AudioSource>().PlayOneShot(soundClipOut1);
                }
            }
            // An empty attached magazine lets objPodavatel follow objZaderjka; in every other case
            // it sits at the slot for ammo_size, including a detached empty one at slot 0.
            if (ammo_size == 0 && state == State.attached)
            {
                objPodavatel.moveByZaderjka();
            }
            else
            {
                objPodavatel.moveByBullets(ammo_size);
                
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();
            // After release, the part stays physics-driven only when detached.
            if (state != State.detached)
            {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }


        public void checkPodavatelPushed()
        {
            // Unless both the zatvor and this part are attached, objPodavatel is pushed up. When
            // both are, it is pushed down if the BulletEmmiter is in magazin, or if the relative x
            // of ZatvorBulletPusherPoint to magazinBounds' first child is not positive.
            if (objZatvor.state == APS_zatvor.State.attached && state == State.attached)
            {
                if (BulletEmmiterObj.state == APS_BulletEmmiter.State.magazin)
                {
                    objPodavatel.PushDown();
                }
                else
                {
                    if (getLocalRelativePosition(BulletEmmiterObj.magazinBounds.transform.GetChild(0).transform.position, ZatvorBulletPusherPoint.transform.position).x > 0)
                    {
                        objPodavatel.PushUp();
                    }
                    else
                    {
                        objPodavatel.PushDown();
                    }
                }
            }
            else
            {
                objPodavatel.PushUp();
            }
        }
        


        public override void onUpdate()
        {
            base.onUpdate();
            
            objPodavatel.onUpdate();

            // Movement is applied before CheckState, so the transitions read this frame's position
            // and direction.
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
