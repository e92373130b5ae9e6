/*
 * Round counter for a magazine. Every change is clamped to 0..MAX_AMMO, and ReloadAll fills it and
 * reports whether the count changed.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class pp19MagazineBullets : MonoBehaviour
    {
		public int MAX_AMMO = 64;
		public int ammo_size;

		public bool ReloadAll() {
			if (ammo_size < MAX_AMMO) {
				Reload (MAX_AMMO);
				return true;
			}
			return false;
		}

		public void Reload(int ammoSize) {
			ammo_size = Mathf.Clamp (ammoSize, 0, MAX_AMMO);
		}

		public void RemoveOne() {
			ammo_size = Mathf.Clamp (ammo_size - 1, 0, MAX_AMMO);
		}
	}
}
