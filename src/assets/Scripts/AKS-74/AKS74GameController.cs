/*
 * Extends the AK controller with extra parts and uses DTKObj in place of PenalObj in every
 * whole-weapon and step check. Start adds the extra parts to details before the inherited Start
 * adds the common ones and sets nine steps each way. StartGame lets the inherited magazine setup
 * run, then shows PsoObj, SilencerObj, BayonetObj, GP30Obj and VOG25Obj only in firing mode with
 * the accessory achievement unlocked. The two move-progress overrides swap one pair of step
 * numbers before the base receives them.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class AKS74GameController : AKGameController
    {
        public AKS74Bayonet BayonetObj;
        public AKS74DTK DTKObj;
        /// <summary>
        /// SilencerObj has the same AKS74DTK type as DTKObj, but only DTKObj's state is read by the
        /// checks below.
        /// </summary>
        public AKS74DTK SilencerObj;
        public AKS74GP30 GP30Obj;
        public AKS74GP30VOG25 VOG25Obj;
        public AKS74GP30Pusher GP30PusherObj;
        public AKS74GP30Spusk GP30SpuskObj;
        public VSSPSOFlag PSOFlag;
        public AKS74Priklad PrikladObj;
        public AKS74PSO PsoObj;

        public override void Start()
        {
            // These are added before base.Start(), so in details they come ahead of AKDummy and
            // the common parts.
            details.Add(BayonetObj);
            details.Add(DTKObj);
            details.Add(SilencerObj);
            details.Add(GP30Obj);
            details.Add(VOG25Obj);
            details.Add(GP30PusherObj);
            details.Add(GP30SpuskObj);
            details.Add(PSOFlag);
            details.Add(PrikladObj);
            details.Add(PsoObj);
            base.Start();
        }

        public override void StartGame(GameMode mode)
        {
            base.StartGame(mode);

            // This is computed after base.StartGame has loaded the magazine. Outside firing mode,
            // or while the achievement is locked, all five accessories are deactivated.
            bool isAcessory = gameMode == GameMode.firing && AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAKS74Acessory).isUnlocked;
            // PSOFlag, PrikladObj, GP30PusherObj and GP30SpuskObj are not activated or deactivated
            // here.
            PsoObj.gameObject.SetActive(isAcessory);
            SilencerObj.gameObject.SetActive(isAcessory);
            BayonetObj.gameObject.SetActive(isAcessory);
            GP30Obj.gameObject.SetActive(isAcessory);
            VOG25Obj.gameObject.SetActive(isAcessory);
        }

        // no case: the compensator takes its steps (3 off, 8 on), the ramrod comes off before it and goes on after it
        public override void moveDetachingProgress(int step)
        {
            // Steps 3 and 4 trade places and every other step passes through unchanged. For
            // example, a call with 3 reaches base.moveDetachingProgress as 4, and 4 arrives as 3.
            if (step == 3)
            {
                step = 4;
            }
            else if (step == 4)
            {
                step = 3;
            }
            base.moveDetachingProgress(step);
        }

        public override void moveAttachingProgress(int step)
        {
            // The attaching counterpart: 7 and 8 trade places, so a call with 8 reaches
            // base.moveAttachingProgress as 7, and any other step is passed as given.
            if (step == 7)
            {
                step = 8;
            }
            else if (step == 8)
            {
                step = 7;
            }
            base.moveAttachingProgress(step);
        }

        /// <summary>
        /// DTKObj must be attached where the inherited test wanted PenalObj. The other conditions
        /// match, including the three accepted frame states and the requirement for ZatvorObj.
        /// </summary>
        protected override bool CheckAllAttached()
        {
            if (MagazinObj.state == Magazin.State.attached &&
                DTKObj.state == AKS74DTK.State.attached &&
                ShompolObj.state == Shompol.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                GaztubeObj.state == Gaztube.State.attached &&
                FlagObj.state == Flag.State.closed &&
                PredohranitelObj.state == Predohranitel.State.hold)
            {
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

        /// <summary>
        /// DTKObj must be detached where the inherited test wanted PenalObj. FlagObj,
        /// PredohranitelObj and the accessory parts are not checked.
        /// </summary>
        protected override bool CheckAllDetached()
        {
            if (MagazinObj.state == Magazin.State.detached &&
                DTKObj.state == AKS74DTK.State.detached &&
                ShompolObj.state == Shompol.State.detached &&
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
        /// There are nine snapshots, as in the inherited version, with ShompolObj removed at step 3
        /// and DTKObj at step 4. So ShompolObj must come off first: with DTKObj detached but
        /// ShompolObj still on, neither step matches. Steps 5 to 9 match the inherited ones apart
        /// from DTKObj, and an unknown step returns false.
        /// </summary>
        protected override bool checkDetachingProgress(int step)
        {
            //   1 - magazine
            if (step == 1 &&
                MagazinObj.state == Magazin.State.detached &&
                KurokObj.FireCount == 0 &&
                ShompolObj.state == Shompol.State.attached &&
                DTKObj.state == AKS74DTK.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // A FireCount of 0 is what separates step 1 from step 2. Any value above 0 leaves
                // only step 2 able to match these part states.
                return true;
            }
            //   2 - control trigger pull
            if (step == 2 &&
                MagazinObj.state == Magazin.State.detached &&
                KurokObj.FireCount > 0 &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ShompolObj.state == Shompol.State.attached &&
                DTKObj.state == AKS74DTK.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // From here through step 9, BulletEmmiterObj must stay emmited.
                return true;
            }
            //   3 - ramrod
            if (step == 3 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ShompolObj.state == Shompol.State.detached &&
                DTKObj.state == AKS74DTK.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 3 needs ShompolObj detached and DTKObj still attached.
                return true;
            }
            //   4 - compensator
            if (step == 4 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ShompolObj.state == Shompol.State.detached &&
                DTKObj.state == AKS74DTK.State.detached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 4 needs both ShompolObj and DTKObj detached, with the cover and everything
                // behind it still on.
                return true;
            }
            //   5 - cover
            if (step == 5 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ShompolObj.state == Shompol.State.detached &&
                DTKObj.state == AKS74DTK.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                return true;
            }
            //   6 - spring
            if (step == 6 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ShompolObj.state == Shompol.State.detached &&
                DTKObj.state == AKS74DTK.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state != ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Only step 6 accepts the frame in any attached variant. Steps 1 to 5 need it
                // exactly attached, and 7 to 9 need it detached.
                return true;
            }
            //   7 - bolt carrier
            if (step == 7 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ShompolObj.state == Shompol.State.detached &&
                DTKObj.state == AKS74DTK.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                return true;
            }
            //   8 - bolt
            if (step == 8 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ShompolObj.state == Shompol.State.detached &&
                DTKObj.state == AKS74DTK.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.detached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                return true;
            }
            //   9 - gas tube
            if (step == 9 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                ShompolObj.state == Shompol.State.detached &&
                DTKObj.state == AKS74DTK.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.detached &&
                GaztubeObj.state == Gaztube.State.detached)
            {
                // All checked parts are off at step 9. None of the accessory parts is read by any
                // step.
                return true;
            }

            return false;
        }

        /// <summary>
        /// The assembly order here is GaztubeObj, ZatvorObj, the frame, PrujinaObj, KrishkaObj,
        /// then PredohranitelObj in hold with KurokObj not onVzvod at step 6. DTKObj follows at 7,
        /// ShompolObj at 8 and MagazinObj at 9. FlagObj closed and BulletEmmiterObj emmited are
        /// needed at every step, and an unknown step falls through to false.
        /// </summary>
        protected override bool checkAttachingProgress(int step)
        {
            switch (step)
            {
                //   1 - gas tube
                case 1:
                    if (MagazinObj.state == Magazin.State.detached &&
                        DTKObj.state == AKS74DTK.State.detached &&
                        ShompolObj.state == Shompol.State.detached &&
                        KrishkaObj.state == Krishka.State.detached &&
                        PrujinaObj.state == Prujina.State.detached &&
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                        ZatvorObj.state == Zatvor.State.detached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        // Step 1 differs from full disassembly only by GaztubeObj being attached.
                        return true;
                    }
                    break;
                //   2 - bolt to bolt carrier
                case 2:
                    if (MagazinObj.state == Magazin.State.detached &&
                        DTKObj.state == AKS74DTK.State.detached &&
                        ShompolObj.state == Shompol.State.detached &&
                        KrishkaObj.state == Krishka.State.detached &&
                        PrujinaObj.state == Prujina.State.detached &&
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                //   3 - bolt carrier
                case 3:
                    if (MagazinObj.state == Magazin.State.detached &&
                        DTKObj.state == AKS74DTK.State.detached &&
                        ShompolObj.state == Shompol.State.detached &&
                        KrishkaObj.state == Krishka.State.detached &&
                        PrujinaObj.state == Prujina.State.detached &&
                        (ZatvornayaRamaObj.state == ZatvornayaRama.State.attached ||
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.attached_blocked) &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        // From here attached_blocked counts for the frame but attached_reload does
                        // not, unlike CheckAllAttached.
                        return true;
                    }
                    break;
                //   4 - spring
                case 4:
                    if (MagazinObj.state == Magazin.State.detached &&
                        DTKObj.state == AKS74DTK.State.detached &&
                        ShompolObj.state == Shompol.State.detached &&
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
                        DTKObj.state == AKS74DTK.State.detached &&
                        ShompolObj.state == Shompol.State.detached &&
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
                        DTKObj.state == AKS74DTK.State.detached &&
                        ShompolObj.state == Shompol.State.detached &&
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
                        // Step 6 attaches no new part. It checks PredohranitelObj in hold and
                        // KurokObj out of onVzvod, and steps 7 to 9 keep requiring both.
                        return true;
                    }
                    break;
                //   7 - compensator
                case 7:
                    if (MagazinObj.state == Magazin.State.detached &&
                        DTKObj.state == AKS74DTK.State.attached &&
                        ShompolObj.state == Shompol.State.detached &&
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
                        // DTKObj must go on before ShompolObj. With ShompolObj attached while
                        // DTKObj is still off, neither step 7 nor step 8 matches.
                        return true;
                    }
                    break;
                //   8 - ramrod
                case 8:
                    if (MagazinObj.state == Magazin.State.detached &&
                        DTKObj.state == AKS74DTK.State.attached &&
                        ShompolObj.state == Shompol.State.attached &&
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
                        // Step 8 needs both DTKObj and ShompolObj attached, with MagazinObj still
                        // off.
                        return true;
                    }
                    break;
                //   9 - magazine
                case 9:
                    if (MagazinObj.state == Magazin.State.attached &&
                        DTKObj.state == AKS74DTK.State.attached &&
                        ShompolObj.state == Shompol.State.attached &&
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
                        // Step 9 is full assembly with MagazinObj attached. The frame may still be
                        // attached or attached_blocked, while CheckAllAttached also allows
                        // attached_reload.
                        return true;
                    }
                    break;
            }
            return false;
        }
    }
}
