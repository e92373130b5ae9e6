/*
 * Drives one muzzle device, either the flame arrestor or the silencer, as the player drags it
 * through three states: off the weapon, sliding on the muzzle, and locked on. Both devices share
 * this class and fetch each other from the game controller in onStart, so one can slide onto the
 * muzzle only while the other is off. Each frame, onUpdate moves or turns the part according to
 * its state and whether it is touched. CheckState then changes state from the drag direction, the
 * position and the twist angle. Only the arrestor reports its removal and fitting to the game's
 * step counter.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74UDulnik : DetailController {
        public enum State {detached, attached_move, attached};
        public GameObject detachedBounds;
        public GameObject predetachedBounds;
        public State state = State.attached;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public AudioClip soundAttach;
        public AudioClip soundDetach;

        /// <summary>
        /// Both are filled in onStart by casting the game to AKS74UGameController, so a game of any
        /// other type makes that cast throw.
        /// </summary>
        private AKS74UDulnik ArrestorObj;
        private AKS74UDulnik SilencerObj;

        public override void onStart() {
            base.onStart();
            ArrestorObj = ((AKS74UGameController)game).ArrestorObj;
            SilencerObj = ((AKS74UGameController)game).SilencerObj;
        }

        public override void onAllDetach() {
            Detach();
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            base.onAllDetach();
        }

        public override void onAllAttach() {
            // Returning everything to the fitted state puts only the arrestor on the muzzle,
            // turned back to fromAngle. The silencer is taken off and left to physics.
            if (this == ArrestorObj) {
                Attach();
                gameObject.transform.localEulerAngles = fromAngle;
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
            else {
                Detach();
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
            }
            base.onAllAttach();
        }

        public void Detach() {
            state = State.detached;
            moveBoundsObj = detachedBounds;

            if (this == ArrestorObj) {
                // Reported as detaching step 3, also when onAllDetach runs. The controller shifts
                // only steps of 5 and above, so 3 reaches the base unchanged.
                game.moveDetachingProgress(3);
            }
        }

        public void AttachMove() {
            state = State.attached_move;
            moveBoundsObj = predetachedBounds;
        }

        public void Attach() {
            state = State.attached;
            moveBoundsObj = predetachedBounds;
            // Snaps the part to the first child of the sliding bounds, the same point CheckState
            // compares against before attaching. onTouchUp then makes the body kinematic, because
            // the state is already attached.
            gameObject.transform.position = predetachedBounds.transform.GetChild(0).transform.position;
            onTouchUp();

            if (this == ArrestorObj) {
                // Reported as attaching step 7. The controller shifts only steps of 9 and above,
                // so 7 passes through unchanged.
                game.moveAttachingProgress(7);
            }
        }

        void CheckState()
        {
            // The three state blocks are not exclusive. A change made by one block is seen by the
            // blocks after it in the same call.
            if (state == State.detached)
            {
                if (getLocalMoveDirection().x > 0 && isPointCollidesFromCamera(predetachedBounds.GetComponent<Collider>(), gameObject.transform.position))
                {
                    // localEulerAngles.x comes back between 0 and 360 and is rounded here.
                    // toAngle.x must therefore be a whole number in that range for this test ever
                    // to match.
                    if (Mathf.Round(gameObject.transform.localEulerAngles.x) == toAngle.x)
                    {
                        // && binds tighter than ||, so this reads: this is the arrestor and the
                        // silencer is off, or this is the silencer and the arrestor is off.
                        if ((this == ArrestorObj) && (SilencerObj.state == State.detached)
                         || (this == SilencerObj) && (ArrestorObj.state == State.detached))
                        {
                            AttachMove();
                            GetComponent<AudioSource>().PlayOneShot(soundConnect);
                        }
                    }
                }
            }

            if (state == State.attached_move)
            {
                // Unity's Vector3 == allows only a tiny difference. The part must be dragged right
                // onto the bounds' own position to come off, or onto its first child to lock on.
                if (getLocalMoveDirection().x < 0 && predetachedBounds.transform.position == gameObject.transform.position)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.x) == toAngle.x)
                    {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundDetach);
                    }
                }
                if (getLocalMoveDirection().x > 0 && predetachedBounds.transform.GetChild(0).transform.position == gameObject.transform.position)
                {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.x) == toAngle.x)
                    {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    }
                }
            }

            if ((state == State.attached) && touchedDown)
            {
                if (Mathf.Round(gameObject.transform.localEulerAngles.x) == toAngle.x)
                {
                    if (getLocalMoveDirection().x < 0)
                    {
                        AttachMove();
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    }
                }
            }
        }

        public override void onTouchUp() {
            base.onTouchUp();
            // Letting go part-way along the muzzle drops the part: any state other than attached
            // becomes detached.
            if (state != State.attached) {
                Detach();
            }
            else {
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        public override void onUpdate() {
            base.onUpdate();

            if (touchedDown) {
                switch (state) {
                    case (State.detached):
                        freeMove(toAngle);
                        break;
                    case (State.attached_move):
                        deltaMove(toAngle);
                        break;
                    case (State.attached):
                        if (Mathf.Round(gameObject.transform.localEulerAngles.x) != toAngle.x) {
                            // At 60 frames per second this passes 500 / 60 ≈ 8.3 per frame. A
                            // locked part turns toward toAngle while held and back toward
                            // fromAngle when released. It must be held and twisted before
                            // CheckState lets it slide off.
                            SpringRotate(500 * Time.deltaTime, toAngle);
                        }
                        break;
                }
            }
            else {
                if (state == State.attached) {
                    if (Mathf.Round(gameObject.transform.localEulerAngles.x) != fromAngle.x) {
                        SpringRotate(500 * Time.deltaTime, fromAngle);
                    }
                }
            }
            CheckState();
        }
    }
}
