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
            ["ttGameCtrl"] = TT,
            ["AKGameController"] = AK,
            ["AKS74GameController"] = AKS74,
            ["AKS74UGameController"] = AKS74U,
            ["APSGameController"] = game => APS((APSGameController)game),
            ["APBGameController"] = game => APS((APSGameController)game),
            ["VSSGameController"] = VSS,
            ["SR3MGameController"] = VSS,
            ["augGameCtrl"] = game => AUG((augGameCtrl)game),
        };

        public static void LayOut(GameController game)
        {
            if (byController.TryGetValue(game.GetType().Name, out Action<GameController> layOut)) layOut(game);
        }

        static void APS(APSGameController g)
        {
            // in battery the breech face stands before the extraction point: the round's travel runs back from it
            g.BulletEmmiterObj.zatvorBounds.transform.GetChild(0).localPosition = Vector3.left;
            // the trigger guard turns from closed past the trigger's hold and its state change to open
            g.objSkoba.blockedCloseAngle = new Vector3(0, 5, 0);
            g.objSkoba.stateChangeAngle = new Vector3(0, 15, 0);
            g.objSkoba.blockedOpenAngle = new Vector3(0, 25, 0);
            g.objSkoba.openAngle = new Vector3(0, 30, 0);
            // the fire selector's stops: safe, single, automatic
            g.objPerevodchik.fromAngle = Vector3.zero;
            g.objPerevodchik.singleAngle = new Vector3(0, 20, 0);
            g.objPerevodchik.toAngle = new Vector3(0, 40, 0);
            // the striker's travel runs forward from where it rests
            g.objUdarnik.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.back * 0.1f;
            // the zones where the parts connect, on the layer that DetailController.isPointCollidesFromCamera looks at
            List<GameObject> zones = new List<GameObject> { g.objVozvrat.preattachedBounds, g.objMagazin.predetachedBounds,
                g.objZatvor.WithSpringDetachPoint, g.objZatvor.WithoutSpringDetachPoint };
            if (g is APBGameController apb)
            {
                zones.Add(apb.objTrubka.attachedBounds.transform.GetChild(0).gameObject);
                zones.Add(apb.objPriklad.preAttachedBounds.transform.GetChild(0).gameObject);
                zones.Add(apb.objGlushak.preAttachedBounds.transform.GetChild(0).gameObject);
                zones.Add(apb.objGlushak.prikladBounds);
            }
            foreach (GameObject zone in zones) zone.layer = 9;
        }

        static void AUG(augGameCtrl g)
        {
            // the chambered round rests on the bolt's pusher partway along its extraction path, short of both ends
            g.BulletEmmiterObj.PusherPoint2.transform.position = g.BulletEmmiterObj.zatvorBounds.transform.position + Vector3.right * 0.5f;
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
    
        // the AK's selectors with their stops apart (flag open, half, closed; safety single, multi, hold; trigger
        // pulled, fired, at rest), and the return spring's guide coming out the way the spring pushes it; the magazine's
        // turn off its latch; the case's way out of the butt, past its lock, then free; the ramrod put down before its
        // way in; the zones where the case and the ramrod go in (on the layer that
        // DetailController.isPointCollidesFromCamera looks at); the bolt carrier's travel back from where it rests, to its
        // block's end (the bolt turned free) and on to where it stops, the round riding on it back past the magazine's
        // lips and then past the ejection point
        static void AK(GameController game)
        {
            AKGameController ak = (AKGameController)game;
            ak.FlagObj.middleAngle = new Vector3(0, 45, 0);
            ak.FlagObj.toAngle = new Vector3(0, 90, 0);
            ak.PredohranitelObj.multiAngle = new Vector3(0, 20, 0);
            ak.PredohranitelObj.toAngle = ak.PredohranitelObj.preholdAngle = new Vector3(0, 40, 0);
            ak.KryuchokObj.fireAngle = new Vector3(0, 20, 0);
            ak.KryuchokObj.toAngle = new Vector3(0, 30, 0);
            ak.KryuchokObj.transform.localEulerAngles = ak.KryuchokObj.toAngle;
            ak.PrujinaObj.preattachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            ak.MagazinObj.toAngle = new Vector3(0, 30, 0);
            Transform caseIn = ak.PenalObj.attachedBounds.transform, caseOut = ak.PenalObj.preattachedBounds.transform;
            caseIn.GetChild(0).localPosition = Vector3.left;
            caseOut.position = ak.PenalObj.detachedBounds.transform.position = caseIn.position + Vector3.right;
            caseOut.GetChild(0).position = caseIn.position;
            ak.ShompolObj.detachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            foreach (GameObject zone in new[] { caseOut.gameObject, ak.ShompolObj.preattachedBounds })
            {
                zone.layer = 9;
            }
            ZatvornayaRama carrier = ak.ZatvornayaRamaObj;
            Vector3 rest = carrier.transform.position;
            carrier.attachedBlockedBounds.transform.position = rest + Vector3.right * 0.2f;
            carrier.attachedBlockedBounds.transform.GetChild(0).position = rest;
            carrier.attachedReloadBounds.transform.position = rest + Vector3.right * 0.5f;
            carrier.attachedReloadBounds.transform.GetChild(0).position = carrier.attachedBlockedBounds.transform.position;
            carrier.BulletOutOfMagazinPos.position = rest + Vector3.right * 0.3f;
            carrier.BulletEmmitPos.position = rest + Vector3.right * 0.4f;
            carrier.BulletPos.parent = carrier.transform;
            carrier.BulletPos.localPosition = Vector3.zero;
        }

        // the AKS-74U's as the AK's, less the case and the ramrod that it has not; the Kobra sight's stops (down, up);
        // the flame arrestor's zone on the layer that DetailController.isPointCollidesFromCamera looks at
        static void AKS74U(GameController game)
        {
            AK(game);
            AKS74UGameController g = (AKS74UGameController)game;
            UnityEngine.Object.Destroy(g.PenalObj.gameObject);
            UnityEngine.Object.Destroy(g.ShompolObj.gameObject);
            g.KobraObj.toAngle = new Vector3(0, 90, 0);
            g.ArrestorObj.predetachedBounds.layer = 9;
        }

        // the AKS-74's as the AK's, less the case that it has not; the GP-30's trigger stops apart; the compensator's
        // zone, and the bayonet, the GP-30 and its grenade each sliding on along their zone to where they sit (the zones
        // on the layer that DetailController.isPointCollidesFromCamera looks at); the sky that the grenade flies through
        // around the weapon
        static void AKS74(GameController game)
        {
            AK(game);
            AKS74GameController g = (AKS74GameController)game;
            UnityEngine.Object.Destroy(g.PenalObj.gameObject);
            g.GP30SpuskObj.toAngle = new Vector3(0, 30, 0);
            GameObject[][] slides = { new[] { g.BayonetObj.preattachedBounds, g.BayonetObj.attachedBounds },
                new[] { g.GP30Obj.preattachedBounds, g.GP30Obj.attachedBounds }, new[] { g.VOG25Obj.preattachedBounds, g.VOG25Obj.attachedBounds } };
            g.DTKObj.predetachedBounds.layer = 9;
            foreach (GameObject[] slide in slides)
            {
                slide[0].layer = 9;
                slide[1].transform.position = slide[0].transform.GetChild(0).position;
            }
            g.VOG25Obj.SkyBounds.GetComponent<BoxCollider>().size = new Vector3(100, 100, 100);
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
            // the striker's travel runs forward, to the primer; the breech face rides on the slide, and the chamber's end
            // lies halfway along the slide's recoil
            PMGameController pm = (PMGameController)game;
            pm.objUdarnik.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.right;
            pm.objZatvor.BulletPos.parent = pm.objZatvor.transform;
            pm.objZatvor.BulletPos.localPosition = Vector3.zero;
            pm.BulletEmmiterObj.zatvorBounds.transform.GetChild(0).localPosition = Vector3.left * 0.5f;
        }
    
        // the TT's zones (the objects that are not parts, and the bounds ends) on layer 9, where the parts look for
        // the zones they connect in (DetailController.isPointCollidesFromCamera); the parts stay on the Touching layer
        static void TT(GameController game)
        {
            foreach (Transform part in GameObject.Find("Weapon").transform)
            {
                if (part.gameObject.layer == 0) part.gameObject.layer = 9;
                part.GetChild(0).gameObject.layer = 9;
            }
        }

        static void VSS(GameController game)
        {
            VSSGameController g = (VSSGameController)game;
            // the magazine holds what StartGame loads into it (the VSS's 20, the SR-3M's 30)
            g.Magazin.max_ammo_size = g is SR3MGameController ? 30 : 20;
            // the safety's two stops apart
            g.Predohranitel.toAngle = new Vector3(0, 90, 0);
            // the hammer's travel ends where its spring drives it
            g.Udarnik.attachedBounds.transform.GetChild(0).localPosition = Vector3.left;
        }
    }
}
