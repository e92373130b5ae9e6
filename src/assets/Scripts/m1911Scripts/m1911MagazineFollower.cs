using UnityEngine;

/*
 * Контроллер подавателя магазина пистолета м1911
 * Стоит под верхним патроном
 */
namespace Assets.Scripts
{
	public class m1911MagazineFollower : DetailController
	{
		public GameObject[] bulletPositions;

		public void Reload(int ammo_size)
		{
			transform.position = bulletPositions[ammo_size].transform.position;
		}
	}
}
