/*
 * Overrides the cleaning-rod state check so it goes through the same detached, sliding and seated
 * cycle, but insertion also needs both the bayonet and the DTK part detached. Both references are
 * read from the game controller in onStart, which has to run before the first check.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class AKS74Shompol : Shompol {
        AKS74Bayonet BayonetObj;
        AKS74DTK SilencerObj;

        public override void onStart() {
            base.onStart();
            BayonetObj = ((AKS74GameController)game).BayonetObj;
            SilencerObj = ((AKS74GameController)game).SilencerObj;
        }
        protected override void CheckState() {
            if (state == State.detached) {
                // Insertion needs a +x drag, a point inside the preattached collider from the
                // camera, and both blocking parts off.
                if (getLocalMoveDirection().x > 0 && isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), gameObject.transform.position) && (BayonetObj.state == AKS74Bayonet.State.detached) && (SilencerObj.state == AKS74DTK.State.detached)) {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundConnect);
                }
            }

            if (state == State.attached_move) {
                if (getLocalMoveDirection().x < 0 && preattachedBounds.transform.position == gameObject.transform.position) {
                    Detach();
                    GetComponent<AudioSource>().PlayOneShot(soundDetach);
                }
                // Seating needs the attachedBounds point reached while pushing +x.
                if ((attachedBounds.transform.position == gameObject.transform.position)) {
                    if (getLocalMoveDirection().x > 0) {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundAttach);
                    }
                }
            }

            if (state == State.attached) {
                // This needs x below 0, so a rod seated earlier in this call stays seated in this
                // call.
                if (getLocalMoveDirection().x < 0 && attachedBounds.transform.position == gameObject.transform.position) {
                    AttachMove();
                    GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                }
            }
        }
    }
}
