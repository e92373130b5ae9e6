/*
 * Adapts the bullet emitter to the PM game. onStart takes the magazin, vybrasyvatel and
 * fired-bullet objects from PMGameController. Fire swaps the round's mesh to a shell and fires the
 * separate bullet object, while Emmit, OnMagazin and OnZatvor also notify those parts. onUpdate
 * keeps the round pinned to the zatvor's bullet position once it has moved past it.
 */
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
	public class PM_BulletEmmiter : BulletEmmiter {
		private PM_magazin objMagazin;
		private PM_vybrasyvatel objVybrasyvatel;
		private BulletFired objBulletFired;

		/// <summary>
		/// game must be a PMGameController, otherwise these casts throw InvalidCastException.
		/// </summary>
		public override void onStart()
		{
			base.onStart();
			objMagazin = ((PMGameController)game).objMagazin;
			objVybrasyvatel = ((PMGameController)game).objVybrasyvatel;
			objBulletFired = ((PMGameController)game).objBullet;
		}

		public override void Fire()
		{
			// The round stays where it is but shows the shell mesh; the moving projectile is
			// objBulletFired.
			gameObject.GetComponent<MeshFilter> ().mesh = Bullet.shellMesh;
			isFired = true;
			
			this.FireShakerObj.Shake ();

			objBulletFired.Fire ();
		}
		public override void Emmit() {
			base.Emmit ();
			objVybrasyvatel.Extract ();
              ((PMGameController)game).moveDetachingProgress(2);
		}

		public override void OnMagazin() {
			base.OnMagazin ();

			// Snaps the round onto the first child of magazinBounds, then lets the magazin update
			// its podavatel and take one bullet off its count.
			gameObject.transform.position = 
				magazinBounds.transform.GetChild (0).transform.position;

			objMagazin.checkPodavatelPushed();
			objMagazin.removeOneBullet ();
		}
		public override void OnZatvor() {
			base.OnZatvor ();

			transform.localEulerAngles = toAngle;

			objVybrasyvatel.Extract ();
		}
		public override void onUpdate() {
			// While in the magazin, once the round passes ZatvorBulletPos in local x, it turns to
			// face the zatvor bounds and is snapped to that position.
			if (state == State.magazin) {
				if(getLocalRelativePosition(gameObject.transform.position, ZatvorBulletPos.position).x < 0) {
					transform.rotation = Quaternion.LookRotation (zatvorBounds.transform.position - transform.position, transform.parent.up);
					gameObject.transform.position = ZatvorBulletPos.position;
				}
			} else if (state == State.zatvor) {
				gameObject.transform.position = ZatvorBulletPos.position;
			}
			keepInBounds();
		}
	}
}
