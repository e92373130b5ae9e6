/*
 * Moves the magazine catch. While held, it travels toward its pressed end (the first child of its
 * bounds) and releases a latched magazine through Push. When released, it eases back to the origin
 * with a 0.05 step factor. PushOnce snaps it to the pressed end without a touch.
 */
using UnityEngine;

/*
 * Контроллер защелки магазина пистолета м1911
 */
namespace Assets.Scripts
{
	public class m1911MagazineCatch : DetailController
	{
		public void PushOnce()
		{
			transform.position = moveBoundsObj.transform.GetChild(0).transform.position;
		}

		public override void onUpdate()
		{
			base.onUpdate();

			if (touchedDown)
			{
				if (transform.position != moveBoundsObj.transform.GetChild(0).transform.position)
				{
					springMove(transform.parent.up * Time.deltaTime, fromAngle);

					if (((m1911GameCtrl)game).magazineObj.state == m1911Magazine.State.attached)
						((m1911GameCtrl)game).magazineObj.Push();
				}
			}

			if (!touchedDown)
			{
				if (transform.position != moveBoundsObj.transform.position)
					springMove(-transform.parent.up * Time.deltaTime * 0.05f, fromAngle);
			}
		}
	}
}
