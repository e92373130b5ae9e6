using UnityEngine;

namespace Assets.Scripts
{
    public class pp19MagazineBullets : MonoBehaviour
    {
		public int MAX_AMMO = 30;
		public int ammo_size;

		public GameObject Bullet1Obj;
		public GameObject Bullet2Obj;

		public bool ReloadAll() {
			if (ammo_size < MAX_AMMO) {
				Reload (MAX_AMMO);
				return true;
			}
			return false;
		}

		public void Reload(int ammoSize) {
			ammo_size = Mathf.Clamp (ammoSize, 0, MAX_AMMO);
			redrawBullets ();
		}

		public void RemoveOne() {
			ammo_size = Mathf.Clamp (ammo_size - 1, 0, MAX_AMMO);
			redrawBullets ();
		}

		void redrawBullets() {
			Bullet1Obj.SetActive (ammo_size > 0);
			Bullet2Obj.SetActive (ammo_size > 1);
		}
	}
}
