/*
 * Adapts the shared cartridge logic to the M1911: where the round sits and points while fed,
 * chambered, fired, unloaded or ejected. Most overrides call the base and then fix parenting and
 * the magazine's top-round visibility. The round hangs under the frame when loose and under the
 * barrel when chambered. onUpdate places and aims the round every frame from the slide's motion
 * and the barrel state, then clamps it with keepInBounds.
 */
using UnityEngine;

/*
 * Контроллер патрона пистолета м1911: подача из магазина, патронник, выброс гильзы
 */
namespace Assets.Scripts
{
	public class m1911BulletEmmiter : BulletEmmiter
	{
		public DetailController bulletDirectionPoint;
		public GameObject bulletDirectionPointStart;

		//подключенные детали
		RootDetail M1911A1_frame;
		m1911Magazine magazineObj;
		m1911Slide slideObj;
		m1911Barrel barrelObj;
		m1911BulletFired BulletFiredObj;

		public override void onStart()
		{
			base.onStart();
			M1911A1_frame = ((m1911GameCtrl)game).M1911A1_frame;
			magazineObj = ((m1911GameCtrl)game).magazineObj;
			slideObj = ((m1911GameCtrl)game).slideObj;
			barrelObj = ((m1911GameCtrl)game).barrelObj;
			BulletFiredObj = ((m1911GameCtrl)game).BulletFiredObj;
		}

		public override void Fire()
		{
			// Fire does not call the base. The round stays put as a shell while m1911BulletFired
			// animates the projectile.
			gameObject.GetComponent<MeshFilter>().mesh = Bullet.shellMesh;
			isFired = true;
			FireShakerObj.Shake();
			BulletFiredObj.Fire();
			magazineObj.hideUpperBullet(false);
			transform.parent = M1911A1_frame.transform;
		}

		public override void Unload()
		{
			base.Unload();
			magazineObj.hideUpperBullet(false);
			transform.parent = M1911A1_frame.transform;
		}

		public override void Emmit()
		{
			base.Emmit();
			magazineObj.hideUpperBullet(false);
			transform.parent = M1911A1_frame.transform;
			((m1911GameCtrl)game).moveDetachingProgress(2);
		}

		public override void OnMagazin()
		{
			base.OnMagazin();
			// The fed round starts at the first child of magazinBounds, and the magazine's top
			// bullet is hidden so that only this round shows.
			transform.position = magazinBounds.transform.GetChild(0).transform.position;
			magazineObj.hideUpperBullet(true);
			transform.localEulerAngles = fromAngle;
			transform.parent = M1911A1_frame.transform;
		}

		public override void OnZatvor()
		{
			base.OnZatvor();
			//ствол не заперт - патрон сразу выбрасывается
			if (barrelObj.state != m1911Barrel.State.attached_move)
				Emmit();
			transform.localEulerAngles = toAngle;
			magazineObj.removeOneBullet();
			magazineObj.hideUpperBullet(false);
			transform.parent = barrelObj.transform;
		}

		public override void onUpdate()
		{
			if (state == State.magazin)
			{
				// A fed round moves only while it is on the -x side of ZatvorBulletPos and the
				// slide is moving toward +x; each such frame it is snapped to ZatvorBulletPos.
				if (getLocalRelativePosition(transform.position, ZatvorBulletPos.position).x < 0)
				{
					if (slideObj.getLocalMoveDirection().x > 0)
					{
						// With the barrel not in attached_move, the round points back at the
						// magazine bounds. Otherwise it aims at the far end of the direction
						// point's bounds until the start marker passes that end, then follows the
						// clamped direction point.
						if (barrelObj.state != m1911Barrel.State.attached_move)
						{
							transform.rotation = Quaternion.LookRotation(magazinBounds.transform.position - transform.position, transform.parent.up);
						}
						else
						{
							if (getLocalRelativePosition(bulletDirectionPointStart.transform.position, bulletDirectionPoint.moveBoundsObj.transform.GetChild(0).transform.position).x > 0)
							{
								transform.rotation = Quaternion.LookRotation(bulletDirectionPoint.moveBoundsObj.transform.GetChild(0).transform.position - transform.position, transform.parent.up);
							}
							else
							{
								bulletDirectionPoint.keepInBounds();
								transform.rotation = Quaternion.LookRotation(bulletDirectionPoint.transform.position - transform.position, transform.parent.up);
							}
						}
						transform.position = ZatvorBulletPos.position;
					}
				}
			}

			if (state == State.zatvor)
			{
				transform.rotation = Quaternion.LookRotation(zatvorBounds.transform.position - transform.position, transform.parent.up);
				transform.position = ZatvorBulletPos.position;
			}

			// The clamp runs in every state, after any repositioning.
			keepInBounds();
		}
	}
}
