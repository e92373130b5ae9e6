/*
 * Handles the pp19 receiver closer as three states: attached (closed and locked), opened (turned
 * on its axis) and detached (loose). onUpdate rotates or freely moves the part while it is held,
 * and springs it back to toAngle when it is attached and released. CheckState then reads the local
 * y angle and drag direction to switch state. Closing again requires the pp19 recoil spring to be
 * attached, checked through pp19GameCtrl.instance.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19RecieverCloser : DetailController
    {
        public State state = State.attached;
        public enum State
        {
            detached,
            opened,
            attached
        }
        public GameObject detachedBounds;
        public GameObject predetachedBounds;
        public AudioClip soundAttach;
        public AudioClip soundDetach;
        public AudioClip soundOpen;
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
        public void Detach()
        {
            state = State.detached;
            moveBoundsObj = detachedBounds;
        }
        public void Open()
        {
            state = State.opened;
            moveBoundsObj = predetachedBounds;
        }
        public void Attach()
        {
            state = State.attached;
            moveBoundsObj = predetachedBounds;
            gameObject.transform.localEulerAngles = toAngle;
            // Snaps the part to the first child of predetachedBounds, which is its closed
            // position.
            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
        }
        void CheckState()
        {
            if (state == State.attached)
            {
                // Opens once the part turns more than 2 degrees below toAngle.y; with toAngle.y =
                // 90, a reading of 87.9 opens it.
                if (touchedDown && gameObject.transform.localEulerAngles.y < toAngle.y - 2)
                {
                    Open();
                    GetComponent<AudioSource>().PlayOneShot(soundOpen);
                }
            }
            else if (state == State.opened)
            {
                // Mathf.Round of localEulerAngles.y, which Unity reports in the range 0–360, must
                // equal the stored angle exactly, so these tests can match only when toAngle.y and
                // fromAngle.y are whole numbers in that range; 89.6 rounds to 90 and matches 90.
                // This test also runs while the part is not held.
                if (Mathf.Round(gameObject.transform.localEulerAngles.y) == toAngle.y && pp19GameCtrl.instance.pp19RecoilObj.state == pp19RecoilSpring.State.attached)
                {
                    Attach();
                    GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    game.moveAttachingProgress(4);
                }
                else if (getLocalMoveDirection().x > 0 && Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                {
                    Detach();
                    GetComponent<AudioSource>().PlayOneShot(soundDetach);
                    game.moveDetachingProgress(4);
                }
            }
            else if (state == State.detached)
            {
                // A loose closer returns to opened only when pushed toward -x with its position
                // inside the predetachedBounds collider and its rounded y at fromAngle.y; no sound
                // plays for this step.
                if (getLocalMoveDirection().x < 0 && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.y) == fromAngle.y)
                    {
                        Open();
                    }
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
                else
                {
                    Rotate();
                }
            }
            else if (state == State.attached)
            {
                SpringRotate(720 * Time.deltaTime, toAngle);
            }
            CheckState();
        }
    }
}
