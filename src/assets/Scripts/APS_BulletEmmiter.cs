/*
 * Moves the single bullet between the magazine and the zatvor for this model, and turns it into a
 * shell when it is fired. It links to the magazine, the vybrasyvatel and the fired-bullet object,
 * which it fetches from the APSGameController in onStart. OnMagazin feeds one round out of the
 * magazine and moves the next feed point to the other side. Each frame onUpdate holds the bullet
 * on the zatvor's position once it reaches that point.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts {
    public class APS_BulletEmmiter : BulletEmmiter {
        APS_magazin objMagazin;
		APS_vybrasyvatel objVybrasyvatel;
        BulletFired objBulletFired;

        public GameObject OddMagazinBounds2;
        public GameObject EvenMagazinBounds2;

        public override void onStart() {
            base.onStart();
            objMagazin = ((APSGameController) game).objMagazin;
            objVybrasyvatel = ((APSGameController) game).objVybrasyvatel;
            objBulletFired = ((APSGameController) game).objBullet;
        }

        public override void Fire() {
            // Swapping the mesh for the shell mesh leaves an empty case in place while
            // objBulletFired plays the shot.
            gameObject.GetComponent<MeshFilter>().mesh = Bullet.shellMesh;
            isFired = true;
            FireShakerObj.Shake();
            objBulletFired.Fire();
        }

        public override void Emmit() {
            base.Emmit();
			objVybrasyvatel.Extract();
			((APSGameController)game).moveDetachingProgress(2);
        }

        public override void OnMagazin() {
            base.OnMagazin();
            gameObject.transform.position = magazinBounds.transform.GetChild(0).transform.position;
            objMagazin.checkPodavatelPushed();
            objMagazin.removeOneBullet();
            // Feed points alternate with the count that is left. If 4 rounds become 3, the odd
            // count moves the point to EvenMagazinBounds2. If 3 become 2, it moves to
            // OddMagazinBounds2.
            if (objMagazin.ammo_size % 2 != 0) {
                magazinBounds.transform.GetChild(0).transform.position = EvenMagazinBounds2.transform.position;
            } else {
                magazinBounds.transform.GetChild(0).transform.position = OddMagazinBounds2.transform.position;
            }
        }

        public override void OnZatvor() {
            base.OnZatvor();
            transform.localEulerAngles = toAngle;
			objVybrasyvatel.Extract();
        }

        public override void onUpdate() {
            if (state == State.magazin) {
                // While the bullet is in the magazin state, once it reaches or passes
                // ZatvorBulletPos along local x, it is turned to face zatvorBounds and snapped
                // onto that position.
                if (getLocalRelativePosition(gameObject.transform.position, ZatvorBulletPos.transform.position).x <= 0) {
                    transform.rotation = Quaternion.LookRotation(zatvorBounds.transform.position - transform.position, transform.parent.up);
                    gameObject.transform.position = ZatvorBulletPos.transform.position;
                }
            } else if (state == State.zatvor) {
                gameObject.transform.position = ZatvorBulletPos.transform.position;
            }
            // The bounds are enforced after the state-specific snapping, every frame.
            keepInBounds();
        }
    }
}
