/*
 * Controls the folding stock by rotating it about local z between fromAngle (opened) and toAngle
 * (closed). While the stock is held, a target angle is built from the drag and clamped to a limit.
 * That limit depends on whether the rifle is flipped and whether a PSO is fitted. When released,
 * the stock springs to the angle for its state. CheckState picks whichever end angle is nearer and
 * sets opened or closed, refusing closed while an active PSO is not detached.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74Priklad : DetailController {
        public enum State { closed, middle, opened };
        public State state = State.opened;

        /// <summary>
        /// This is the target angle during a drag; when the stock is not held it is kept equal to
        /// the current angle, so a new drag starts where the stock is.
        /// </summary>
        private Vector3 prikladAngle;
        public Vector3 BlockedAngle;
        public Vector3 BlockedByPSOAngle;

        private RootDetail AKS74Obj;
        private AKS74PSO PsoObj;

        public AudioClip soundConnect;
        public AudioClip soundDisconnect;

        public override void onStart() {
            base.onStart();
            prikladAngle = new Vector3();
            AKS74Obj = ((AKS74GameController)game).AKDummy;
            PsoObj = ((AKS74GameController)game).PsoObj;
        }
        /// <summary>
        /// Both full detach and full attach leave the stock opened.
        /// </summary>
        public override void onAllDetach() {
            Open();
            base.onAllDetach();
        }

        public override void onAllAttach() {
            Open();
            base.onAllAttach();
        }

        public void Open() {
            state = State.opened;
            gameObject.transform.localEulerAngles = fromAngle;
            prikladAngle = fromAngle;
        }

        public void Close() {
            state = State.closed;
            gameObject.transform.localEulerAngles = toAngle;
            prikladAngle = toAngle;
        }

        /// <summary>
        /// Compares raw z differences, and a tie counts as nearer to fromAngle. For example, z = 40
        /// with ends 0 and 90 gives 40 against 50, so the stock reads opened.
        /// </summary>
        void CheckState() {
            float deltaFrom = Mathf.Abs(gameObject.transform.localEulerAngles.z - fromAngle.z);
            float deltaTo = Mathf.Abs(gameObject.transform.localEulerAngles.z - toAngle.z);
            float deltaMin = Mathf.Min(deltaFrom, deltaTo);
            if ((deltaMin == deltaFrom) && (state != State.opened)) {
                state = State.opened;
                GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
            }
            else {
                if ((deltaMin == deltaTo) && (state != State.closed)) {
                    if ((!PsoObj.gameObject.activeSelf) || (PsoObj.state == AKS74PSO.State.detached)) {
                        state = State.closed;
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }
                }
            }
        }
        public override void onUpdate() {
            base.onUpdate();
            if (touchedDown) {
                // Each unit of drag along x moves the target 100 degrees the other way; for
                // example, 0.05 subtracts 5.
                prikladAngle.z -= getLocalMoveDirection().x * 100;
                // Unflipped, the upper limit is BlockedAngle; flipped, it is BlockedByPSOAngle
                // while the PSO is active and not detached, otherwise toAngle.
                if (!AKS74Obj.isFlipped) {
                    prikladAngle.z = Mathf.Clamp(prikladAngle.z, fromAngle.z, BlockedAngle.z);
                }
                else {
                    if ((PsoObj.gameObject.activeSelf) && (PsoObj.state != AKS74PSO.State.detached)) {
                        prikladAngle.z = Mathf.Clamp(prikladAngle.z, fromAngle.z, BlockedByPSOAngle.z);
                    } else {
                        prikladAngle.z = Mathf.Clamp(prikladAngle.z, fromAngle.z, toAngle.z);
                    }
                }
                // Steps are 720 * deltaTime, 12 per frame at 60 fps.
                SpringRotate(720 * Time.deltaTime, prikladAngle);
            }
            else {
                if ((state == State.closed) && (gameObject.transform.localEulerAngles.z != toAngle.z)) {
                    SpringRotate(720 * Time.deltaTime, toAngle);
                }
                if ((state == State.opened) && (gameObject.transform.localEulerAngles.z != fromAngle.z)) {
                    SpringRotate(720 * Time.deltaTime, fromAngle);
                }
                prikladAngle.z = transform.localEulerAngles.z;
            }
            CheckState();

        }
    }
}
