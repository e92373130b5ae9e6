/*
 * Animates the fired projectile. It is hidden at start, and Fire shows it at the origin of its
 * bounds. onUpdate pushes it along the parent's forward axis with a step of deltaTime × TimeScale
 * × 200 and starts the flame once it passes flamePosition on local z. The projectile hides again
 * when it reaches the bounds' first child.
 */
using UnityEngine;

/*
 * Пуля, вылетающая из ствола пистолета м1911 при выстреле
 */
namespace Assets.Scripts
{
	public class m1911BulletFired : DetailController
	{
		public bool onFire;
		public bool onFlame;
		public GameObject flamePosition;
		public FlameEmmiter FlameEmmiterObj;

		public override void onStart()
		{
			base.onStart();
			onFire = onFlame = false;
			gameObject.SetActive(false);
		}

		public void Fire()
		{
			gameObject.SetActive(true);
			onFire = true;
			onFlame = false;
			transform.position = moveBoundsObj.transform.position;
			transform.localEulerAngles = fromAngle;
		}

		public override void onUpdate()
		{
			base.onUpdate();

			if (onFire)
			{
				if (transform.position != moveBoundsObj.transform.GetChild(0).transform.position)
				{
					springMove(transform.parent.forward * Time.deltaTime * ((m1911GameCtrl)game).TimeScale * 200, toAngle);
					if (!onFlame)
					{
						if (getLocalRelativePosition(transform.position, flamePosition.transform.position).z > 0)
						{
							onFlame = true;
							// onFlame keeps the flame to one per shot; Fire clears it.
							FlameEmmiterObj.Fire();
						}
					}
				}
				else
				{
					onFire = false;
					gameObject.SetActive(false);
				}
			}
		}
	}
}
