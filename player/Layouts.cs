using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts;
using UnityEngine;

namespace WeaponFieldStrip.Player
{
    /// <summary>What a weapon's saved scene lays out that one object per reference cannot: where its parts rest against
    /// each other, so that the scene stands still until a part is moved.</summary>
    public static class Layouts
    {
        static readonly Dictionary<string, Action<GameController>> byController = new Dictionary<string, Action<GameController>>
        {
            ["Glock17GameController"] = game => Glock17((Glock17GameController)game),
            ["PMGameController"] = PM,
        };

        public static void LayOut(GameController game)
        {
            if (byController.TryGetValue(game.GetType().Name, out Action<GameController> layOut)) layOut(game);
        }

        static void Glock17(Glock17GameController g)
        {
            // the slide's and the firing pin's travel runs back from where their springs hold them
            g.slideObj.attachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            g.firingPinObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.left * 0.1f;
            g.firingPinObj.firingPinHoldPoint.transform.position = g.firingPinObj.moveBoundsObj.transform.position + Vector3.left * 0.05f;
            // the slide lock rests above its release point
            g.slideLockObj.boundsPoint2Released.transform.position = g.slideLockObj.boundsPoint2Blocked.transform.position + Vector3.back * 0.1f;
            // in battery the breech face stands before the extraction point and the round on the magazine,
            // and the slide's uncoupler zone off the uncoupler
            Vector3 breech = g.slideObj.BulletPusherPos.position;
            g.slideObj.BulletExtractPos.position = breech + Vector3.left * 0.5f;
            g.bulletEmmiterObj.magazinBounds.transform.position = breech + Vector3.left * 0.3f;
            g.bulletEmmiterObj.magazinBounds.transform.GetChild(0).localPosition = Vector3.left * 0.2f;
            g.uncouplerObj.sliderUncouplerZone.transform.position = g.uncouplerObj.transform.position + Vector3.forward * 2;
            // the rounds' places in the magazine, each under the one above it, the top one at the lips
            Glock17_bulletInMagazine[] rounds = g.magazineObj.objPodavatel.bullets;
            rounds[0].startPosition.name = "buletPosFinish";
            for (int i = 1; i < rounds.Length; i++)
            {
                rounds[i].startPosition.transform.parent = rounds[i - 1].startPosition.transform;
                rounds[i].startPosition.transform.localPosition = Vector3.down * 0.01f;
            }
        }
    
        // the PM's parts along one line across the weapon, each bounds end behind its object,
        // and a part's own stops (its …Angle fields) apart from each other
        static void PM(GameController game)
        {
            int i = 0;
            foreach (Transform part in GameObject.Find("Weapon").transform)
            {
                part.position = new Vector3(0, 0, 0.02f * ++i);
                part.GetChild(0).localPosition = Vector3.left;
                foreach (DetailController detail in part.GetComponents<DetailController>())
                {
                    int angles = 0;
                    foreach (FieldInfo f in detail.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (f.FieldType == typeof(Vector3) && f.Name.EndsWith("Angle") && f.DeclaringType != typeof(DetailController)
                            && (Vector3)f.GetValue(detail) == Vector3.zero)
                        {
                            f.SetValue(detail, new Vector3(0, 10 * ++angles, 0));
                        }
                    }
                }
            }
        }
    }
}
