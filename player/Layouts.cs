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
        // pulled, fired, at rest), and the return spring's guide coming out the way the spring pushes it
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
        }

        // the AKS-74U's as the AK's, less the case and the ramrod that it has not
        static void AKS74U(GameController game)
        {
            AK(game);
            UnityEngine.Object.Destroy(((AKGameController)game).PenalObj.gameObject);
            UnityEngine.Object.Destroy(((AKGameController)game).ShompolObj.gameObject);
        }

        // the AKS-74's as the AK's, less the case that it has not; the GP-30's trigger stops apart
        static void AKS74(GameController game)
        {
            AK(game);
            UnityEngine.Object.Destroy(((AKS74GameController)game).PenalObj.gameObject);
            ((AKS74GameController)game).GP30SpuskObj.toAngle = new Vector3(0, 30, 0);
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
            // the stops apart: the safety (fire, safe), the magazine and the cover (turned in, turned on),
            // the trigger (pulled, fired, held by the safety, at rest)
            g.Predohranitel.toAngle = new Vector3(0, 90, 0);
            g.Magazin.toAngle = new Vector3(0, 30, 0);
            g.Krishka.toAngle = new Vector3(0, 30, 0);
            g.Kryuchok.unBlockedAngle = new Vector3(0, 10, 0);
            g.Kryuchok.fireAngle = new Vector3(0, 20, 0);
            g.Kryuchok.blockedAngle = new Vector3(0, 25, 0);
            g.Kryuchok.toAngle = new Vector3(0, 30, 0);
            g.Kryuchok.transform.localEulerAngles = g.Kryuchok.toAngle;
            // the bounds ends that a part comes off towards lie behind it (the optics, the butt, the gas tube and the
            // cover come off backwards, the bolt out of the carrier forwards, the SR-3M's forearm downwards); the springs
            // come out of their seats forwards and off backwards
            foreach (GameObject bounds in new[] { g.PSO.predetachedBounds, g.Priklad.predetachedBounds, g.GazTube.predetachedBounds,
                g.Krishka.predetachedBounds, g.Zatvor.attachedBounds, g.PrujinaVozvrat.preattachedBounds, g.PrujinaBoevaya.preattachedBounds })
            {
                bounds.transform.GetChild(0).localPosition = Vector3.left;
            }
            if (g is SR3MGameController) g.Cevio.predetachedBounds.transform.GetChild(0).localPosition = Vector3.back;
            g.PrujinaVozvrat.preattachedBounds.transform.position = g.PrujinaBoevaya.preattachedBounds.transform.position = Vector3.right;
            // the hammer: its spring drives it forward to where it strikes, before the bolt; the cocking point lies
            // ahead of it, so that drawing the carrier cocks it
            g.Udarnik.attachedBounds.transform.position = Vector3.right;
            g.Udarnik.attachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            g.Udarnik.attachedVzvodBounds.transform.GetChild(0).localPosition = Vector3.left * 0.25f;
            // the carrier's travel, each stage ending where the next begins: in battery at -1, held by the bolt stop
            // back to -0.5, recoiling to 0, lifted off at 0.5 and 1; the chamber rides on it, the case is thrown out and
            // the next round leaves the magazine on the way back
            VSSZatvornayaRama rama = g.ZatvornayaRama;
            GameObject[] travel = { rama.attachedBlockedBounds, rama.attachedReloadBounds, rama.predetachedBounds, rama.preattachedBounds };
            for (int i = 0; i < travel.Length; i++)
            {
                travel[i].transform.position = Vector3.right * 0.5f * (i - 1);
                travel[i].transform.GetChild(0).localPosition = Vector3.left * 0.5f;
            }
            rama.BulletPos.parent = rama.transform;
            rama.BulletPos.localPosition = Vector3.zero;
            rama.BulletEmmitPos.position = Vector3.left * 0.25f;
            rama.BulletOutOfMagazinPos.position = Vector3.left * 0.4f;
            // the zones where the parts connect, on the layer that DetailController.isPointCollidesFromCamera looks at
            foreach (GameObject zone in new[] { g.Magazin.predetachedBounds, g.PSO.predetachedBounds, g.Glushak.predetachedBounds,
                g.Cevio.predetachedBounds, g.GazTube.predetachedBounds, g.Priklad.predetachedBounds, g.Krishka.predetachedBounds,
                g.PrujinaVozvrat.preattachedBounds, g.PrujinaBoevaya.preattachedBounds, g.Zatvor.attachedBounds, rama.preattachedBounds,
                g.Udarnik.attachedVzvodBounds.transform.GetChild(0).gameObject })
            {
                zone.layer = 9;
            }
        }
    }
}
