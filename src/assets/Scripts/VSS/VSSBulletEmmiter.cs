/*
 * Feeder for the VSS: each OnZatvor call runs the base behaviour, then removes one round from the
 * magazine cached at start.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class VSSBulletEmmiter : BulletEmmiter {
		private VSSMagazin MagazinObj;//магазин
		
		public override void onStart() {
			base.onStart ();
			
			MagazinObj = ((VSSGameController)game).Magazin;
		}
		
		//совержение выстрела
		public override void OnZatvor() {
			base.OnZatvor ();
			
			MagazinObj.removeOneBullet ();
		}
	}
}
