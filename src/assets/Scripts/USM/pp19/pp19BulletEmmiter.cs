/*
 * Moves one cartridge through the pp19 action. It goes from emmited into the magazine when the
 * bolt point crosses the magazine, with a loaded, attached magazine and an attached slider. It
 * goes into the zatvor state once the bolt point passes the magazine's inner marker, which removes
 * a round from the magazine. At the zatvor bound it is emitted. While in the magazine or zatvor it
 * follows the bolt point. Fire swaps in the shell mesh and fires the spent bullet object.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19BulletEmmiter : BulletEmmiter
    {
		/// <summary>
		/// Latches true when the bolt point is on the positive-x side of the magazine bounds and
		/// false when back on negative x. A feed therefore needs a crossing from positive to
		/// negative.
		/// </summary>
		private bool canAddBullet;

		public override void onStart ()
		{
			base.onStart ();
		}

		public override void Fire ()
		{
			// From here the cartridge is drawn as an empty shell.
			gameObject.GetComponent<MeshFilter> ().mesh = Bullet.shellMesh;
			isFired = true;
			FireShakerObj.Shake ();
            Assets.Scripts.pp19GameCtrl.instance.pp19BulletFiredObj.Fire();
		}

		public override void OnMagazin ()
		{
			base.OnMagazin ();
			gameObject.transform.position = magazinBounds.transform.position;
			transform.localEulerAngles = fromAngle;
		}

		public override void OnZatvor ()
		{
			base.OnZatvor ();
			transform.localEulerAngles = toAngle;
            // The magazine loses its round only when the cartridge enters the zatvor state.
            Assets.Scripts.pp19GameCtrl.instance.pp19MagazineObj.pp19MagazineBulletsObj.RemoveOne();
		}

		void MoveBySlider() {
			if (!canAddBullet) {
				if (getLocalRelativePosition (ZatvorBulletPos.position, magazinBounds.transform.position).x > 0)
					canAddBullet = true;
			}
			// The feed check runs before canAddBullet is cleared below, so the crossing frame can
			// still feed.
			if (state == State.emmited && canAddBullet) {
                if (getLocalRelativePosition(ZatvorBulletPos.position, magazinBounds.transform.position).x < 0 && Assets.Scripts.pp19GameCtrl.instance.pp19MagazineObj.state == Assets.Scripts.pp19Magazine.State.attached &&
                    Assets.Scripts.pp19GameCtrl.instance.pp19MagazineObj.pp19MagazineBulletsObj.ammo_size>0 && Assets.Scripts.pp19GameCtrl.instance.pp19SliderObj.state!=Assets.Scripts.pp19Slider.State.detached)
                {
					OnMagazin ();
				}
			}
			if (state == State.magazin) {
                if (getLocalRelativePosition(ZatvorBulletPos.position, magazinBounds.transform.GetChild(0).GetChild(0).transform.position).x < 0)
                {
					OnZatvor ();
				}
			}
			// Needs exact position equality with the zatvor bound's child.
			if (state == State.zatvor && transform.position == zatvorBounds.transform.GetChild(0).transform.position) {
				Emmit ();
			}
			if (canAddBullet) {
				if (getLocalRelativePosition (ZatvorBulletPos.position, magazinBounds.transform.position).x < 0)
					canAddBullet = false;
			}
		}

		public override void onUpdate ()
		{
			if (state == State.magazin) {
                // Follows the bolt only while the bolt point is ahead on x and the slider moves in
                // negative x.
                if (getLocalRelativePosition(transform.position, ZatvorBulletPos.position).x > 0 && Assets.Scripts.pp19GameCtrl.instance.pp19SliderObj.getLocalMoveDirection().x < 0)
                {
					if (transform.position == magazinBounds.transform.GetChild(0).transform.position) {
						moveBoundsObj = magazinBounds.transform.GetChild (0).gameObject;
					}
					if (moveBoundsObj == magazinBounds.transform.GetChild (0).gameObject) {
						// Tilts over the first half of the bounds at triple rate, e.g. 0.2 gives
						// 0.6 of the rotation. Past half, it aims at the zatvor bounds.
						if (getInCurrentBoundsPercentPosition () < 0.5f) {
							setFromToAnglePercentRotation (1, getInCurrentBoundsPercentPosition () * 3f);
						} else {
							transform.rotation = Quaternion.LookRotation(zatvorBounds.transform.position-transform.position, transform.parent.up);
						}
					} else {
						transform.localEulerAngles = fromAngle;
					}
					gameObject.transform.position = ZatvorBulletPos.position;
				}
			}
			if (state == State.zatvor) {
                transform.rotation = Quaternion.LookRotation(zatvorBounds.transform.position-transform.position,transform.parent.up);
                gameObject.transform.position = ZatvorBulletPos.position;
			}
			// Bounds are clamped before MoveBySlider reads the positions.
			keepInBounds();
			MoveBySlider ();
		}
	}
}
