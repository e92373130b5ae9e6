/*
 * Moves the firing pin. Fire starts a stroke along the parent's right axis, and when the pin
 * reaches the end of its bounds the slide fires if a chambered round is still unfired. When not
 * striking, the pin follows FiringPinPusherPoint while that point is past the bounds origin on +x,
 * the slide is on and the hammer is in fire or fire_back. Otherwise it springs back to the origin.
 */
using UnityEngine;

/*
 * Контроллер ударника пистолета м1911
 */
namespace Assets.Scripts
{
	public class m1911FiringPin : DetailController
	{
		/// <summary>
		/// Set by Fire and cleared when the stroke reaches the bounds end; pusher-following is
		/// skipped while it is set.
		/// </summary>
		bool onFire;

		public GameObject FiringPinPusherPoint;

		//звук удара по капсюлю
		public AudioClip soundFire;

		m1911Slide slideObj;
		m1911Hammer hammerObj;
		m1911BulletEmmiter BulletEmmiterObj;

		public override void onStart()
		{
			base.onStart();
			slideObj = ((m1911GameCtrl)game).slideObj;
			hammerObj = ((m1911GameCtrl)game).hammerObj;
			BulletEmmiterObj = ((m1911GameCtrl)game).BulletEmmiterObj;
		}

		public void Fire()
		{
			onFire = true;
			GetComponent<AudioSource>().PlayOneShot(soundFire);
		}

		public override void onUpdate()
		{
			base.onUpdate();

			if (onFire)
			{
				springMove(transform.parent.right * Time.deltaTime * ((m1911GameCtrl)game).TimeScale, toAngle);
				// The end is checked by exact equality, so a stroke that never lands exactly on
				// the first child keeps striking.
				if (transform.position == moveBoundsObj.transform.GetChild(0).transform.position)
				{
					onFire = false;
					//капсюль наколот - выстрел
					if (BulletEmmiterObj.state == BulletEmmiter.State.zatvor && !BulletEmmiterObj.isBulletFired())
						slideObj.Fire();
				}
			}
			else
			{
				if (getLocalRelativePosition(FiringPinPusherPoint.transform.position, moveBoundsObj.transform.position).x > 0
					&& slideObj.state != m1911Slide.State.detached
					&& (hammerObj.state == m1911Hammer.State.fire || hammerObj.state == m1911Hammer.State.fire_back))
				{
					transform.position = FiringPinPusherPoint.transform.position;
					keepInBounds();
				}
				else if (transform.position != moveBoundsObj.transform.position)
					springMove(-transform.parent.right * Time.deltaTime * ((m1911GameCtrl)game).TimeScale, toAngle);
			}
		}
	}
}
