/*
 * Runs a part that swings about its local z axis between opened at fromAngle and closed at
 * toAngle. While touched, horizontal drag moves the target prikladAngle, clamped by limits that
 * depend on pp19Rama.isFlipped and the optics state, and SpringRotate turns toward it. On release
 * the part springs to the angle of its current state. Each frame CheckState then picks the state
 * from the nearer end angle, and MoveStockLock moves StockLock to match the swing.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19Stock : DetailController
    {
        public Vector3 BlockedAngle;
        public Vector3 BlockedByOpticsAngle;
        public State state = State.opened;
        public enum State
        {
            closed,
            middle,
            opened
        }
        private Vector3 prikladAngle;
        public AudioClip soundConnect;
        public AudioClip soundDisconnect;
        public DetailController StockLock;
        public override void onStart()
        {
            base.onStart();
            prikladAngle = new Vector3();
        }
        /// <summary>
        /// Both full detach and full attach reset the part to opened.
        /// </summary>
        public override void onAllDetach()
        {
            Open();
            base.onAllDetach();
        }
        public override void onAllAttach()
        {
            Open();
            base.onAllAttach();
        }
        public void Open()
        {
            state = State.opened;
            gameObject.transform.localEulerAngles = fromAngle;
            prikladAngle = fromAngle;
        }
        public void Close()
        {
            state = State.closed;
            gameObject.transform.localEulerAngles = toAngle;
            prikladAngle = toAngle;
        }
        /// <summary>
        /// With fromAngle.z 0 and toAngle.z 90, a z of 30 gives distances 30 and 60 and selects
        /// opened, while 70 gives 70 and 20 and selects closed. A tie selects opened because
        /// angle_a is tested first. Distances are plain absolute differences with no wrap at 360.
        /// </summary>
        void CheckState()
        {
            float angle_a = Mathf.Abs(gameObject.transform.localEulerAngles.z - fromAngle.z);
            float angle_b = Mathf.Abs(gameObject.transform.localEulerAngles.z - toAngle.z);
            float angle_min = Mathf.Min(angle_a, angle_b);
            if (angle_min == angle_a && state != State.opened)
            {
                state = State.opened;
                GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
            }
            else if (angle_min == angle_b && state != State.closed)
            {
                // When active optics are not in collimator the state stays unchanged, so on
                // release the part springs back to the old angle.
                if ((!pp19GameCtrl.instance.pp19OpticsObj.gameObject.activeSelf || pp19GameCtrl.instance.pp19OpticsObj.state == pp19Optics.State.collimator))
                {
                    state = State.closed;
                    GetComponent<AudioSource>().PlayOneShot(soundConnect);
                }
            }
        }
        void MoveStockLock()
        {
            // Between 1 and 5 degrees, exclusive, the lock goes toward the first child of its
            // bounds; otherwise it goes toward the bounds. A factor of 20 times deltaTime closes
            // about a third of the gap per frame at 60 fps.
            if (this.transform.localEulerAngles.z < 5 && this.transform.localEulerAngles.z > 1)
            {
                StockLock.transform.position = Vector3.Lerp(StockLock.transform.position, StockLock.moveBoundsObj.transform.GetChild(0).transform.position, Time.deltaTime * 20);
            }
            else
            {
                StockLock.transform.position = Vector3.Lerp(StockLock.transform.position, StockLock.moveBoundsObj.transform.position, Time.deltaTime * 20);
            }
        }
        public override void onUpdate()
        {
            base.onUpdate();
            if (touchedDown)
            {
                // Dragging 0.1 in local x lowers the target by 10 degrees; the clamp then keeps it
                // between fromAngle.z and the limit.
                prikladAngle.z -= getLocalMoveDirection().x * 100;
                if (!pp19GameCtrl.instance.pp19Rama.isFlipped)
                {
                    prikladAngle.z = Mathf.Clamp(prikladAngle.z, fromAngle.z, BlockedAngle.z);
                }
                else if ((pp19GameCtrl.instance.pp19OpticsObj.gameObject.activeSelf && pp19GameCtrl.instance.pp19OpticsObj.state != pp19Optics.State.collimator))
                {
                    prikladAngle.z = Mathf.Clamp(prikladAngle.z, fromAngle.z, BlockedByOpticsAngle.z);
                }
                else
                {
                    prikladAngle.z = Mathf.Clamp(prikladAngle.z, fromAngle.z, toAngle.z);
                }
                SpringRotate(720 * Time.deltaTime, prikladAngle);
            }
            else
            {
                if (state == State.closed)
                {
                    if (gameObject.transform.localEulerAngles.z != toAngle.z)
                    {
                        SpringRotate(720 * Time.deltaTime, toAngle);
                    }
                }
                if (state == State.opened)
                {
                    if (gameObject.transform.localEulerAngles.z != fromAngle.z)
                    {
                        SpringRotate(720 * Time.deltaTime, fromAngle);
                    }
                }
                // Keeps the target in step with the real angle so the next drag starts from where
                // the part is.
                prikladAngle.z = transform.localEulerAngles.z;
            }
            CheckState();
            MoveStockLock();
        }
    }
}
