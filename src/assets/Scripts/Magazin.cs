/*
 * Models a magazine with the same four-state insertion as Krishka but mirrored. It enters with a
 * +x/+z drag at fromAngle, seats when rotated back to fromAngle, and leaves with the angle at
 * toAngle. State changes drive the Zashyolka latch, which is open while rotating or held seated
 * and released otherwise. Entering rotation also empties a BulletEmmiter that is in magazin state.
 * A round count clamped to 0..30 is shown by two bullet objects, and touching reloadObject when
 * short refills it through a full detach.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Magazin : DetailController
    {
        public override void onStart()
        {
            base.onStart();
            // Overrides the inspector values at start: a full 30 rounds, with reload-on-contact
            // switched on.
            ammo_size = 30;
            isReloadOnDetach = true;
        }



        public Zashyolka ZashyolkaObj;
        public BulletEmmiter BulletEmmiterObj;
        public GameObject detachedBounds;
        public GameObject predetachedBounds;
        public GameObject reloadObject;

        public int ammo_size = 0;
        public bool isReloadOnDetach = false;

        public GameObject Bullet1Obj;
        public GameObject Bullet2Obj;

        public State state = State.attached;

        public AudioClip soundAttach;
        public AudioClip soundConnect;
        public AudioClip soundRemove;
        public AudioClip soundReload;

        public enum State
        {
            detached = 0,
            attached_move = 1,
            attached_rotate = 2,
            attached = 3
        }

        public override void onAllDetach()
        {
            Detach();

            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            // A full detach also refills the magazine to 30.
            reloadBullets(30);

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

            // Touching reloadObject while not full runs the whole onAllDetach: it detaches, hands
            // the body to physics and refills to 30.
            if (isReloadOnDetach && ammo_size < 30 && collision.gameObject == reloadObject)
            {
                onAllDetach();
                this.GetComponent<AudioSource>().PlayOneShot(soundReload);
            }
        }

        public void removeOneBullet()
        {
            // There is no clamp here; redrawBullets shows any value of 0 or less as empty.
            ammo_size--;
            redrawBullets();
        }

        public void reloadBullets(int bulletNumber)
        {
            // The count is clamped to 0..30, so reloadBullets(45) gives 30 and reloadBullets(-3)
            // gives 0.
            ammo_size = Mathf.Clamp(bulletNumber, 0, 30);
            redrawBullets();
        }

        /// <summary>
        /// Two visible rounds stand for the count: 2 or more shows both, 1 shows only Bullet1Obj,
        /// and 0 or less hides both.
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
            moveBoundsObj = detachedBounds;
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
            // Entering rotation opens the latch, unloads the emitter only if it is in magazin
            // state, and plays the connect sound.
            ZashyolkaObj.Open();


            if (BulletEmmiterObj.state == BulletEmmiter.State.magazin)
            {
                BulletEmmiterObj.Unload();
            }

            this.GetComponent<AudioSource>().PlayOneShot(soundConnect);
        }

        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = predetachedBounds;

            // Seats at fromAngle, where Krishka seats at toAngle. onTouchUp then sees attached and
            // makes the body kinematic.
            gameObject.transform.localEulerAngles = fromAngle;

            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
            onTouchUp();

            ZashyolkaObj.Release();

            game.moveAttachingProgress(9);
        }

        /// <summary>
        /// Every transition returns, so at most one state change happens per frame. Removal from
        /// attached_move needs a -x and -z drag, the part exactly on predetachedBounds, and the
        /// angle at toAngle.
        /// </summary>
        private void CheckState()
        {

            if (state == State.detached)
            {
                if (getLocalMoveDirection().x > 0
                    && getLocalMoveDirection().z > 0
                    && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {

                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        AttachMove();
                        return;
                    }

                }

            }

            if (state == State.attached_move)
            {
                if (getLocalMoveDirection().x < 0)
                {
                    if (getLocalMoveDirection().z < 0
                        && predetachedBounds.transform.position == gameObject.transform.position)
                    {

                        if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                        {

                            Detach();
                            this.GetComponent<AudioSource>().PlayOneShot(soundRemove);
                            return;
                        }

                    }
                }

                if (getLocalMoveDirection().x > 0
                    && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
                {
                    AttachRotate();
                    return;
                }

            }

            if (state == State.attached_rotate)
            {
                if (getLocalMoveDirection().x < 0)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y)
                    {
                        AttachMove();
                        return;
                    }
                }
                // Rotating back to fromAngle locks the magazine in and plays the attach sound.
                if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                {
                    Attach();
                    this.GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    return;
                }
            }

            if (state == State.attached)
            {
                // Turning more than 10 degrees past fromAngle unseats it: with fromAngle.y = 0, y
                // = 10.5 unseats it and 9.5 stays.
                if (gameObject.transform.localEulerAngles.y > fromAngle.y + 10)
                {
                    AttachRotate();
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
                }
                else if (state == State.attached_move)
                {
                    deltaMove(toAngle);
                }
                else
                {
                    Rotate();
                }

                // Holding a seated magazine keeps the latch open every frame; letting go releases
                // the latch while the magazine springs back to fromAngle.
                if (state == State.attached)
                {
                    ZashyolkaObj.Open();
                }
            }
            else
            {
                if (state == State.attached)
                {
                    SpringRotate(720 * Time.deltaTime, fromAngle);
                    ZashyolkaObj.Release();
                }

            }


            CheckState();


        }
    }
}
