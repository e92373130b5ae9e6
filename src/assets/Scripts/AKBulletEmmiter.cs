/*
 * After the base OnZatvor behavior, removes one bullet from the magazine that onStart fetches from
 * the AK game controller.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class AKBulletEmmiter : BulletEmmiter
    {
        Magazin MagazinObj;

        public override void onStart()
        {
            base.onStart();
            MagazinObj = ((AKGameController)game).MagazinObj;
        }

        public override void OnZatvor()
        {
            base.OnZatvor();
            MagazinObj.removeOneBullet();
        }

    }
}
