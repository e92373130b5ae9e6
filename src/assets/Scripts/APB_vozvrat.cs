/*
 * Specialises the spring part for this model by overriding Attach and Detach to report progress
 * steps 2 and 6, and by replacing CheckState with one that tests movement along local x.
 * Reinserting it from detached needs the zatvor to be detached and the trubka to be attached.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class APB_vozvrat : APS_vozvrat {
        APB_trubka objTrubka;

        public override void onStart() {
            base.onStart();
            // CheckState reads this, so onStart has to run before the first update.
            objTrubka = ((APBGameController)game).objTrubka;
        }

        public override void Detach() {
            state = State.detached;
            moveBoundsObj = detachedBounds;
			((APSGameController)game).moveDetachingProgress(6);
        }

        public override void Attach() {
            state = State.attached;
            moveBoundsObj = attachedBounds;
            // The angle is reset on attach, so a part that was dragged freely seats at fromAngle.
            gameObject.transform.localEulerAngles = fromAngle;
            ((APSGameController)game).moveAttachingProgress(2);
        }

        protected override void CheckState() {
            if (state == State.attached) {
                if (touchedDown && transform.position == attachedBounds.transform.position) {
                    if (getLocalMoveDirection().x > 0) {
                        PreAttach();
                        GetComponent<AudioSource>().PlayOneShot(soundDisconnect);
                    }
                }
            }

            if (state == State.preattached) {
                if (transform.position == attachedBounds.transform.position) {
                    if (getLocalMoveDirection().x < 0) {
                        Attach();
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }
                }

                // preattachedBounds is the outer end of travel, and pulling toward positive x
                // there removes the part.
                if (transform.position == preattachedBounds.transform.position) {
                    if (getLocalMoveDirection().x > 0) {
                        Detach();
                        GetComponent<AudioSource>().PlayOneShot(soundRemove);
                    }
                }
            }

            if (state == State.detached) {
                // All four conditions have to hold in the same frame: motion toward negative x,
                // zatvor detached, trubka attached, and a camera hit on the preattachedBounds
                // collider.
                if (getLocalMoveDirection().x < 0 && objZatvor.state == APS_zatvor.State.detached && objTrubka.state == APB_trubka.State.attached && isPointCollidesFromCamera(preattachedBounds.GetComponent<Collider>(), transform.position)) {
                    PreAttach();
                    GetComponent<AudioSource>().PlayOneShot(soundPreattach);
                }
            }
        }
    }
}
