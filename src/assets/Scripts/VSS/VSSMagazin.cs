/*
 * Drives a magazine through four states: detached, attached_move along the predetachedBounds
 * track, attached_rotate while it is swung into place, and attached. Each frame onUpdate moves,
 * rotates or springs the magazine by state and touch, then CheckState makes at most one state
 * change and returns. Every state change also drives the Zashyolka latch, and entering
 * attached_rotate unloads the BulletEmmiter if it is loaded from the magazine. The magazine keeps
 * an ammo count and shows it through two bullet objects. Touching reloadObject while the magazine
 * is detachable and not full refills it by way of onAllDetach.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class VSSMagazin : DetailController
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
        public GameObject reloadObject;
        public GameObject Bullet1Obj;
        public GameObject Bullet2Obj;

        /// <summary>
        /// Current cartridge count; it is shown through two bullet objects, so any value above 1
        /// looks the same.
        /// </summary>
        public int ammo_size;
        public int max_ammo_size;

        /// <summary>
        /// Allows a reload from contact with reloadObject; onStart sets it to true whatever the
        /// inspector holds.
        /// </summary>
        public bool isReloadOnDetach;
        private VSSZashyolka ZashyolkaObj;
        private BulletEmmiter BulletEmmiterObj;

        public State state = State.attached;

        // sound
        public AudioClip soundAttach;
        public AudioClip soundConnect;
        public AudioClip soundRemove;
        public AudioClip soundReload;

        public override void onStart()
        {
            base.onStart();
            ZashyolkaObj = ((VSSGameController)game).Zashyolka;
            BulletEmmiterObj = ((VSSGameController)game).BulletEmmiter;
            // A new session starts with a full magazine.
            ammo_size = max_ammo_size;
            isReloadOnDetach = true;
        }

        public override void onAllDetach()
        {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            // Every full disassembly refills the magazine, and the collision reload depends on
            // this.
            reloadBullets(max_ammo_size);
            base.onAllDetach();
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
            // The collision reloads only when the magazine is short, so touching reloadObject
            // while full plays no sound.
            if (isReloadOnDetach
                    && ammo_size < max_ammo_size
                    && collision.gameObject == reloadObject)
            {
                onAllDetach();
                GetComponent<AudioSource>().PlayOneShot(soundReload);
            }
        }

        public void removeOneBullet()
        {
            // There is no lower bound here; redrawBullets shows any value of zero or below as
            // empty.
            ammo_size--;
            redrawBullets();
        }

        public void reloadBullets(int bulletNumber)
        {
            // Out-of-range requests are clamped: with max_ammo_size 10, reloadBullets(15) gives 10
            // and reloadBullets(-2) gives 0.
            ammo_size = Mathf.Clamp(bulletNumber, 0, max_ammo_size);
            redrawBullets();
        }

        private void redrawBullets()
        {
            // 0 or below hides both bullets, 1 shows the first only, 2 or more shows both.
            if (ammo_size > 0)
            {
                Bullet1Obj.SetActive(true);
                if (ammo_size > 1)
                {
                    Bullet2Obj.SetActive(true);
                } else
                {
                    Bullet2Obj.SetActive(false);
                }
            } else
            {
                Bullet1Obj.SetActive(false);
                Bullet2Obj.SetActive(false);
            }
        }

        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
            // The latch is released in every state except attached_rotate, where AttachRotate
            // opens it.
            ZashyolkaObj.Release();
            game.moveDetachingProgress(1);
        }
        public void AttachMove()
        {
            state = State.attached_move;
            moveBoundsObj = predetachedBounds;
            ZashyolkaObj.Release();
        }
        public void AttachRotate()
        {
            state = State.attached_rotate;
            moveBoundsObj = predetachedBounds;
            ZashyolkaObj.Open();
            if (BulletEmmiterObj.state == BulletEmmiter.State.magazin)
            {
                // The emitter is unloaded only while its state is magazin, so a round in any other
                // emitter state is left as it is.
                BulletEmmiterObj.Unload();
            }
            GetComponent<AudioSource>().PlayOneShot(soundConnect);
        }
        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = predetachedBounds;
            gameObject.transform.localEulerAngles = fromAngle;
            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
            // The state is already attached here, so onTouchUp only makes the rigidbody kinematic.
            onTouchUp();
            ZashyolkaObj.Release();
            game.moveAttachingProgress(13);
        }

        /// <summary>
        /// Each transition ends with return, so at most one state change happens per frame even
        /// though the blocks are plain ifs.
        /// </summary>
        private void CheckState()
        {
            if (state == State.detached) // пролёт из детача в предаттач1
            {
                // Entering the track needs motion toward positive local x and positive local z, a
                // hit on the predetachedBounds collider as seen from the camera, and the magazine
                // at fromAngle.
                if (getLocalMoveDirection().x > 0f
                    && getLocalMoveDirection().z > 0f
                    && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        AttachMove();
                        return;
                    }
                }
            }

            if (state == State.attached_move) // пролёт из прервый и вторую стадию предаттача и обратно
            {
                if (getLocalMoveDirection().x < 0f
                    && getLocalMoveDirection().z < 0f
                    && predetachedBounds.transform.position == gameObject.transform.position)
                {
                    // The magazine leaves the track at the entry end only while held at toAngle,
                    // the angle deltaMove keeps on the track.
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundRemove);
                        return;
                    }
                }
            }

            if (state == State.attached_move) // засечка на первой стадии предаттача для второй
            {
                // Reaching the inner end toward positive x starts the swing at any angle, and
                // AttachRotate plays the connect clip.
                if (getLocalMoveDirection().x > 0f && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
                {
                    AttachRotate();
                    return;
                }
            }

            if (state == State.attached_rotate) // срыв из второй стадии обратно в первую
            {
                if (getLocalMoveDirection().x < 0f)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                    {
                        AttachMove();
                        return;
                    }
                }
            }

            if (state == State.attached_rotate) // вставлен
            {
                // The magazine seats as soon as its rounded y reaches fromAngle, with no direction
                // needed.
                if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                {
                    Attach();
                    GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    return;
                }
            }

            if (state == State.attached) // попытка отвести рукой на пру1
            {
                // If fromAngle.y is 0, turning the seated magazine past 3 degrees sends it back
                // into attached_rotate, which opens the latch.
                if (gameObject.transform.localEulerAngles.y > fromAngle.y + 3)
                {
                    AttachRotate();
                }
            }
        }

        public override void onTouchUp()
        {
            base.onTouchUp();

            // Letting go anywhere but seated drops the magazine back to detached.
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
                    freeMove(fromAngle);
                } else if (state == State.attached_move)
                {
                    deltaMove(toAngle);
                } else
                {
                    // This covers both attached_rotate and attached, so a seated magazine can be
                    // turned out by hand.
                    Rotate();
                }
                if (state == State.attached)
                {
                    // The latch is held open for as long as a seated magazine is touched.
                    ZashyolkaObj.Open();
                }
            } else
            {
                if (state == State.attached)
                {
                    // On release, a seated magazine springs back to fromAngle and the latch closes
                    // again.
                    SpringRotate(720f * Time.deltaTime, fromAngle);
                    ZashyolkaObj.Release();
                }
            }

            CheckState();
        }
    }
}
