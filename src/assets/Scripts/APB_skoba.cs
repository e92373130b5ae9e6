/*
 * Closes this part at closeAngle and reports attaching progress step 3 only when the zatvor is
 * attached.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class APB_skoba : APS_skoba {
        public override void Close() {
            gameObject.transform.localEulerAngles = closeAngle;
            state = State.close;
            if (objZatvor.state == APS_zatvor.State.attached) {
                ((APSGameController)game).moveAttachingProgress(3);
            }
        }
    }
}
