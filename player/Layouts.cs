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
            ["m1911GameCtrl"] = game => M1911((m1911GameCtrl)game),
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
            Transform slide = g.slideObj.transform;
            // the slide's travel runs back from where its spring holds it, to where its recoil stops
            g.slideObj.attachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            g.slideObj.attachedZaderzkaBounds.transform.GetChild(0).localPosition = Vector3.left;
            // the breech face and the firing pin with its travel ride on the slide; the trigger bar's sear that holds the
            // firing pin stays on the frame, so the slide's recoil takes the pin behind it
            g.slideObj.BulletPusherPos.parent = slide;
            g.firingPinObj.transform.parent = slide;
            g.firingPinObj.moveBoundsObj.transform.parent = slide;
            g.firingPinObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.left * 0.1f;
            g.firingPinObj.firingPinHoldPoint.transform.position = g.firingPinObj.moveBoundsObj.transform.position + Vector3.left * 0.05f;
            // the trigger's stops: forward, the end of its blocked travel, pulled through
            g.triggerObj.blockedMaxAngle = new Vector3(0, 10, 0);
            g.triggerObj.openedMaxAngle = new Vector3(0, 20, 0);
            // the trigger bar rises along its diagonal as the trigger goes through, and its pusher lifts the firing pin
            // safety past the point where it frees the pin
            g.triggerBarLookToPointObj.DiagonalBounds.transform.GetChild(0).localPosition = Vector3.forward * 0.1f;
            g.firingPinSafetyObj.firingPinSafetyPusherPoint.transform.parent = g.triggerBarLookToPointObj.transform;
            g.firingPinSafetyObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.forward * 0.1f;
            g.firingPinSafetyObj.firingPinReleasedPoint.transform.position = g.firingPinSafetyObj.transform.position + Vector3.forward * 0.05f;
            // the slide lock rests up at the end of its travel, above its release point; the slide in battery stands
            // before the point where the lock holds it, and goes off forward: first to where the lock let it, then along
            // its pre-attached and pre-detached travels
            Vector3 slideLock = g.slideLockObj.boundsPoint2Blocked.transform.position;
            g.slideLockObj.boundsPoint2Released.transform.position = slideLock + Vector3.back * 0.1f;
            g.slideLockObj.moveBoundsObj.transform.position = slideLock + Vector3.back * 0.2f;
            g.slideObj.SlideReleaseLockPoint.transform.position = slide.position + Vector3.left * 0.1f;
            g.slideObj.SlideReleaseLockSlidePos.transform.position = slide.position + Vector3.right * 0.05f;
            g.slideObj.preAttachedBounds.transform.position = slide.position + Vector3.right * 0.3f;
            g.slideObj.preAttachedBounds.transform.GetChild(0).position = slide.position;
            g.slideObj.preDetachedBounds.transform.position = slide.position + Vector3.right * 0.6f;
            g.slideObj.preDetachedBounds.transform.GetChild(0).position = g.slideObj.preAttachedBounds.transform.position;
            // off the frame the slide goes on again back and down, where its connect point comes over the frame's zone
            g.slideObj.detachedBounds.transform.GetChild(0).localPosition = Vector3.back;
            g.slideObj.ConnectToFramePoint.transform.parent = slide;
            g.slideObj.ConnectToFramePoint.transform.localPosition = new Vector3(-1, 0, 0.6f);
            // the recoil spring comes off back and goes on at the barrel's zone; the barrel comes off down and out
            g.recoilSpringObj.attachedBounds.transform.GetChild(0).localPosition = Vector3.left * 0.3f;
            g.barrelObj.preAttachedBounds.transform.GetChild(0).localPosition = Vector3.back * 0.1f;
            g.barrelObj.preDetachedBounds.transform.position = g.barrelObj.preAttachedBounds.transform.GetChild(0).position;
            g.barrelObj.preDetachedBounds.transform.GetChild(0).localPosition = Vector3.back * 0.3f;
            g.recoilSpringObj.ConnectPoint.transform.parent = g.recoilSpringObj.transform;
            g.recoilSpringObj.ConnectZone.transform.position = g.recoilSpringObj.transform.position + Vector3.right;
            // the zones where the parts connect, on the layer that DetailController.isPointCollidesFromCamera looks at
            foreach (GameObject zone in new[] { g.slideObj.attachedZaderzkaBounds.transform.GetChild(0).gameObject,
                g.recoilSpringObj.ConnectZone.gameObject, g.barrelObj.barrelLookToPoint, g.magazineObj.predetachedBounds })
            {
                zone.layer = 9;
            }
            // in battery the breech face stands before the extraction point and the round on the magazine;
            // the slide's uncoupler zone reaches the uncoupler only when the slide is back
            Vector3 breech = g.slideObj.BulletPusherPos.position;
            g.slideObj.BulletExtractPos.position = breech + Vector3.left * 0.5f;
            g.bulletEmmiterObj.magazinBounds.transform.position = breech + Vector3.left * 0.3f;
            g.bulletEmmiterObj.magazinBounds.transform.GetChild(0).localPosition = Vector3.left * 0.2f;
            g.uncouplerObj.sliderUncouplerZone.transform.parent = slide;
            g.uncouplerObj.sliderUncouplerZone.transform.position = g.uncouplerObj.transform.position + Vector3.right;
            // the rounds' places in the magazine, each under the one above it, the top one at the lips
            Glock17_bulletInMagazine[] rounds = g.magazineObj.objPodavatel.bullets;
            rounds[0].startPosition.name = "buletPosFinish";
            for (int i = 1; i < rounds.Length; i++)
            {
                rounds[i].startPosition.transform.parent = rounds[i - 1].startPosition.transform;
                rounds[i].startPosition.transform.localPosition = Vector3.down * 0.01f;
            }
        }
    
        static void M1911(m1911GameCtrl g)
        {
            Transform slide = g.slideObj.transform;
            Vector3 battery = slide.position;
            // the slide's travel back from battery: locked to the barrel, with the barrel, without it, to the slide stop,
            // and on to where its recoil ends
            SetBounds(g.slideObj.attachedBlockedBounds, battery, battery + Vector3.left * 0.1f);
            SetBounds(g.slideObj.attachedWithBarrelBounds, battery + Vector3.left * 0.1f, battery + Vector3.left * 0.3f);
            SetBounds(g.slideObj.attachedWithoutBarrelBounds, battery + Vector3.left * 0.3f, battery + Vector3.left * 0.8f);
            SetBounds(g.slideObj.attachedStoperBounds, battery + Vector3.left * 0.8f, battery + Vector3.left);
            // the breech face rides on the slide, in battery before the extraction point and the round on the magazine
            g.slideObj.BulletPusherPos.parent = slide;
            g.slideObj.BulletPusherPos.position = battery;
            g.slideObj.BulletExtractPos.position = battery + Vector3.left * 0.5f;
            SetBounds(g.BulletEmmiterObj.magazinBounds, battery + Vector3.left * 0.3f, battery + Vector3.left * 0.5f);
            // the hammer's stops, from fully back through full cock, half cock and the sear's release to down on the
            // firing pin; the slide's pusher stands straight before it in battery and pushes it back as the slide recoils
            Transform hammer = g.hammerObj.transform;
            g.hammerObj.maxAngle = new Vector3(0, 10, 0);
            g.hammerObj.CockedAngle = new Vector3(0, 20, 0);
            g.hammerObj.SafetyLockedAngle = new Vector3(0, 30, 0);
            g.hammerObj.SafetyAngle = new Vector3(0, 40, 0);
            g.hammerObj.fireBackAngle = new Vector3(0, 50, 0);
            g.hammerObj.objSlidePusherPoint.transform.parent = slide;
            g.hammerObj.objSlidePusherPoint.transform.position = hammer.position + Vector3.forward;
            // the firing pin's blow is short
            g.firingPinObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.right * 0.05f;
            // the trigger's take-up, then its pull; the disconnector's pusher goes back with it past the sear
            SetBounds(g.triggerObj.BlockedBounds, g.triggerObj.transform.position, g.triggerObj.transform.position + Vector3.left * 0.1f);
            SetBounds(g.triggerObj.PushedBounds, g.triggerObj.transform.position + Vector3.left * 0.1f, g.triggerObj.transform.position + Vector3.left * 0.3f);
            // the sear behind the hammer turned to it; in full cock its nose meets the notch (the cocked zone before it),
            // at half cock the hammer's notch point comes into the sear's safety zone; turned by the disconnector it
            // leaves both
            m1911Sear sear = g.searObj;
            sear.transform.position = hammer.position + Vector3.forward;
            sear.transform.localEulerAngles = new Vector3(0, 180, 0);
            sear.DisconnectorPusherPoint.transform.parent = g.triggerObj.transform;
            sear.DisconnectorPusherPoint.transform.position = sear.transform.position + new Vector3(0.15f, 0, 1);
            sear.SearCockedZone.transform.position = hammer.position + Vector3.forward * 0.5f;
            sear.SearCockedZone.GetComponent<BoxCollider>().size = Vector3.one * 0.2f;
            sear.KurokZacepPoint.transform.parent = hammer;
            sear.KurokZacepPoint.transform.localPosition = Vector3.zero;
            sear.SearSafetyZone.transform.parent = sear.transform;
            sear.SearSafetyZone.transform.position = hammer.position + Quaternion.Euler(g.hammerObj.SafetyLockedAngle) * Vector3.right;
            sear.SearSafetyZone.GetComponent<BoxCollider>().size = Vector3.one * 0.1f;
            // the slide's recoil presses the disconnector down: its pusher follows a point on the slide, along the slide's
            // line (the plain detail that is its pusher is the barrel link's and the trigger springs' too)
            g.disconnectorObj.disconnectorPushPointAssist.transform.parent = slide;
            g.disconnectorObj.disconnectorPushPointAssist.transform.position = battery;
            SetBounds(g.disconnectorObj.disconnectorPushPoint.moveBoundsObj, battery, battery + Vector3.left * 0.2f);
            // the zones where the parts connect, on the layer that DetailController.isPointCollidesFromCamera looks at,
            // each where its part goes on; the parts carry their connect points; the slide's connect point over its zone,
            // the slide stop's over its own
            g.recoilSpringObj.ConnectZone.transform.position = g.recoilSpringObj.AttachedBounds.transform.position;
            g.recoilGuideObj.ConnectZone.transform.position = g.recoilGuideObj.PreDetachedBounds.transform.position;
            g.recoilPlugObj.ConnectZone.transform.position = g.recoilPlugObj.AttachedBounds.transform.position;
            foreach (GameObject zone in new[] { g.slideObj.connectZone.gameObject, g.barrelObj.PreAttachBounds.transform.GetChild(0).gameObject,
                g.barrelBushingObj.AttachBounds, g.recoilSpringObj.ConnectZone.gameObject, g.recoilGuideObj.ConnectZone.gameObject,
                g.recoilPlugObj.ConnectZone.gameObject, g.slideStopObj.attachBounds.transform.GetChild(0).gameObject, g.magazineObj.predetachedBounds })
            {
                zone.layer = 9;
            }
            g.barrelObj.BarrelConnectPoint.transform.parent = g.barrelObj.transform;
            g.barrelBushingObj.connectPoint.transform.parent = g.barrelBushingObj.transform;
            g.recoilSpringObj.ConnectPoint.transform.parent = g.recoilSpringObj.transform;
            g.recoilGuideObj.ConnectPoint.transform.parent = g.recoilGuideObj.transform;
            g.recoilPlugObj.ConnectPoint.transform.parent = g.recoilPlugObj.transform;
            g.slideObj.connectPoint.transform.position = g.slideObj.connectZone.transform.position;
            g.slideStopObj.disconnectPoint.transform.position = g.slideStopObj.DisconnectZone.transform.position;
            // the magazine's way in ends where it seats
            g.magazineObj.predetachedBounds.transform.GetChild(0).position = g.magazineObj.attachedBounds.transform.position;

            void SetBounds(GameObject bounds, Vector3 from, Vector3 to)
            {
                bounds.transform.position = from;
                bounds.transform.GetChild(0).position = to;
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
