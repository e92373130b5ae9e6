using UnityEngine;

/*
 * Контроллер подавателя магазина пистолета м1911
 * Стоит под верхним патроном, в пустом магазине поднимает задержку затвора
 */
namespace Assets.Scripts
{
	public class m1911MagazineFollower : DetailController
	{
		public GameObject SlideStopPusherPoint;
		public GameObject[] bulletPositions;

		m1911Magazine magazineObj;
		m1911SlideStop slideStopObj;

		public override void onStart()
		{
			base.onStart();
			magazineObj = ((m1911GameCtrl)game).magazineObj;
			slideStopObj = ((m1911GameCtrl)game).slideStopObj;
		}

		public void moveBySlideStop()
		{
			transform.position = SlideStopPusherPoint.transform.position;
			keepInBounds();
		}

		public void moveByBullets(int bulletNumber)
		{
			if (transform.position != bulletPositions[bulletNumber].transform.position)
				transform.position = Vector3.MoveTowards(transform.position, bulletPositions[bulletNumber].transform.position, Time.deltaTime);
		}

		public void Reload(int ammo_size)
		{
			transform.position = bulletPositions[ammo_size].transform.position;
		}

		public override void onUpdate()
		{
			base.onUpdate();

			if (magazineObj.ammo_size == 0 && magazineObj.state == m1911Magazine.State.attached && (slideStopObj.state == m1911SlideStop.State.not_pushed_by_mag || slideStopObj.state == m1911SlideStop.State.pushed_by_mag))
				moveBySlideStop();
			else
				moveByBullets(magazineObj.ammo_size);
		}
	}
}
