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
            ["pp19GameCtrl"] = game => PP19((pp19GameCtrl)game),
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
            // the parts come off forward (-x): each bounds' end before its start
            foreach (GameObject bounds in new[] { g.slideObj.AttachBounds, g.slideObj.PreAttachBounds, g.slideObj.DetachBounds,
                g.barrelObj.AttachBounds, g.barrelObj.DetachBounds, g.receiverObj.PreAttachBounds, g.receiverObj.DetachBounds,
                g.reloaderObj.onSlideBounds })
            {
                bounds.transform.GetChild(0).localPosition = Vector3.left;
            }
            // the zones where the parts connect, on the layer that DetailController.isPointCollidesFromCamera looks at
            foreach (GameObject zone in new[] { g.usmObj.AttachBounds, g.buttObj.AttachBounds, g.slideObj.PreAttachBounds,
                g.barrelObj.AttachBounds, g.magazineObj.AttachBounds })
            {
                zone.transform.GetChild(0).gameObject.layer = 9;
            }
            g.receiverObj.ConnectPoint.layer = 9;
            g.receiverLockObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.down * 0.02f;
            // the barrel and the charging handle turn up, the trigger back, to their stops
            g.barrelObj.toAngle = g.reloaderObj.toAngle = new Vector3(60, 0, 0);
            g.triggerObj.toAngle = new Vector3(0, 30, 0);
            // the charging handle's pusher holds the slide; the bolt's face (where the round rides, and its pusher) on
            // the slide: from battery (-1) to the rear (0) it passes the magazine's top round (-0.2), draws it over the
            // lips (-0.5) into the chamber (-0.8), and pulls the case back along the extraction path (-1.3 to -0.3)
            g.reloaderObj.SlidePusherPoint.transform.parent = g.reloaderObj.transform;
            g.reloaderObj.SlidePusherPoint.transform.localPosition = Vector3.zero;
            g.BulletEmmiterObj.ZatvorBulletPos.parent = g.slideObj.transform;
            g.BulletEmmiterObj.ZatvorBulletPos.localPosition = Vector3.zero;
            g.BulletEmmiterObj.PusherPoint2.transform.parent = g.slideObj.transform;
            g.BulletEmmiterObj.PusherPoint2.transform.localPosition = Vector3.zero;
            g.BulletEmmiterObj.zatvorBounds.transform.position = Vector3.left * 1.3f;
            foreach (GameObject top in new[] { g.BulletEmmiterObj.magazinBounds, g.BulletEmmiterObj.RightMagazinBounds, g.BulletEmmiterObj.LeftMagazineBounds })
            {
                top.transform.position = Vector3.left * 0.2f;
                top.transform.GetChild(0).localPosition = Vector3.left * 0.3f;
                Transform chamber = new GameObject(top.name + "_chamber").transform;
                chamber.parent = top.transform.GetChild(0);
                chamber.localPosition = Vector3.left * 0.3f;
            }
            // the magazine's rounds are the children of its rounds object (augMagazineBullets counts them): its 30 and two
            augMagazineBullets rounds = g.magazineObj.MagazineBulletsObj;
            UnityEngine.Object.Destroy(rounds.transform.GetChild(0).gameObject);
            foreach (GameObject position in rounds.positions1) UnityEngine.Object.Destroy(position);
            foreach (GameObject position in rounds.positions2) UnityEngine.Object.Destroy(position);
        }

        static void PP19(pp19GameCtrl g)
        {
            ak74_USM usm = g.ak74USMObj;
            // the stops: magazine, receiver cover and trigger turn to 30; the hammer's on its sears at 20, 40, 50 and
            // its end at 60; the selector's multi 20 and hold 40
            g.pp19MagazineObj.toAngle = g.pp19RecieverCloserObj.toAngle = usm.ak74TriggerObj.toAngle = new Vector3(0, 30, 0);
            usm.ak74HammerObj.frontSearAngle = new Vector3(0, 20, 0);
            usm.ak74HammerObj.backSearAngle = new Vector3(0, 40, 0);
            usm.ak74HammerObj.autoSearAngle = new Vector3(0, 50, 0);
            usm.ak74HammerObj.toAngle = new Vector3(0, 60, 0);
            usm.ak74SelectorObj.toAngle = new Vector3(0, 40, 0);
            usm.ak74SelectorObj.multiAngle = new Vector3(0, 20, 0);
            // the trigger's hitch in its cocked zone when the trigger rests; the sears' zones away from the hammer
            usm.ak74TriggerObj.HitchPoint.transform.parent = usm.ak74TriggerObj.transform;
            usm.ak74TriggerObj.HitchPoint.transform.localPosition = Vector3.forward;
            usm.ak74TriggerObj.CockedZoneObj.transform.position = new Vector3(0.5f, 0, 0.866f);
            usm.ak74TriggerObj.CockedZoneObj.size = Vector3.one * 0.2f;
            usm.ak74AutoSearObj.SearCockedZoneObj.transform.position = usm.ak74BackSearObj.CockedZoneObj.transform.position = Vector3.up * 5;
            // the slide's stops back along +x: reload 1, off its guide 2, free 3; the bolt's face (the round, the hammer's
            // pusher) rides on it, and draws the round from the magazine's top (0.5) over its lips (1.5) into the chamber (0.4)
            pp19Slider slider = g.pp19SliderObj;
            slider.reloadBounds.transform.position = Vector3.right;
            slider.predetachedBounds.transform.position = Vector3.right * 2;
            slider.detachedBounds.transform.GetChild(0).localPosition = Vector3.right * 3;
            g.pp19BulletEmmiterObj.ZatvorBulletPos.parent = slider.transform;
            g.pp19BulletEmmiterObj.ZatvorBulletPos.localPosition = Vector3.zero;
            usm.ak74HammerObj.objSlidePusherPoint.transform.parent = slider.transform;
            usm.ak74HammerObj.objSlidePusherPoint.transform.localPosition = Vector3.forward;
            g.pp19BulletEmmiterObj.magazinBounds.transform.position = Vector3.right * 0.5f;
            Transform feed = new GameObject("feed").transform;
            feed.parent = g.pp19BulletEmmiterObj.magazinBounds.transform.GetChild(0);
            feed.localPosition = Vector3.left * 1.1f;
            // the fired bullet flies forward out of the barrel, past the muzzle where it flashes
            g.pp19BulletFiredObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.forward;
            // the recoil spring comes off back, the hand guard off forward and aside
            g.pp19RecoilObj.preattachedBounds.transform.position = Vector3.right;
            g.pp19RecoilObj.preattachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            g.pp19HandGuardObj.predetachedBounds.transform.GetChild(0).localPosition = new Vector3(-1, 0, 1);
            g.pp19HandGuardObj.detachedBounds.transform.GetChild(0).localPosition = new Vector3(-1, 0, 1);
            // the zones where the parts connect, on the layer that DetailController.isPointCollidesFromCamera looks at
            foreach (GameObject zone in new[] { g.pp19HandGuardObj.predetachedBounds.transform.GetChild(0).gameObject,
                slider.predetachedBounds.transform.GetChild(0).gameObject, g.pp19RecoilObj.ConnectZone,
                g.pp19RecieverCloserObj.predetachedBounds, g.pp19MuzzleObj.predetachedBounds, g.pp19SilencerObj.predetachedBounds,
                g.pp19MagazineObj.predetachedBounds })
            {
                zone.layer = 9;
            }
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
            // the safety's two stops apart
            g.Predohranitel.toAngle = new Vector3(0, 90, 0);
            // the hammer's travel ends where its spring drives it
            g.Udarnik.attachedBounds.transform.GetChild(0).localPosition = Vector3.left;
        }
    }
}
