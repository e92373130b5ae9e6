using System;
using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;

namespace WeaponFieldStrip.Player
{
    /// <summary>What a weapon's saved scene lays out that one object per reference cannot: where its parts rest against
    /// each other, so that the scene stands still until a part is moved.</summary>
    public static class Layouts
    {
        /// <summary>
        /// Keyed by the controller's exact class name. APB is laid out as the APS, and the SR-3M as
        /// the VSS; each entry branches on the subclass for its own parts.
        /// </summary>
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
            ["m4a1GameController"] = game => M4A1((m4a1GameController)game),
            ["pp19GameCtrl"] = game => PP19((pp19GameCtrl)game),
        };

        public static void LayOut(GameController game)
        {
            // the HUD's time scale steps: slower, then slowest
            game.TimeScale1 = 0.5f;
            game.TimeScale2 = 0.25f;
            // GetType().Name is the runtime class, so a controller with no entry gets only the
            // time scale steps.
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
            // the slide's travel along the frame, from battery back: the safety's hold, the recoil to the hold-open stop,
            // the hold-open bounds' end behind it, the strip's way back to the lift, and forward off the frame
            APS_zatvor slide = g.objZatvor;
            // The slide's stages meet end to start: 0 to -0.1, -0.1 to -1.2, -1.2 to -1.4, -1.4 to
            // -1.6, then forward from -1.6 to 0.4, where it comes off.
            Segment(slide.attachedBlockedBounds, 0, -0.1f);
            Segment(slide.attachedBounds, -0.1f, -1.2f);
            Segment(slide.attachedZaderzkaBounds, -1.2f, -1.4f);
            Segment(slide.preAttachedBounds, -1.4f, -1.6f);
            Segment(slide.preDetachedBounds, -1.6f, 0.4f);
            // The same 0.4 where the pre-detached travel ends.
            slide.WithSpringDetachPoint.transform.position = Vector3.right * 0.4f;
            // the recoil spring comes off forward along the barrel, its two ways end to end: drawn from where it rests to
            // the barrel's muzzle end, and on off it; its free way runs through the zone where it goes back on
            Segment(g.objVozvrat.attachedBounds, 0.5f, 0);
            Segment(g.objVozvrat.preattachedBounds, 1, 0.5f);
            slide.middleAngle = new Vector3(0, 10, 0);
            slide.toAngle = new Vector3(0, 20, 0);
            // the slide stop rests down (toAngle), clear of the slide; put up by an empty magazine it holds the slide back
            g.objZaderjka.toAngle = new Vector3(0, 10, 0);
            g.objZaderjka.transform.localEulerAngles = g.objZaderjka.toAngle;
            // the breech face, the pusher of the magazine's top round and the hammer's cocking cam ride on the slide
            Ride(slide.BulletPos, slide, Vector3.zero);
            Ride(g.objMagazin.ZatvorBulletPusherPoint.transform, slide, Vector3.zero);
            // 1.29 along the slide and 1 across, 0.1 beyond the point the hammer is pushed at
            // (1.19).
            Ride(g.objKurok.objZatvorPusherPoint.transform, slide, new Vector3(1.29f, 0, 1));
            g.objKurok.objPushedByZatvorPoint.transform.position = Vector3.right * 1.19f;
            // the magazine's top round: its rear where the slide takes it, its front where the slide chambers it
            Segment(g.BulletEmmiterObj.magazinBounds, -0.3f, -0.5f);
            // Chained: both second magazine bounds sit at -0.5, the end of the top round's travel.
            g.BulletEmmiterObj.OddMagazinBounds2.transform.position = g.BulletEmmiterObj.EvenMagazinBounds2.transform.position = Vector3.left * 0.5f;
            // the follower's round slots lie in the magazine, not on the follower that moves to them
            foreach (GameObject slot in g.objMagazin.objPodavatel.bulletPositions) slot.transform.parent = g.objMagazin.transform;
            // the magazine drawn out comes down out of the grip (-z): out of its seat, down its way and free below it; the
            // box of rounds lies beside the weapon past the end of that way, where a finger drops it
            Vector3 grip = g.objMagazin.predetachedBounds.transform.position;
            // From the grip along +z: seated 0.5 to 0.6, drawn 0 to 0.5, and free from 0 down to
            // -1; the box of rounds lies 0.5 past that, at -1.5.
            Way(g.objMagazin.attachedBounds, grip + Vector3.forward * 0.5f, grip + Vector3.forward * 0.6f);
            Way(g.objMagazin.predetachedBounds, grip, grip + Vector3.forward * 0.5f);
            Way(g.objMagazin.detachedBounds, grip, grip + Vector3.back);
            g.objMagazin.reloadObject.transform.position = grip + Vector3.back * 1.5f;
            // the hammer's stops (furthest back, full cock, where the trigger bar starts, half cock, struck) and the trigger's
            g.objKurok.maxAngle = new Vector3(0, 10, 0);
            g.objKurok.boevoyAngle = new Vector3(0, 20, 0);
            g.objKurok.startMoveTiagaAngle = new Vector3(0, 40, 0);
            g.objKurok.predohrAngle = new Vector3(0, 50, 0);
            g.objKurok.otboyAngle = new Vector3(0, 60, 0);
            g.objSpusk.releasedAngle = new Vector3(0, 10, 0);
            g.objSpusk.blockedAngle = new Vector3(0, 15, 0);
            g.objSpusk.poluvzvodAngle = new Vector3(0, 40, 0);
            g.objSpusk.maxAngle = new Vector3(0, 70, 0);
            // the trigger bar hangs on the trigger and looks back to its rest point, and its rear turns the sear with the
            // pull; the sear holds the cocked hammer until the pull turns it off
            APS_spusk trigger = g.objSpusk;
            Ride(trigger.objTiaga.transform, trigger, Vector3.forward);
            Ride(g.objSheptalo.RazobshitelPusherPoint.transform, trigger.objTiaga.transform, Vector3.forward * 0.9f);
            g.objSheptalo.KurokOnVzvodZone.transform.position = new Vector3(-0.15f, 0, 0.8f);
            // the disconnector, put on by the recoil, pushes the bar's rear aside (and a little down, -z) with the pull, off
            // the sear; the rate reducer (its way between its stops is its bounds) carries a push point that comes up to the
            // bar's rest at the automatic stop, pushing the bar back, and stays below the bar at the single stop and struck down
            Vector3 rest = trigger.objTiagaLookToPoint.transform.position;
            // The bar's way starts at its rest point and runs 1 aside and 0.1 down.
            trigger.tiagaBounds.transform.position = rest;
            trigger.tiagaBounds.transform.GetChild(0).position = rest + new Vector3(-1, 0, -0.1f);
            APS_zamedlitel reducer = g.objZamedlitel;
            // The reducer's own travel is its Bounds object.
            reducer.moveBoundsObj = reducer.Bounds;
            Ride(trigger.zamedlitelPushPoint.transform, reducer, Vector3.zero);
            reducer.AutoPosition.transform.position = rest;
            reducer.SinglePosition.transform.position = rest + Vector3.back * 0.3f;
            reducer.DownHalfBound.transform.position = rest + Vector3.back * 0.5f;
            // Down the bar's rest: automatic at 0, single 0.3 below, struck down half at 0.5, full
            // at 0.7; its way runs from the full stop up to the single stop.
            reducer.Bounds.transform.position = reducer.DownFullBound.transform.position = rest + Vector3.back * 0.7f;
            // The reducer starts at its single stop.
            reducer.Bounds.transform.GetChild(0).position = reducer.transform.position = reducer.SinglePosition.transform.position;
            // the bullet flies forward out past the muzzle
            g.objBullet.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.forward;
            g.objBullet.flamePosition.transform.position = Vector3.forward * 0.5f;
            // the zones where the parts connect, on the layer that DetailController.isPointCollidesFromCamera looks at
            List<GameObject> zones = new List<GameObject> { g.objVozvrat.preattachedBounds, g.objMagazin.predetachedBounds,
                g.objZatvor.WithSpringDetachPoint, g.objZatvor.WithoutSpringDetachPoint };
            if (g is APBGameController apb)
            {
                zones.Add(apb.objTrubka.attachedBounds.transform.GetChild(0).gameObject);
                zones.Add(apb.objPriklad.preAttachedBounds.transform.GetChild(0).gameObject);
                zones.Add(apb.objGlushak.preAttachedBounds.transform.GetChild(0).gameObject);
                zones.Add(apb.objGlushak.prikladBounds);
                // the stock comes off the grip's rear downward (-z) and lies free on below
                Vector3 stock = apb.objPriklad.preAttachedBounds.transform.position;
                // The stock's way runs 0.5 down from its seat, and its free way 1 further on, from
                // 0.5 to 1.5 below.
                Way(apb.objPriklad.preAttachedBounds, stock, stock + Vector3.back * 0.5f);
                Way(apb.objPriklad.detachedBounds, stock + Vector3.back * 0.5f, stock + Vector3.back * 1.5f);
                // with the silencer off (or loose) the slide's forward stop is where it comes off the frame
                apb.objGlushak.ZatvorStoporPoint.transform.position = slide.WithSpringDetachPoint.transform.position;
            }
            // Layer 9 is the one the zones are looked for on, as in each layout below.
            foreach (GameObject zone in zones) zone.layer = 9;

            // a bounds object's two ends along the weapon's length
            static void Segment(GameObject bounds, float from, float to)
            {
                // The start is set first: moving the bounds object also moves its child, so the
                // end must be placed after it.
                bounds.transform.position = Vector3.right * from;
                bounds.transform.GetChild(0).position = Vector3.right * to;
            }

            // a bounds object's two ends elsewhere
            static void Way(GameObject bounds, Vector3 from, Vector3 to)
            {
                bounds.transform.position = from;
                bounds.transform.GetChild(0).position = to;
            }

            // a point that rides on a part, where it is on it
            static void Ride(Transform point, Component part, Vector3 at)
            {
                // Local positions, so a point placed on a part moves with it.
                point.parent = part.transform;
                point.localPosition = at;
            }
        }

