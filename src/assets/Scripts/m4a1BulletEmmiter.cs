/*
 * Adds to the base emitter: after the base work, each OnZatvor call also removes one bullet from
 * the controller's magazine.
 */
using UnityEngine;

namespace Assets.Scripts
{
	public class m4a1BulletEmmiter : BulletEmmiter 
	{
		private m4a1Magazin MagazinObj;
		public override void onStart()
		{
			base.onStart();
			this.MagazinObj = (game as m4a1GameController).MagazinObj;
		}
		public override void OnZatvor()
		{
			base.OnZatvor();
			this.MagazinObj.removeOneBullet();
		}
	}
}
