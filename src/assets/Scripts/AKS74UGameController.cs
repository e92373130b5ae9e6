/*
 * Sets up the AKS-74U variant of the AK game. It registers four extra parts and shows the sight
 * and silencer only in firing mode once the accessory achievement is unlocked. It also renumbers
 * the step reports that parts send so they fit this weapon's eight steps. Its progress checks
 * compare the state of every tracked part against a fixed snapshot for each step, so a step counts
 * only while exactly the right parts are on or off. The muzzle checks look only at ArrestorObj;
 * the silencer's state is read by the muzzle devices themselves when deciding whether they may
 * slide on.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class AKS74UGameController : AKGameController
    {
        public AKS74UKobraSights KobraObj;
        public AKS74UPriklad PrikladObj;
        /// <summary>
        /// Both muzzle devices read these two fields in their own onStart, so they must be set by
        /// then.
        /// </summary>
        public AKS74UDulnik ArrestorObj;
        public AKS74UDulnik SilencerObj;

        public override void Start()
        {
            // Added before base.Start, so they are already in the list when it runs.
            details.Add(KobraObj);
            details.Add(PrikladObj);
            details.Add(ArrestorObj);
            details.Add(SilencerObj);
            base.Start();
            // Assigned after base.Start, so any value base.Start gives them is replaced. 8 matches
            // the eight steps the progress checks below accept.
            detach_towin_step = 8;
            attach_towin_step = 8;
        }

        public override void StartGame(GameMode mode)
        {
            base.StartGame(mode);

            // The sight and silencer are hidden outside firing mode or while the accessory
            // achievement is locked. The arrestor's active state is not changed here.
            KobraObj.gameObject.SetActive(gameMode == GameMode.firing && AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAKS74UAcessory).isUnlocked);
            SilencerObj.gameObject.SetActive(gameMode == GameMode.firing && AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAKS74UAcessory).isUnlocked);
        }

        // no case and no ramrod: the flame arrestor is step 3, the steps after it move up
        public override void moveDetachingProgress(int step)
        {
            // Example: a report of 5 reaches the base as 4, and 9 reaches it as 8. Reports of 1 to
            // 4, including the arrestor's 3, pass unchanged.
            if (step >= 5)
            {
                step--;
            }
            base.moveDetachingProgress(step);
        }

        public override void moveAttachingProgress(int step)
        {
            // Only steps of 9 and above move down by one, e.g. 9 becomes 8. The arrestor's 7 and
            // every lower step pass unchanged.
            if (step >= 9)
            {
                step--;
            }
            base.moveAttachingProgress(step);
        }

        protected override bool CheckAllAttached()
        {
            // The stock, sight and silencer are not checked. A muzzle device can only slide on
            // while the other is off, so a fitted silencer keeps the arrestor from sliding on and
            // this from passing. The flag must be closed and the safety on hold, which
            // CheckAllDetached does not ask.
            if (MagazinObj.state == Magazin.State.attached &&
                ArrestorObj.state == AKS74UDulnik.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                GaztubeObj.state == Gaztube.State.attached &&
                FlagObj.state == Flag.State.closed &&
                PredohranitelObj.state == Predohranitel.State.hold)
            {
                // The carrier may be in any of its three attached states, but the bolt itself must
                // be plainly attached.
                if (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached ||
                    ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked ||
                    ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_reload)
                {
                    if (ZatvorObj.state == Zatvor.State.attached)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected override bool CheckAllDetached()
        {
            // Only the seven removable parts are tested, and the carrier must be exactly detached.
            // The flag, safety, trigger and bullet emitter may be in any state.
            if (MagazinObj.state == Magazin.State.detached &&
                ArrestorObj.state == AKS74UDulnik.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                GaztubeObj.state == Gaztube.State.detached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.detached)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each step is a full snapshot: parts up to that step are off and all later ones on. A
        /// passed step therefore reads false once a later part comes off. Example: after the cover
        /// is removed, step 3 fails because it needs the cover attached.
        /// </summary>
        protected override bool checkDetachingProgress(int step)
        {
            //   1 - magazine
            if (step == 1 &&
                MagazinObj.state == Magazin.State.detached &&
                KurokObj.FireCount == 0 &&
                ArrestorObj.state == AKS74UDulnik.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 1 needs FireCount at 0, and step 2 needs it above 0 with the bullet emitter
                // emmited, so the two can never hold together.
                return true;
            }
            //   2 - control trigger pull
            if (step == 2 &&
                MagazinObj.state == Magazin.State.detached &&
                KurokObj.FireCount > 0 &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ArrestorObj.state == AKS74UDulnik.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // From step 2 on, the bullet emitter must be emmited. Steps 3 to 8 do not look at
                // FireCount again.
                return true;
            }
            //   3 - flame arrestor
            if (step == 3 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ArrestorObj.state == AKS74UDulnik.State.detached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                return true;
            }
            //   4 - cover
            if (step == 4 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ArrestorObj.state == AKS74UDulnik.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                return true;
            }
            //   5 - spring
            if (step == 5 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ArrestorObj.state == AKS74UDulnik.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state != ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 5 accepts the carrier in any state other than detached, where every other
                // step needs it exactly attached or detached. The spring step so still counts with
                // the carrier in, for example, attached_blocked.
                return true;
            }
            //   6 - bolt carrier
            if (step == 6 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ArrestorObj.state == AKS74UDulnik.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                return true;
            }
            //   7 - bolt
            if (step == 7 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ArrestorObj.state == AKS74UDulnik.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.detached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Steps 6 and 7 both require the carrier detached and differ only in the bolt.
                return true;
            }
            //   8 - gas tube
            if (step == 8 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ArrestorObj.state == AKS74UDulnik.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.detached &&
                GaztubeObj.state == Gaztube.State.detached)
            {
                // Step 8 is the only one with every checked part off. It tests the same seven
                // parts as CheckAllDetached, plus the bullet emitter.
                return true;
            }

            // Reached for a step outside 1 to 8, or when the snapshot for that step does not
            // match.
            return false;
        }

        /// <summary>
        /// Every step requires the flag closed and the bullet emitter emmited. Parts fitted by that
        /// step must be on and the rest off. From step 3 on, the carrier may be attached or
        /// attached_blocked, but not attached_reload, which CheckAllAttached does accept.
        /// </summary>
        protected override bool checkAttachingProgress(int step)
        {
            switch (step)
            {
                //   1 - gas tube
                case 1:
                    if (MagazinObj.state == Magazin.State.detached &&
                        ArrestorObj.state == AKS74UDulnik.State.detached &&
                        KrishkaObj.state == Krishka.State.detached &&
                        PrujinaObj.state == Prujina.State.detached &&
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                        ZatvorObj.state == Zatvor.State.detached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        // Step 1 is the only state in which the gas tube is the sole part on.
                        return true;
                    }
                    break;
                //   2 - bolt to bolt carrier
                case 2:
                    if (MagazinObj.state == Magazin.State.detached &&
                        ArrestorObj.state == AKS74UDulnik.State.detached &&
                        KrishkaObj.state == Krishka.State.detached &&
                        PrujinaObj.state == Prujina.State.detached &&
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        // Here the bolt is on but the carrier is still detached. Step 3 below then
                        // needs the carrier on as well.
                        return true;
                    }
                    break;
                //   3 - bolt carrier
                case 3:
                    if (MagazinObj.state == Magazin.State.detached &&
                        ArrestorObj.state == AKS74UDulnik.State.detached &&
                        KrishkaObj.state == Krishka.State.detached &&
                        PrujinaObj.state == Prujina.State.detached &&
                        (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached ||
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked) &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                //   4 - spring
                case 4:
                    if (MagazinObj.state == Magazin.State.detached &&
                        ArrestorObj.state == AKS74UDulnik.State.detached &&
                        KrishkaObj.state == Krishka.State.detached &&
                        PrujinaObj.state == Prujina.State.attached &&
                        (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached ||
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked) &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                //   5 - cover
                case 5:
                    if (MagazinObj.state == Magazin.State.detached &&
                        ArrestorObj.state == AKS74UDulnik.State.detached &&
                        KrishkaObj.state == Krishka.State.attached &&
                        PrujinaObj.state == Prujina.State.attached &&
                        (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached ||
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked) &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                //   6 - trigger pulled, safety on
                case 6:
                    if (MagazinObj.state == Magazin.State.detached &&
                        ArrestorObj.state == AKS74UDulnik.State.detached &&
                        PredohranitelObj.state == Predohranitel.State.hold &&
                        KurokObj.state != Kurok.State.onVzvod &&
                        KrishkaObj.state == Krishka.State.attached &&
                        PrujinaObj.state == Prujina.State.attached &&
                        (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached ||
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked) &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        // From step 6 on, PredohranitelObj must be in hold and KurokObj in any
                        // state but onVzvod. Both conditions carry through to step 8.
                        return true;
                    }
                    break;
                //   7 - flame arrestor
                case 7:
                    if (MagazinObj.state == Magazin.State.detached &&
                        ArrestorObj.state == AKS74UDulnik.State.attached &&
                        PredohranitelObj.state == Predohranitel.State.hold &&
                        KurokObj.state != Kurok.State.onVzvod &&
                        KrishkaObj.state == Krishka.State.attached &&
                        PrujinaObj.state == Prujina.State.attached &&
                        (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached ||
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked) &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        // The only change from step 6 is the arrestor being attached. The silencer
                        // is not consulted.
                        return true;
                    }
                    break;
                //   8 - magazine
                case 8:
                    if (MagazinObj.state == Magazin.State.attached &&
                        ArrestorObj.state == AKS74UDulnik.State.attached &&
                        PredohranitelObj.state == Predohranitel.State.hold &&
                        KurokObj.state != Kurok.State.onVzvod &&
                        KrishkaObj.state == Krishka.State.attached &&
                        PrujinaObj.state == Prujina.State.attached &&
                        (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached ||
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked) &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        // Step 8 differs from step 7 only in the magazine being attached.
                        return true;
                    }
                    break;
            }
            // Any step outside 1 to 8 falls through the switch to false, as does a non-matching
            // snapshot.
            return false;
        }
    }
}