        static void AUG(augGameCtrl g)
        {
            // the fired bullet flies forward out of the barrel, past the muzzle where it flashes
            g.BulletFired.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.forward;
            // the parts come off forward (-x): each bounds' end before its start
            foreach (GameObject bounds in new[] { g.slideObj.AttachBounds, g.slideObj.PreAttachBounds, g.slideObj.DetachBounds,
                g.barrelObj.AttachBounds, g.barrelObj.DetachBounds, g.receiverObj.PreAttachBounds, g.receiverObj.DetachBounds,
                g.reloaderObj.onSlideBounds })
            {
                // Each end 1 along -x in the part's own frame.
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
            // The extraction path starts 1.3 back; its end, 1 along the bounds' x, falls at -0.3.
            g.BulletEmmiterObj.zatvorBounds.transform.position = Vector3.left * 1.3f;
            foreach (GameObject top in new[] { g.BulletEmmiterObj.magazinBounds, g.BulletEmmiterObj.RightMagazinBounds, g.BulletEmmiterObj.LeftMagazineBounds })
            {
                // Each top-round way runs from -0.2 to -0.5; its new "_chamber" child, 0.3 beyond
                // that end, marks the chamber at -0.8.
                top.transform.position = Vector3.left * 0.2f;
                top.transform.GetChild(0).localPosition = Vector3.left * 0.3f;
                Transform chamber = new GameObject(top.name + "_chamber").transform;
                chamber.parent = top.transform.GetChild(0);
                chamber.localPosition = Vector3.left * 0.3f;
            }
            // the magazine's rounds are the children of its rounds object (augMagazineBullets counts them): its 30 and two
            augMagazineBullets rounds = g.magazineObj.MagazineBulletsObj;
            // Fill put every positions1 and positions2 element under this object; removing them
            // and its "_end" child leaves only the other children for augMagazineBullets to count.
            UnityEngine.Object.Destroy(rounds.transform.GetChild(0).gameObject);
            foreach (GameObject position in rounds.positions1) UnityEngine.Object.Destroy(position);
            foreach (GameObject position in rounds.positions2) UnityEngine.Object.Destroy(position);
            // the magazine comes off down (-z) its well, as its checks read the move, at the well's end, where a reloaded one
            // comes back, and is carried on down to its box of rounds beside the weapon
            augMagazine mag = g.magazineObj;
            mag.AttachBounds.transform.GetChild(0).localPosition = Vector3.back;
            // Chained: the respawn point and the start of the way out sit where the seated way
            // ends, 1 down from its start.
            mag.respawnPoint.transform.position = mag.DetachBounds.transform.position = mag.AttachBounds.transform.GetChild(0).position;
            mag.DetachBounds.transform.GetChild(0).localPosition = Vector3.back * 2;
            // The way out runs 2 further down, and the box of rounds lies 0.5 beyond it.
            mag.reloadObject.transform.position = mag.DetachBounds.transform.GetChild(0).position + Vector3.back * 0.5f;
        }

        static void PP19(pp19GameCtrl g)
        {
            ak74_USM usm = g.ak74USMObj;
            // the stock folds from open (0) to folded
            g.pp19StockObj.toAngle = new Vector3(0, 0, 170);
            // the stops: magazine, receiver cover and trigger turn to 30; the selector's multi 20 and hold 40
            g.pp19MagazineObj.toAngle = g.pp19RecieverCloserObj.toAngle = usm.ak74TriggerObj.toAngle = new Vector3(0, 30, 0);
            usm.ak74SelectorObj.toAngle = new Vector3(0, 40, 0);
            usm.ak74SelectorObj.multiAngle = new Vector3(0, 20, 0);
            // the hammer's stops where it bears on the sears (ak74_hammer's influence ranges): caught by the trigger's front
            // sear at 56 (pushing the trigger to 28.5), by the back sear at 85, past the auto sear at 85.5 to its end at 85.8
            ak74_hammer hammer = usm.ak74HammerObj;
            hammer.frontSearAngle = new Vector3(0, 56, 0);
            hammer.backSearAngle = new Vector3(0, 85, 0);
            hammer.autoSearAngle = new Vector3(0, 85.5f, 0);
            hammer.toAngle = new Vector3(0, 85.8f, 0);
            // the trigger's hitch in its cocked zone from 24 to 30: pulled further, its sear lets the hammer go
            usm.ak74TriggerObj.HitchPoint.transform.parent = usm.ak74TriggerObj.transform;
            usm.ak74TriggerObj.HitchPoint.transform.localPosition = Vector3.forward;
            // The hitch sits 1 forward of the trigger; turned 30° about y it lands at (sin 30°, 0,
            // cos 30°) = (0.5, 0, 0.866), the zone's middle.
            usm.ak74TriggerObj.CockedZoneObj.transform.position = new Vector3(0.5f, 0, 0.866f);
            usm.ak74TriggerObj.CockedZoneObj.size = Vector3.one * 0.2f;
            // on single the back sear (0 to 30) holds the hammer with its hitch in its cocked zone from 3 on: the hammer back
            // turns it in (27 at 85) while the trigger is held, the trigger let go draws it out near its rest (past 24); on
            // automatic it turns to its blocked point, out of the zone. The auto sear's zone lies away: the slide's pusher
            // holds the hammer back until the slide is home
            usm.ak74TriggerObj.onBackSearAngle = usm.ak74TriggerObj.toAngle;
            ak74_backSear back = usm.ak74BackSearObj;
            back.toAngle = new Vector3(0, 30, 0);
            back.HitchPoint.transform.parent = back.transform;
            back.HitchPoint.transform.localPosition = Vector3.forward;
            back.CockedZoneObj.transform.position = new Vector3(0.28f, 0, 0.93f);
            back.CockedZoneObj.size = new Vector3(0.45f, 0.2f, 0.15f);
            back.ak74BackSearLookToBlockedPoint.transform.position = Vector3.forward;
            // Five units up, beyond anything that moves in the weapon.
            usm.ak74AutoSearObj.SearCockedZoneObj.transform.position = Vector3.up * 5;
            // the slide's stops back along +x: the end of its travel on safe and the reload stop 1, off its guide 2, free 3.
            // The bolt's face (the round) and the hammer's pusher (0.1 across from the hammer's pivot, turning it past the
            // back sear from 1.14) ride on it; behind the travel on safe it takes the magazine's top round (1.5), which goes into the chamber as
            // the face passes 1.4 forward, and throws the case out at 1.8
            pp19Slider slider = g.pp19SliderObj;
            slider.reloadBounds.transform.position = Vector3.right;
            slider.predetachedBounds.transform.position = Vector3.right * 2;
            // Positions along +x: the reload stop at 1, off the guide at 2, and free out to 3.
            slider.detachedBounds.transform.GetChild(0).localPosition = Vector3.right * 3;
            g.pp19BulletEmmiterObj.ZatvorBulletPos.parent = slider.transform;
            g.pp19BulletEmmiterObj.ZatvorBulletPos.localPosition = Vector3.zero;
            hammer.objSlidePusherPoint.transform.parent = slider.transform;
            // 0.1 across from the slider, which carries it.
            hammer.objSlidePusherPoint.transform.localPosition = Vector3.forward * 0.1f;
            g.pp19BulletEmmiterObj.magazinBounds.transform.position = Vector3.right * 1.5f;
            // Its end 1.8 along the slide's travel, where the case is thrown out.
            g.pp19BulletEmmiterObj.zatvorBounds.transform.GetChild(0).localPosition = Vector3.right * 1.8f;
            Transform feed = new GameObject("feed").transform;
            feed.parent = g.pp19BulletEmmiterObj.magazinBounds.transform.GetChild(0);
            // The magazine's way runs from 1.5 to 2.5; this point, 1.1 back from that end, lies at
            // 1.4, where the round is chambered.
            feed.localPosition = Vector3.left * 1.1f;
            // the fired bullet flies forward out of the barrel, past the muzzle where it flashes
            g.pp19BulletFiredObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.forward;
            // the recoil spring comes off back, the hand guard off forward and aside
            g.pp19RecoilObj.preattachedBounds.transform.position = Vector3.right;
            g.pp19RecoilObj.preattachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            g.pp19HandGuardObj.predetachedBounds.transform.GetChild(0).localPosition = new Vector3(-1, 0, 1);
            g.pp19HandGuardObj.detachedBounds.transform.GetChild(0).localPosition = new Vector3(-1, 0, 1);
            // the magazine, off where it comes out of the well, is carried away along -z to its box of rounds beside the
            // weapon
            g.pp19MagazineObj.detachedBounds.transform.GetChild(0).localPosition = Vector3.back * 2;
            // 0.5 past the end of the magazine's way out, which runs 2 along -z.
            g.pp19MagazineObj.reloadObject.transform.position = Vector3.back * 2.5f;
            // the zones where the parts connect, on the layer that DetailController.isPointCollidesFromCamera looks at
            foreach (GameObject zone in new[] { g.pp19HandGuardObj.predetachedBounds.transform.GetChild(0).gameObject,
                slider.predetachedBounds.transform.GetChild(0).gameObject, g.pp19RecoilObj.ConnectZone,
                g.pp19RecieverCloserObj.predetachedBounds, g.pp19MuzzleObj.predetachedBounds, g.pp19SilencerObj.predetachedBounds,
                g.pp19MagazineObj.predetachedBounds })
            {
                zone.layer = 9;
            }
        }

        // the M4A1's travels run back (+x) from where each part rests closed: the carrier and the charging handle from
        // closed (0) past the bolt catch (0.5) to open (1), then out of the receiver (2, 3); the magazine drops out
        // along +x and comes in along +z; the trigger, hammer and selector with their stops apart
        static void M4A1(m4a1GameController g)
        {
            m4a1ZatvornayaRama rama = g.ZatvornayaRamaObj;
            foreach (GameObject[] travel in new[] {
                new[] { rama.attachedBounds, rama.attachedWithoutDampferBounds, rama.predetachedBounds },
                new[] { g.RychagObj.attachedBounds, g.RychagObj.attachedWithoutDampferBounds, g.RychagObj.predetachedBounds } })
            {
                for (int i = 0; i < travel.Length; i++)
                {
                    // Travel stages laid end to start: seated from 1 back to 0, without the buffer
                    // from 2 to 1, pre-detached from 3 to 2.
                    travel[i].transform.position = Vector3.right * (i + 1);
                    travel[i].transform.GetChild(0).localPosition = Vector3.left;
                }
            }
            // the carrier's travel ends where its stop stands (closed, or on the bolt catch); the handle and the carrier
            // push each other at one point, and the round rides on the carrier's breech face
            rama.attachedPoint2 = rama.attachedBounds.transform.GetChild(0).gameObject;
            rama.attachedPoint2Zaderjka.position = Vector3.right * 0.5f;
            rama.jamPoint.transform.position = Vector3.right * 0.2f;
            foreach (Transform point in new[] { rama.RychagPoint, rama.BulletPos }) point.parent = rama.transform;
            g.RychagObj.ZatvornayaRamaPoint.parent = g.RychagObj.transform;
            // going back, the spent case is thrown out, then the next round rises (short of the bolt catch, so that it
            // rises under a carrier held open); going forward, the round is pushed into the chamber
            rama.BulletEmmitPos.position = Vector3.right * 0.4f;
            rama.BulletOutOfMagazinPos.position = Vector3.right * 0.45f;
            rama.BulletOutOfMagazinPos.GetChild(0).localPosition = Vector3.left * 0.2f;
            // out of the receiver the carrier turns, and it and the handle lie on a line that runs into their way in
            rama.toAngle = new Vector3(0, 30, 0);
            // Chained: both free ways run 4 along their own x from where they start.
            rama.detachedBounds.transform.GetChild(0).localPosition = g.RychagObj.detachedBounds.transform.GetChild(0).localPosition = Vector3.right * 4;
            // the bolt group's travels: the firing pin out forward (+x), the cam pin out along +z, the bolt out back (-x),
            // the bolt resting at its travel's end when pinned or not
            g.UdarnikObj.attachedBounds.transform.GetChild(0).localPosition = Vector3.left * 0.5f;
            g.ZatvorPinObj.attachedBounds.transform.GetChild(0).localPosition = Vector3.back * 0.3f;
            // Pinned, the bolt rests at the end of its seated way.
            g.ZatvorObj.attachedWithPinPoint.transform.position = g.ZatvorObj.attachedBounds.transform.GetChild(0).position;
            // the spring comes out along -z onto a line that runs back through its way in
            m4a1SpringDampfer spring = g.SpringDampferObj;
            // Chained: both the spring's pre-attached way and its free way start 1 along -z, and
            // the pre-attached one runs 1 back up from there.
            spring.preattachedBounds.transform.position = spring.detachedBounds.transform.position = Vector3.back;
            spring.preattachedBounds.transform.GetChild(0).localPosition = Vector3.forward;
            // the lower swings from closed past its block (5) to open (30), and out (40)
            g.LowerObj.rotateBeforeDetachBlockAngle = new Vector3(0, 5, 0);
            g.LowerObj.detachAngle = new Vector3(0, 30, 0);
            g.LowerObj.rotateUnblockAngle = new Vector3(0, 40, 0);
            // the zones where the parts go in, on the layer that DetailController.isPointCollidesFromCamera looks at
            foreach (GameObject zone in new[] { rama.predetachedBounds, g.RychagObj.predetachedBounds, g.MagazinObj.predetachedBounds,
                spring.preattachedBounds, g.UdarnikObj.attachedBounds, g.ZatvorPinObj.attachedBounds, g.ZatvorObj.attachedBounds })
            {
                zone.layer = 9;
            }
            // the forward assist pushes the carrier forward
            g.ForwardAssistObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.left * 0.5f;

            // the magazine: seated (-0.1), unlatched (0), out (1); a new one comes in along +z to where it drops out
            m4a1Magazin mag = g.MagazinObj;
            mag.attachedBounds.transform.GetChild(0).localPosition = Vector3.left * 0.1f;
            mag.predetachedBounds.transform.position = Vector3.right;
            mag.predetachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            // The magazine's way out starts 1 along +x, where its end (local -1) lies at 0. The
            // free way runs from (1, 0, -2) up 2 to (1, 0, 0), where that way begins.
            mag.respawnPoint.transform.position = mag.detachedBounds.transform.position = new Vector3(1, 0, -2);
            mag.detachedBounds.transform.GetChild(0).localPosition = Vector3.forward * 2;
            // the box of rounds beside the weapon, at the far end of the magazine's way out, where a finger drops it
            mag.reloadObject.transform.position = new Vector3(1, 0, -2.5f);

            // trigger: pulled free, fires, held by the safety, at rest; hammer: fallen, cocked;
            // selector: safe, safe held by a fallen hammer, single, automatic
            g.KryuchokObj.fromAngle = g.KryuchokObj.unBlockedAngle = new Vector3(0, 5, 0);
            g.KryuchokObj.fireAngle = new Vector3(0, 15, 0);
            g.KryuchokObj.blockedAngle = new Vector3(0, 20, 0);
            g.KryuchokObj.toAngle = new Vector3(0, 30, 0);
            g.KurokObj.toAngle = new Vector3(0, 30, 0);
            g.PerevodchicObj.blockedHoldAngle = new Vector3(0, 10, 0);
            g.PerevodchicObj.singleAngle = new Vector3(0, 20, 0);
            // Chained: automatic is also the selector's last stop.
            g.PerevodchicObj.multiAngle = g.PerevodchicObj.toAngle = new Vector3(0, 40, 0);
        }

        static void Glock17(Glock17GameController g)
        {
            // the fired bullet flies forward out of the barrel, past the muzzle where it flashes
            g.bulletFiredObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.forward;
            Transform slide = g.slideObj.transform;
            // the slide's travel runs back from where its spring holds it to the slide stop's notch, and on from there to
            // where its recoil stops
            g.slideObj.attachedBounds.transform.GetChild(0).localPosition = Vector3.left * 0.8f;
            // The seated travel ends 0.8 back, where the slide-stop stage starts; that stage runs
            // to 1 back.
            g.slideObj.attachedZaderzkaBounds.transform.position = Vector3.left * 0.8f;
            g.slideObj.attachedZaderzkaBounds.transform.GetChild(0).position = Vector3.left;
            // the slide stop rests down, rides up on the slide's side (offStopAngle, 1 past down), and rises into the notch
            // (toAngle) when the notch, riding on the slide, is over it: from the notch back to the recoil's end
            Glock17_slideStoper stop = g.slideStoperObj;
            stop.toAngle = new Vector3(0, 10, 0);
            stop.zaderjkaPoint.parent = slide;
            // The zone, 0.25 wide along x around -0.9, spans -1.025 to -0.775, over the slide-stop
            // stage.
            stop.zaderjkaZone.transform.position = Vector3.left * 0.9f;
            ((BoxCollider)stop.zaderjkaZone).size = new Vector3(0.25f, 1, 1);
            // the breech face and the firing pin with its travel ride on the slide; the trigger bar's sear that holds the
            // firing pin stays on the frame, so the slide's recoil takes the pin behind it
            g.slideObj.BulletPusherPos.parent = slide;
            g.firingPinObj.transform.parent = slide;
            g.firingPinObj.moveBoundsObj.transform.parent = slide;
            g.firingPinObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.left * 0.1f;
            // The hold point lies halfway along the pin's 0.1 travel.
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
            // Down the slide lock's way: held at its end, released 0.1 below, its way starting 0.2
            // below.
            g.slideLockObj.boundsPoint2Released.transform.position = slideLock + Vector3.back * 0.1f;
            g.slideLockObj.moveBoundsObj.transform.position = slideLock + Vector3.back * 0.2f;
            g.slideObj.SlideReleaseLockPoint.transform.position = slide.position + Vector3.left * 0.1f;
            g.slideObj.SlideReleaseLockSlidePos.transform.position = slide.position + Vector3.right * 0.05f;
            // Pre-attached runs from 0.3 forward back to battery; pre-detached from 0.6 forward
            // back to 0.3, its end at the pre-attached start.
            g.slideObj.preAttachedBounds.transform.position = slide.position + Vector3.right * 0.3f;
            g.slideObj.preAttachedBounds.transform.GetChild(0).position = slide.position;
            g.slideObj.preDetachedBounds.transform.position = slide.position + Vector3.right * 0.6f;
            g.slideObj.preDetachedBounds.transform.GetChild(0).position = g.slideObj.preAttachedBounds.transform.position;
            // off the frame the slide goes on again back and down, where its connect point comes over the frame's zone
            g.slideObj.detachedBounds.transform.GetChild(0).localPosition = Vector3.back;
            g.slideObj.ConnectToFramePoint.transform.parent = slide;
            // 1 back and 0.6 up, in the slide's frame.
            g.slideObj.ConnectToFramePoint.transform.localPosition = new Vector3(-1, 0, 0.6f);
            // the recoil spring comes off back and goes on at the barrel's zone; the barrel comes off down and out
            // the spring rides on the slide, its travel and the zone where it goes on with it
            g.recoilSpringObj.attachedBounds.transform.parent = slide;
            g.recoilSpringObj.attachedBounds.transform.GetChild(0).localPosition = Vector3.left * 0.3f;
            g.barrelObj.preAttachedBounds.transform.GetChild(0).localPosition = Vector3.back * 0.1f;
            // The pre-detached way starts at the pre-attached end, 0.1 down, and runs 0.3 on.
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
            // Extraction 0.5 back from the breech face; the top round's way runs from 0.3 to 0.5
            // back.
            g.slideObj.BulletExtractPos.position = breech + Vector3.left * 0.5f;
            g.bulletEmmiterObj.magazinBounds.transform.position = breech + Vector3.left * 0.3f;
            g.bulletEmmiterObj.magazinBounds.transform.GetChild(0).localPosition = Vector3.left * 0.2f;
            g.uncouplerObj.sliderUncouplerZone.transform.parent = slide;
            g.uncouplerObj.sliderUncouplerZone.transform.position = g.uncouplerObj.transform.position + Vector3.right;
            // the magazine as the scene holds it, loaded (an empty one raises the slide stop); out of the grip it falls
            // down (-z) along its way, to the box of rounds beside the weapon, where a finger drops it
            g.magazineObj.ammo_size = g.magazineObj.MAX_AMMO;
            // it rests up in the grip; the catch pressed (along its short way up) lets it drop to the top of its way out,
            // down which it comes off, and up which it goes in again once over the grip's opening
            g.magazineObj.attachedBounds.transform.GetChild(0).localPosition = Vector3.forward * 0.05f;
            g.magazineObj.predetachedBounds.transform.position = Vector3.back * 0.1f;
            // Its way out runs 0.1 down from the origin, the end of the seated way, 0.05 up.
            g.magazineObj.predetachedBounds.transform.GetChild(0).position = Vector3.zero;
            ((BoxCollider)g.magazineObj.predetachedBounds.GetComponent<Collider>()).size = new Vector3(1, 1, 0.2f);
            g.magazineLockObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.up * 0.05f;
            g.magazineObj.detachedBounds.transform.GetChild(0).localPosition = Vector3.back * 2;
            g.magazineObj.reloadObject.transform.position = Vector3.back * 2.5f;
            // the rounds' places in the magazine, each under the one above it, the top one at the lips
            Glock17_bulletInMagazine[] rounds = g.magazineObj.objPodavatel.bullets;
            // rounds[0] is the top place.
            rounds[0].startPosition.name = "buletPosFinish";
            for (int i = 1; i < rounds.Length; i++)
            {
                // Each place hangs 0.01 below the one before, so with 32 places the last lies 0.31
                // under the top.
                rounds[i].startPosition.transform.parent = rounds[i - 1].startPosition.transform;
                rounds[i].startPosition.transform.localPosition = Vector3.down * 0.01f;
            }
        }
    
        static void M1911(m1911GameCtrl g)
        {
            // the fired bullet flies forward out of the barrel, past the muzzle where it flashes
            g.BulletFiredObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.forward;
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
            // The top round's way runs 0.3 to 0.5 back, ending at the extraction point.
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
            // 1 forward of the hammer; set in world space after parenting, so it still rides on
            // the slide.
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
            // Turned 180° to face the hammer it stands 1 in front of.
            sear.transform.localEulerAngles = new Vector3(0, 180, 0);
            sear.DisconnectorPusherPoint.transform.parent = g.triggerObj.transform;
            sear.DisconnectorPusherPoint.transform.position = sear.transform.position + new Vector3(0.15f, 0, 1);
            sear.SearCockedZone.transform.position = hammer.position + Vector3.forward * 0.5f;
            sear.SearCockedZone.GetComponent<BoxCollider>().size = Vector3.one * 0.2f;
            sear.KurokZacepPoint.transform.parent = hammer;
            sear.KurokZacepPoint.transform.localPosition = Vector3.zero;
            sear.SearSafetyZone.transform.parent = sear.transform;
            // A point 1 along the hammer's x, turned 30° about y: Euler(0, 30, 0) · (1, 0, 0) =
            // (0.866, 0, -0.5) from the hammer.
            sear.SearSafetyZone.transform.position = hammer.position + Quaternion.Euler(g.hammerObj.SafetyLockedAngle) * Vector3.right;
            sear.SearSafetyZone.GetComponent<BoxCollider>().size = Vector3.one * 0.1f;
            // the slide's recoil presses the disconnector down: its pusher follows a point on the slide, along the slide's
            // line (the plain detail that is its pusher is the barrel link's and the trigger springs' too)
            g.disconnectorObj.disconnectorPushPointAssist.transform.parent = slide;
            g.disconnectorObj.disconnectorPushPointAssist.transform.position = battery;
            SetBounds(g.disconnectorObj.disconnectorPushPoint.moveBoundsObj, battery, battery + Vector3.left * 0.2f);
            // the slide comes off forward along the rails to where it leaves the frame, the zone where it goes on
            // again; its connect point rides on it
            SetBounds(g.slideObj.preDetachedBounds, battery + Vector3.right * 0.8f, battery);
            g.slideObj.connectZone.transform.position = battery + Vector3.right * 0.8f;
            g.slideObj.connectPoint.transform.parent = slide;
            // going on, the slide's connect point passes the safety's start halfway: the slide pushes the safety off
            g.slideObj.safetyStartPosition.transform.position = battery + Vector3.right * 0.4f;
            // the safety's notch rides on the slide and holds the safety's start only in battery: out of it the safety
            // does not go on
            g.slideObj.onSafetyZone.transform.parent = slide;
            // The notch is 0.02 wide along x at 0.4, where the safety's start is.
            g.slideObj.onSafetyZone.transform.position = battery + Vector3.right * 0.4f;
            ((BoxCollider)g.slideObj.onSafetyZone).size = new Vector3(0.02f, 1, 1);
            // in the slide ride the ways and zones of the parts that go into it, each from its seat: the barrel
            // (seated, and out forward and down; its link's place as it goes in), the bushing (out forward), the recoil
            // plug (out forward) and the guide (out back); the spring's way and zone ride on the guide (off forward)
            g.barrelObj.AttachedBounds.transform.GetChild(0).localPosition = Vector3.zero;
            g.barrelObj.PreAttachBounds.transform.GetChild(0).localPosition = new Vector3(0.3f, 0, -0.3f);
            g.barrelBushingObj.AttachBounds.transform.GetChild(0).localPosition = Vector3.right * 0.3f;
            g.recoilPlugObj.AttachedBounds.transform.GetChild(0).localPosition = Vector3.right * 0.3f;
            g.recoilGuideObj.PreDetachedBounds.transform.GetChild(0).localPosition = Vector3.left * 0.5f;
            g.recoilSpringObj.AttachedBounds.transform.GetChild(0).localPosition = Vector3.right * 0.3f;
            g.recoilSpringObj.ConnectZone.transform.position = g.recoilSpringObj.AttachedBounds.transform.position;
            g.recoilGuideObj.ConnectZone.transform.position = g.recoilGuideObj.PreDetachedBounds.transform.position;
            g.recoilPlugObj.ConnectZone.transform.position = g.recoilPlugObj.AttachedBounds.transform.position;
            foreach (GameObject onSlide in new[] { g.barrelObj.AttachedBounds, g.barrelObj.PreAttachBounds, g.barrelObj.BarrelLinkUnmovePoint,
                g.barrelBushingObj.AttachBounds, g.recoilPlugObj.AttachedBounds, g.recoilPlugObj.ConnectZone.gameObject,
                g.recoilGuideObj.AttachedOnSlideBounds, g.recoilGuideObj.PreDetachedBounds, g.recoilGuideObj.ConnectZone.gameObject })
            {
                // Parenting keeps world positions, so each way and zone stays where it was set and
                // then moves with the slide.
                onSlide.transform.parent = slide;
            }
            // Chained: the spring's way and zone both ride on the guide.
            g.recoilSpringObj.AttachedBounds.transform.parent = g.recoilSpringObj.ConnectZone.transform.parent = g.recoilGuideObj.transform;
            // the zones where the parts connect, on the layer that DetailController.isPointCollidesFromCamera looks at,
            // each where its part goes on; the parts carry their connect points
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
            // the bushing turns from where it locks the recoil plug to where it lets the plug out
            g.barrelBushingObj.RemovingSpringAngle = new Vector3(30, 0, 0);

            // the slide stop rests down (toAngle, as it goes on), rides up on the slide's side (offStopAngle) and rises
            // into the slide's hold-open notch (toward onStopAngle); taken off it turns further down (toDetachAngle),
            // after its pin has come out a little along its -up
            m1911SlideStop stop = g.slideStopObj;
            // Chained: rest and attach angles are the same 10.
            stop.toAngle = stop.toAttachAngle = new Vector3(0, 10, 0);
            stop.offStopAngle = new Vector3(0, 15, 0);
            stop.onStopAngle = new Vector3(0, 25, 0);
            stop.attachBounds.transform.GetChild(0).localPosition = Vector3.down * 0.05f;
            // its lug lies under the slide once the slide is out of battery; the hold-open notch rides on the slide and
            // comes over the lug from where the slide meets the stop (0.8 back) to its full recoil
            stop.SlideStopPoint.position = battery + Vector3.left * 0.6f;
            stop.slideStopZone.transform.position = battery + Vector3.right * 0.3f;
            ((BoxCollider)stop.slideStopZone).size = new Vector3(0.3f, 0.1f, 0.1f);
            stop.slideStopZone.transform.parent = slide;
            // the disassembly notch rides on the slide and meets the stop's ledge 0.2 back from battery, where the stop
            // comes out or goes in and holds the slide
            stop.disconnectPoint.transform.parent = slide;
            // The same 0.2 back as the slide's connect position below.
            stop.DisconnectZone.transform.position = battery + Vector3.left * 0.2f;
            ((BoxCollider)stop.DisconnectZone).size = new Vector3(0.1f, 1, 1);
            g.slideObj.slideStopConnectPosition.transform.position = battery + Vector3.left * 0.2f;

            // the magazine as the scene holds it, loaded (an empty one raises the slide stop); its way in ends where it
            // seats, and out of the grip it falls down (-z) along its way to the box of rounds, where a finger drops it
            m1911Magazine magazine = g.magazineObj;
            magazine.ammo_size = magazine.MAX_AMMO;
            // The way in ends where the seated way starts.
            magazine.predetachedBounds.transform.GetChild(0).position = magazine.attachedBounds.transform.position;
            magazine.detachedBounds.transform.GetChild(0).localPosition = Vector3.back * 2;
            magazine.reloadObject.transform.position = Vector3.back * 2.5f;

            void SetBounds(GameObject bounds, Vector3 from, Vector3 to)
            {
                bounds.transform.position = from;
                bounds.transform.GetChild(0).position = to;
            }
        }

        // the AK's selectors with their stops apart (flag open, half, closed; safety single, multi, held short of hold
        // while the carrier is back, hold; trigger pulled free, fired, held by the safety, at rest); the magazine's turn
        // off its latch, its zone, its way free and its box of rounds; the cover's, gas tube's, return spring's, bolt's
        // and bolt carrier's stops and ways on and off (below); the case's way out of the butt, past its lock, then free;
        // the ramrod put down before its way in; the zones where the case and the ramrod go in (on the layer that
        // DetailController.isPointCollidesFromCamera looks at); the bolt carrier's travel back from where it rests, to its
        // block's end (the bolt turned free) and on to where it stops, the round riding on it back past the magazine's
        // lips and then past the ejection point
        static void AK(GameController game)
        {
            AKGameController ak = (AKGameController)game;
            ak.FlagObj.middleAngle = new Vector3(0, 45, 0);
            ak.FlagObj.toAngle = new Vector3(0, 90, 0);
            ak.PredohranitelObj.multiAngle = new Vector3(0, 20, 0);
            ak.PredohranitelObj.toAngle = new Vector3(0, 40, 0);
            ak.PredohranitelObj.preholdAngle = new Vector3(0, 25, 0);
            ak.KryuchokObj.unBlockedAngle = new Vector3(0, 10, 0);
            ak.KryuchokObj.fireAngle = new Vector3(0, 20, 0);
            ak.KryuchokObj.blockedAngle = new Vector3(0, 25, 0);
            ak.KryuchokObj.toAngle = new Vector3(0, 30, 0);
            ak.KryuchokObj.transform.localEulerAngles = ak.KryuchokObj.toAngle;
            // the return spring lies in at 30 and turns up to 0 to come out; its guide is pushed forward out of its seat,
            // lifted, and drawn back off its way (its zone at the way's back end)
            Prujina spring = ak.PrujinaObj;
            Vector3 seat = spring.transform.position;
            // Set on both the spring's angle and its toAngle: it lies in at 30.
            spring.transform.localEulerAngles = spring.toAngle = new Vector3(0, 30, 0);
            // Seated from 0.5 back up to the seat; pre-attached from 1 forward to 0.5 back.
            spring.attachedBounds.transform.position = seat + Vector3.left * 0.5f;
            spring.attachedBounds.transform.GetChild(0).position = seat;
            spring.preattachedBounds.transform.position = seat + Vector3.right;
            spring.preattachedBounds.transform.GetChild(0).position = seat + Vector3.left * 0.5f;
            spring.preattachedBounds.layer = 9;
            ak.MagazinObj.toAngle = new Vector3(0, 30, 0);
            // the magazine, once off its way, lies free along a way back from there under the weapon; the box of rounds
            // beside the weapon at that way's far end, clear of where the magazine comes off, where a finger drops it
            Magazin mag = ak.MagazinObj;
            Vector3 off = mag.predetachedBounds.transform.position;
            mag.detachedBounds.transform.position = off;
            // The free way runs 2 along x from where the magazine comes off; the box of rounds
            // lies 0.5 beyond.
            mag.detachedBounds.transform.GetChild(0).position = off + Vector3.right * 2;
            mag.reloadObject.transform.position = off + Vector3.right * 2.5f;
            Transform caseIn = ak.PenalObj.attachedBounds.transform, caseOut = ak.PenalObj.preattachedBounds.transform;
            caseIn.GetChild(0).localPosition = Vector3.left;
            // Chained: the case's pre-attached and free ways start 1 forward of its seat; the
            // pre-attached one ends at the seat.
            caseOut.position = ak.PenalObj.detachedBounds.transform.position = caseIn.position + Vector3.right;
            caseOut.GetChild(0).position = caseIn.position;
            ak.ShompolObj.detachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            foreach (GameObject zone in new[] { caseOut.gameObject, ak.ShompolObj.preattachedBounds, ak.MagazinObj.predetachedBounds })
            {
                zone.layer = 9;
            }
            // the cover turns up off its catch (0) from where it lies on (30), and slides back off its way; its zone
            Krishka cover = ak.KrishkaObj;
            cover.toAngle = new Vector3(0, 30, 0);
            cover.transform.localEulerAngles = cover.toAngle;
            // the gas tube the same, its turn held short of free (25, 5) while the flag is closed or the carrier in
            Gaztube tube = ak.GaztubeObj;
            tube.transform.localEulerAngles = tube.attachedAngle = new Vector3(0, 30, 0);
            tube.blockedAttachAngle = new Vector3(0, 25, 0);
            tube.blockedDetachAngle = new Vector3(0, 5, 0);
            foreach ((GameObject way, Transform part) in new[] { (cover.predetachedBounds, cover.transform), (tube.predetachedBounds, tube.transform) })
            {
                way.transform.position = part.position + Vector3.right;
                way.transform.GetChild(0).position = part.position;
                way.layer = 9;
            }
            // the bolt comes out of the carrier forwards (its zone there) and goes in backwards; once out it lies free
            // along the weapon
            Transform bolt = ak.ZatvorObj.transform, boltWay = ak.ZatvorObj.attachedBounds.transform, boltFree = ak.ZatvorObj.detachedBounds.transform;
            boltWay.position = bolt.position + Vector3.left;
            boltWay.GetChild(0).position = bolt.position;
            boltWay.gameObject.layer = 9;
            // The free bolt lies along a way from 3 back to 3 forward of its seat.
            boltFree.position = bolt.position + Vector3.left * 3;
            boltFree.GetChild(0).position = bolt.position + Vector3.right * 3;
            ZatvornayaRama carrier = ak.ZatvornayaRamaObj;
            Vector3 rest = carrier.transform.position;
            // Blocked travel from 0.2 back to rest; reload from 0.5 to 0.2; the round leaves the
            // magazine at 0.3 and is thrown out at 0.4.
            carrier.attachedBlockedBounds.transform.position = rest + Vector3.right * 0.2f;
            carrier.attachedBlockedBounds.transform.GetChild(0).position = rest;
            carrier.attachedReloadBounds.transform.position = rest + Vector3.right * 0.5f;
            carrier.attachedReloadBounds.transform.GetChild(0).position = carrier.attachedBlockedBounds.transform.position;
            carrier.BulletOutOfMagazinPos.position = rest + Vector3.right * 0.3f;
            carrier.BulletEmmitPos.position = rest + Vector3.right * 0.4f;
            carrier.BulletPos.parent = carrier.transform;
            carrier.BulletPos.localPosition = Vector3.zero;
            // the carrier lies in at 30 and turns up to 0 at its stop to come off; its way off runs on back past where it
            // frees the gas tube (its zone at the way's back end); once off it lies free along the weapon
            carrier.transform.localEulerAngles = carrier.toAngle = new Vector3(0, 30, 0);
            // The way off runs from 1.5 back to the reload travel's start at 0.5; the gas tube is
            // let go at 1.
            carrier.preattachedBounds.transform.position = rest + Vector3.right * 1.5f;
            carrier.preattachedBounds.transform.GetChild(0).position = carrier.attachedReloadBounds.transform.position;
            carrier.preattachedBounds.layer = 9;
            carrier.ReleaseGazTubePos.position = rest + Vector3.right;
            carrier.detachedBounds.transform.position = rest + Vector3.left * 3;
            carrier.detachedBounds.transform.GetChild(0).position = rest + Vector3.right * 3;
        }

        // the AKS-74U's as the AK's, less the case and the ramrod that it has not; the Kobra sight's stops (down, up);
        // the flame arrestor's and the silencer's zones on the layer that DetailController.isPointCollidesFromCamera looks at
        static void AKS74U(GameController game)
        {
            // The AK's layout first; then the parts this weapon lacks are removed.
            AK(game);
            AKS74UGameController g = (AKS74UGameController)game;
            UnityEngine.Object.Destroy(g.PenalObj.gameObject);
            UnityEngine.Object.Destroy(g.ShompolObj.gameObject);
            g.KobraObj.toAngle = new Vector3(0, 90, 0);
            // the stock folds from open (0) to folded
            g.PrikladObj.toAngle = new Vector3(0, 0, 170);
            g.ArrestorObj.predetachedBounds.layer = g.SilencerObj.predetachedBounds.layer = 9;
        }

        // the AKS-74's as the AK's, less the case that it has not; the GP-30's trigger stops apart (pulled, at rest); the
        // compensator's and the silencer's zones, and the bayonet, the GP-30 and its grenade each sliding on along their
        // zone to where they sit (the zones on the layer that DetailController.isPointCollidesFromCamera looks at); the sky
        // that the grenade flies through around the weapon, its way running out past the sky's edge, where the grenade bursts
        static void AKS74(GameController game)
        {
            AK(game);
            AKS74GameController g = (AKS74GameController)game;
            UnityEngine.Object.Destroy(g.PenalObj.gameObject);
            g.GP30SpuskObj.fromAngle = new Vector3(0, 5, 0);
            g.GP30SpuskObj.toAngle = new Vector3(0, 30, 0);
            // the stock folds from open (0) to folded
            g.PrikladObj.toAngle = new Vector3(0, 0, 170);
            GameObject[][] slides = { new[] { g.BayonetObj.preattachedBounds, g.BayonetObj.attachedBounds },
                new[] { g.GP30Obj.preattachedBounds, g.GP30Obj.attachedBounds }, new[] { g.VOG25Obj.preattachedBounds, g.VOG25Obj.attachedBounds } };
            g.DTKObj.predetachedBounds.layer = g.SilencerObj.predetachedBounds.layer = 9;
            // the optics come off backwards along their way, to its start (as the VSS's), and go on there
            g.PsoObj.predetachedBounds.transform.GetChild(0).localPosition = Vector3.left;
            g.PsoObj.predetachedBounds.layer = 9;
            foreach (GameObject[] slide in slides)
            {
                slide[0].layer = 9;
                // Each part's seat is where its sliding-on zone ends.
                slide[1].transform.position = slide[0].transform.GetChild(0).position;
            }
            g.VOG25Obj.SkyBounds.GetComponent<BoxCollider>().size = new Vector3(100, 100, 100);
            // A 100-unit box of sky, with the grenade's way running 100 back along x to its edge.
            g.VOG25Obj.SkyBounds.transform.GetChild(0).localPosition = Vector3.left * 100;
        }

        // the PM's parts along one line across the weapon, each bounds end behind its object; then what the PM's jobs need
        static void PM(GameController game)
        {
            int i = 0;
            foreach (Transform part in GameObject.Find("Weapon").transform)
            {
                // Each part 0.02 further along z (0.02, 0.04, …), so no two coincide; every end
                // lies 1 along -x in its part's frame.
                part.position = new Vector3(0, 0, 0.02f * ++i);
                part.GetChild(0).localPosition = Vector3.left;
            }
            PMGameController pm = (PMGameController)game;
            // the stops in the order the parts read them: the hammer turns back from its blow (otboy) past the safety
            // notch (predohr), where the trigger bar starts to move, to the cocked notch (boevoy) and its end (max);
            // the trigger pulls from released past the half-cock to its end, shorter while the slide is out of battery
            pm.objKurok.maxAngle = new Vector3(0, 10, 0);
            pm.objKurok.boevoyAngle = new Vector3(0, 20, 0);
            pm.objKurok.startMoveTiagaAngle = new Vector3(0, 30, 0);
            pm.objKurok.predohrAngle = new Vector3(0, 40, 0);
            pm.objKurok.otboyAngle = new Vector3(0, 50, 0);
            pm.objSpusk.releasedAngle = new Vector3(0, 10, 0);
            pm.objSpusk.blockedAngle = new Vector3(0, 12, 0);
            pm.objSpusk.poluvzvodAngle = new Vector3(0, 20, 0);
            pm.objSpusk.maxAngleBlockedByRychagVzvoda = new Vector3(0, 30, 0);
            pm.objSpusk.maxAngle = new Vector3(0, 40, 0);
            // the safety turns by a finger (RotateToDirection) from its hold to its single stop
            pm.objPredohr.fromAngle = pm.objPredohr.holdAngle = new Vector3(0, 10, 0);
            pm.objPredohr.toAngle = pm.objPredohr.singleAngle = new Vector3(0, 40, 0);
            pm.objSkoba.openAngle = new Vector3(0, 25, 0);
            pm.objSkoba.stateChangeAngle = new Vector3(0, 15, 0);
            // the slide lifts its rear end off the frame (toAngle), past the middle where its spring takes it up
            pm.objZatvor.middleAngle = new Vector3(0, 10, 0);
            pm.objZatvor.toAngle = new Vector3(0, 20, 0);

            // the slide's way along the frame, back from battery: the play the safety blocks, the recoil to the slide
            // stop, on to where it comes off the rails and is lifted; from there its spring sends it forward off the barrel
            PM_zatvor slide = pm.objZatvor;
            // Battery is read after the line-up above has moved the parts; back is -x.
            Vector3 battery = slide.attachedBlockedBounds.transform.position, back = Vector3.left;
            // Stages from battery meet end to start: 0 to 0.05, 0.05 to 1, 1 to 1.2, 1.2 to 1.4.
            // Then forward from 1.4 back to 0.5 ahead, and free from 0.5 to 1.5 ahead.
            Segment(slide.attachedBlockedBounds, battery, battery + back * 0.05f);
            Segment(slide.attachedBounds, battery + back * 0.05f, battery + back);
            Segment(slide.attachedZaderzkaBounds, battery + back, battery + back * 1.2f);
            Segment(slide.preAttachedBounds, battery + back * 1.2f, battery + back * 1.4f);
            Segment(slide.preDetachedBounds, battery + back * 1.4f, battery - back * 0.5f);
            Segment(slide.detachedBounds, battery - back * 0.5f, battery - back * 1.5f);
            slide.WithSpringDetachPoint.transform.position = battery - back * 0.5f;
            // the slide stop rests down (toAngle), clear of the slide; put up by an empty magazine it holds the slide back
            pm.objZaderjka.toAngle = new Vector3(0, 10, 0);
            pm.objZaderjka.transform.localEulerAngles = pm.objZaderjka.toAngle;
            // on the slide ride the breech face, its pusher of the magazine's rounds and its pusher of the hammer; the
            // round leaves the chamber halfway along the recoil, is taken from the magazine's lips and chambered just behind
            // battery; the slide pushes the hammer once past its safety notch, and cocks it before the slide stop
            foreach (Transform point in new[] { slide.BulletPos, pm.objMagazin.ZatvorBulletPusherPoint.transform })
            {
                point.parent = slide.transform;
                point.localPosition = Vector3.zero;
            }
            pm.BulletEmmiterObj.zatvorBounds.transform.GetChild(0).localPosition = back * 0.5f;
            Segment(pm.BulletEmmiterObj.magazinBounds, battery + back * 0.3f, battery + back * 0.4f);
            Transform hammer = pm.objKurok.transform;
            pm.objKurok.objZatvorPusherPoint.transform.parent = slide.transform;
            // A world offset taken from battery, which holds while the slide is at battery,
            // unturned.
            pm.objKurok.objZatvorPusherPoint.transform.localPosition = hammer.position + new Vector3(1.2f, 0, 1) - battery;
            // tan 40° ≈ 0.839: the pushed point lies about 0.839 along x from the hammer; 40 is
            // the safety notch angle set above.
            pm.objKurok.objPushedByZatvorPoint.transform.position = hammer.position + Vector3.right * (float)Math.Tan(40 * Math.PI / 180);
            // the hammer's cocked notch lies before the sear as it rests (looking back along the line); the trigger's pull
            // turns the sear off it
            pm.objSheptalo.KurokOnVzvodZone.transform.position = pm.objSheptalo.transform.position + Vector3.back * 0.6f;
            // the striker's travel runs forward, to the primer
            pm.objUdarnik.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.right;

            // the spring comes off forward along the barrel; the magazine goes in along the grip
            PM_vozvrat spring = pm.objVozvrat;
            Vector3 onBarrel = spring.preattachedBounds.transform.GetChild(0).position;
            Segment(spring.attachedBounds, onBarrel, onBarrel + back);
            PM_magazin magazine = pm.objMagazin;
            // The grip lies 1 back from where the way out starts.
            Vector3 grip = magazine.predetachedBounds.transform.position + back;
            Segment(magazine.detachedBounds, grip, grip + back);
            // Along +z: drawn from 0 to 0.5, seated from 0.5 to 0.6.
            Segment(magazine.predetachedBounds, grip, grip + Vector3.forward * 0.5f);
            Segment(magazine.attachedBounds, grip + Vector3.forward * 0.5f, grip + Vector3.forward * 0.6f);
            // the box of rounds beside the weapon, past the far end of the magazine's way out, where a finger drops it
            magazine.reloadObject.transform.position = grip + back * 1.5f;
            // the follower's round slots lie in the magazine, not on the follower that moves to them
            foreach (GameObject slot in magazine.objPodavatel.bulletPositions) slot.transform.parent = magazine.transform;
            // the zones where a detached part connects, on the layer that DetailController.isPointCollidesFromCamera looks at
            foreach (GameObject zone in new[] { slide.WithSpringDetachPoint, spring.preattachedBounds, magazine.predetachedBounds }) zone.layer = 9;

            void Segment(GameObject bounds, Vector3 from, Vector3 to)
            {
                bounds.transform.position = from;
                bounds.transform.GetChild(0).position = to;
            }
        }
    
        // the TT's zones (the objects that are not parts, and the bounds ends) on layer 9, where the parts look for
        // the zones they connect in (DetailController.isPointCollidesFromCamera); the parts stay on the Touching layer
        static void TT(GameController game)
        {
            foreach (Transform part in GameObject.Find("Weapon").transform)
            {
                // Parts left on layer 0 (not detail controllers, which sit on Touching) and every
                // part's end go to layer 9.
                if (part.gameObject.layer == 0) part.gameObject.layer = 9;
                part.GetChild(0).gameObject.layer = 9;
            }
            ttGameCtrl g = (ttGameCtrl)game;
            // the fired bullet flies forward out of the barrel, past the muzzle where it flashes
            g.bulletFiredObj.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.forward;
            // the housing's spring (along its right) holds it down on the frame: it faces back along its way off
            g.housingObj.toAngle = new Vector3(0, 180, 0);
            // the hammer's stops from back to front: full cock, cocked, the safety notch, held by the sear's safety lock, fired
            g.hammerObj.maxAngle = new Vector3(0, 20, 0);
            g.hammerObj.CockedAngle = new Vector3(0, 30, 0);
            g.hammerObj.SafetyAngle = new Vector3(0, 60, 0);
            g.hammerObj.SafetyLockedAngle = new Vector3(0, 70, 0);
            g.hammerObj.fireBackAngle = new Vector3(0, 90, 0);
            // the hammer's hitch rides on the hammer, its end in the sear's safety zone only while the hammer is on the safety
            // lock; the sear's face on the hammer looks into its cocked zone
            Transform hitch = g.searObj.HammerHitchPoint.transform;
            hitch.parent = g.hammerObj.transform;
            // Where the hitch's end lands when the hammer turns to its safety-lock angle of 70°.
            g.searObj.SearSafetyZone.transform.position = Quaternion.Euler(g.hammerObj.SafetyLockedAngle) * hitch.GetChild(0).position;
            ((BoxCollider)g.searObj.SearSafetyZone.GetComponent<Collider>()).size = Vector3.one * 0.1f;
            g.searObj.SearCockedZone.transform.position = Vector3.forward * 0.9f;
            // the trigger rests ahead of the sear (facing its lever's point there) and is pulled back (+z) to where it trips
            // the sear, then on to its full pull; the point that pushes the sear rides on it
            g.triggerObj.transform.position = g.triggerObj.BlockedBounds.transform.position = Vector3.back * 0.2f;
            g.triggerObj.BlockedBounds.transform.GetChild(0).localPosition = Vector3.forward * 0.1f;
            g.triggerObj.PushedBounds.transform.position = Vector3.back * 0.1f;
            g.triggerObj.PushedBounds.transform.GetChild(0).localPosition = Vector3.forward * 0.05f;
            g.searObj.TriggerPusherPoint.transform.position = new Vector3(-0.01f, 0, -0.1f);
            // Positioned first, then parented: parenting keeps the world place, so the point stays
            // there and rides on the trigger.
            g.searObj.TriggerPusherPoint.transform.parent = g.triggerObj.transform;
            // the slide rests in battery, where the hammer's safety lock holds it; behind that the barrel drops, then the
            // slide stop's notch, then the full recoil
            g.slideObj.attachedBlockedBounds.transform.GetChild(0).localPosition = Vector3.zero;
            g.slideObj.attachedWithBarrelBounds.transform.GetChild(0).localPosition = Vector3.left * 0.1f;
            // Stages: blocked at 0 (no length), with the barrel 0 to 0.1 back, without it 0.1 to
            // 0.5, then the stop 0.5 to 0.6.
            g.slideObj.attachedWithoutBarrelBounds.transform.position = Vector3.left * 0.1f;
            g.slideObj.attachedWithoutBarrelBounds.transform.GetChild(0).localPosition = Vector3.left * 0.4f;
            g.slideObj.attachedStoperBounds.transform.position = Vector3.left * 0.5f;
            g.slideObj.attachedStoperBounds.transform.GetChild(0).localPosition = Vector3.left * 0.1f;
            // with the slide stop out, the slide comes off the frame where it stands in battery, and the barrel out of the
            // slide where it stands in it: a finger's step on along +x (and +z, -z) takes each off
            g.slideObj.preDetachedBounds.transform.GetChild(0).localPosition = Vector3.zero;
            g.barrelObj.AttachedBounds.transform.GetChild(0).localPosition = Vector3.zero;
            // on the slide ride the breech face and, beside the hammer, the point that cocks it
            g.slideObj.BulletPusherPos.parent = g.slideObj.transform;
            g.hammerObj.objSlidePusherPoint.transform.position = Vector3.forward * 0.2f;
            g.hammerObj.objSlidePusherPoint.transform.parent = g.slideObj.transform;
            // going back, the breech face throws the round out past the ejection point and lets the next one up past the
            // magazine's lips; going forward, it takes that one into the chamber
            g.slideObj.BulletExtractPos.position = Vector3.left * 0.3f;
            g.BulletEmmiterObj.magazinBounds.transform.position = Vector3.left * 0.05f;
            g.BulletEmmiterObj.magazinBounds.transform.GetChild(0).localPosition = Vector3.left * 0.35f;
            // the slide stop: its spring holds it up in the frame, and drawn out (the stop's spring open) it goes down along
            // its -up to where it comes off; it rests turned down (toAngle 0), the slide holds it at 10 (released) and its
            // notch lets it rise to 30; the notch rides on the slide, over the stop's zone while the slide is back on its
            // stoper bounds, and lets the stop rise the further the slide comes forward onto it (to 30 where it holds it)
            g.slideStopObj.attachBounds.transform.GetChild(0).localPosition = Vector3.down * 0.02f;
            g.slideStopObj.offStopAngle = new Vector3(0, 10, 0);
            g.slideStopObj.onStopAngle = new Vector3(0, 30, 0);
            ((BoxCollider)g.slideStopObj.slideStopZone).size = new Vector3(0.3f, 0.02f, 0.02f);
            g.slideStopObj.SlideStopPoint.parent = g.slideObj.transform;
            // The notch rides 0.55 along the slide.
            g.slideStopObj.SlideStopPoint.localPosition = Vector3.right * 0.55f;
            // the recoil guide comes back (-x) off its rest, on back in the slide to where it tilts, and out; it goes in
            // again where it came out; it, the barrel and the slide carry their connect points
            ttRecoilGuide guide = g.recoilGuideObj;
            guide.AttachedOnSlideBounds.transform.GetChild(0).localPosition = Vector3.left * 0.1f;
            guide.PreAttachedBounds.transform.GetChild(0).localPosition = Vector3.left * 0.2f;
            // Off its rest 0.1 back, then pre-attached 0.2 back, then out from 0.2 to 0.4 back,
            // where its zone lies.
            guide.PreDetachedBounds.transform.position = Vector3.left * 0.2f;
            guide.PreDetachedBounds.transform.GetChild(0).localPosition = Vector3.left * 0.2f;
            guide.ConnectZone.transform.position = guide.PreDetachedBounds.transform.GetChild(0).position;
            guide.ConnectPoint.transform.parent = guide.transform;
            g.barrelObj.BarrelConnectPoint.transform.parent = g.barrelObj.transform;
            g.slideObj.connectPoint.transform.parent = g.slideObj.transform;
            // the magazine, out of the grip, goes on along -z; the box of rounds lies beside the weapon at the far end of
            // that way, where a finger drops it
            g.magazineObj.detachedBounds.transform.GetChild(0).localPosition = Vector3.back * 2;
            g.magazineObj.reloadObject.transform.position = new Vector3(0, 0, -2.5f);
            // the slide's recoil presses the disconnector down: its pusher follows a point on the slide, and the slide
            // 0.02 out of battery holds the sear on the hammer
            g.disconnectorObj.disconnectorPushPointAssist.transform.parent = g.slideObj.transform;
            g.disconnectorObj.disconnectorPushPoint.moveBoundsObj.transform.GetChild(0).localPosition = Vector3.left * 0.02f;
            // the recoil spring's end, let go by the bushing turned with the guide in, springs out forward to its released place
            g.recoilSpringObj.SpringEndAttachedReleasedPos.transform.position = Vector3.right * 0.3f;
        }

        static void VSS(GameController game)
        {
            VSSGameController g = (VSSGameController)game;
            // the magazine holds what StartGame loads into it (the VSS's 20, the SR-3M's 30)
            g.Magazin.max_ammo_size = g is SR3MGameController ? 30 : 20;
            // the magazine, once off, lies free along a way back from where it goes on, past its seat; the box of rounds
            // beside the weapon at that way's far end, clear of the seat, where a finger drops it
            Vector3 on = g.Magazin.predetachedBounds.transform.position;
            g.Magazin.detachedBounds.transform.position = on;
            g.Magazin.detachedBounds.transform.GetChild(0).position = on + Vector3.right * 2;
            g.Magazin.reloadObject.transform.position = on + Vector3.right * 2.5f;
            // the SR-3M's stock folds from open (0) to folded, its fore grip turns from folded (0) to open
            if (g is SR3MGameController sr3m)
            {
                sr3m.SR3MPrikladObj.toAngle = new Vector3(0, 0, 170);
                sr3m.SR3MRuchkaObj.toAngle = new Vector3(0, 90, 0);
            }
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
            // Only the SR-3M's forearm comes off downward.
            if (g is SR3MGameController) g.Cevio.predetachedBounds.transform.GetChild(0).localPosition = Vector3.back;
            // Chained: both springs' pre-attached ways start 1 along x and run 1 back.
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
                // Starts at -0.5, 0, 0.5 and 1, each ending 0.5 back: blocked from -0.5 to -1,
                // reload from 0 to -0.5, pre-detached from 0.5 to 0, pre-attached from 1 to 0.5.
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
