/*
 * Sets up and judges a take-down and reassembly exercise over a fixed set of parts, each of which
 * exposes a state enum that the checks here read. Start registers every part in the inherited
 * details list and sets both step counts to nine before the base Start runs. StartGame loads the
 * magazine according to the mode. The two whole-weapon tests and the two numbered step tests only
 * read part states and return a bool, and each numbered step compares every relevant part against
 * one expected snapshot. ToggleTransparent restyles the cover and gas tube, and
 * unsetTouchingLayers passes the frame a flag built from the firing state.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class AKGameController : GameController
    {
        /// <summary>
        /// ToggleTransparent assigns this to KrishkaObj at transparentLevel 0 and to GaztubeObj at
        /// levels 0 and 1.
        /// </summary>
        public Material solidMaterial;
        /// <summary>
        /// ToggleTransparent assigns this to KrishkaObj from transparentLevel 1 and to GaztubeObj
        /// only at level 2.
        /// </summary>
        public Material transparentMaterial;

        /// <summary>
        /// Part references set in the scene. Start adds every one of them to details whether or not
        /// it was assigned, and the check methods below read their state fields directly.
        /// </summary>
        public RootDetail AKDummy;
        public Kryuchok KryuchokObj;
        public Predohranitel PredohranitelObj;
        public Magazin MagazinObj;
        public Zashyolka ZashyolkaObj;
        public Penal PenalObj;
        public Shompol ShompolObj;
        public Krishka KrishkaObj;
        public Prujina PrujinaObj;
        public Flag FlagObj;
        public Gaztube GaztubeObj;
        public ZatvornayaRama ZatvornayaRamaObj;
        public Zatvor ZatvorObj;
        public Kurok KurokObj;
        public AKBulletEmmiter BulletEmmiterObj;
        public BulletFired BulletFiredObj;

        public override void Start()
        {
            // Nine matches the highest step number that checkDetachingProgress and
            // checkAttachingProgress recognise. Both values are set before base.Start() is called.
            detach_towin_step = 9;
            attach_towin_step = 9;

            // AKDummy goes in first, then the parts in field order. A subclass that adds its own
            // parts before calling this Start puts them ahead of these.
            details.Add(AKDummy);
            details.Add(KryuchokObj);
            details.Add(PredohranitelObj);
            details.Add(MagazinObj);
            details.Add(ZashyolkaObj);
            details.Add(PenalObj);
            details.Add(ShompolObj);
            details.Add(KrishkaObj);
            details.Add(PrujinaObj);
            details.Add(FlagObj);
            details.Add(GaztubeObj);
            details.Add(ZatvornayaRamaObj);
            details.Add(ZatvorObj);
            details.Add(KurokObj);
            details.Add(BulletEmmiterObj);
            details.Add(BulletFiredObj);

            // Called last, so the base setup runs with details filled and both step counts already
            // set.
            base.Start();
        }

        public override void StartGame(GameMode mode)
        {
            // The branches below test the gameMode field after base.StartGame(mode) returns, not
            // the mode argument.
            base.StartGame(mode);

            if (gameMode == GameMode.firing)
            {
                // Firing mode sets the reload-on-detach flag before loading 30 rounds. Every other
                // mode clears the flag and loads a single round.
                MagazinObj.isReloadOnDetach = true;
                MagazinObj.reloadBullets(30);
            }
            else
            {
                // Every non-firing mode except attaching and tutorial_attach calls OnZatvor before
                // the single round is loaded. The two assembly modes skip it.
                if (gameMode != GameMode.attaching && gameMode != GameMode.tutorial_attach)
                {
                    BulletEmmiterObj.OnZatvor();
                }
                MagazinObj.isReloadOnDetach = false;
                MagazinObj.reloadBullets(1);
            }
        }

        /// <summary>
        /// The flag is true only while the frame is in any state but detached and either
        /// KurokObj.isOnFire() or the frame's isFireBack is set. For example, a detached frame
        /// always gets false, whatever the firing state.
        /// </summary>
        protected override void unsetTouchingLayers()
        {
            ZatvornayaRamaObj.unsetTouchingLayer(ZatvornayaRamaObj.state != ZatvornayaRama.State.detached &&
                (KurokObj.isOnFire() || ZatvornayaRamaObj.isFireBack));
        }

        /// <summary>
        /// Whole-assembly test. It needs the six removable parts attached, FlagObj closed and
        /// PredohranitelObj in hold, then accepts the frame in any of three attached states and
        /// finally requires ZatvorObj attached. KryuchokObj, KurokObj and BulletEmmiterObj are
        /// never read, so their states cannot change the result.
        /// </summary>
        protected override bool CheckAllAttached()
        {
            if (MagazinObj.state == Magazin.State.attached &&
                PenalObj.state == Penal.State.attached &&
                ShompolObj.state == Shompol.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                GaztubeObj.state == Gaztube.State.attached &&
                FlagObj.state == Flag.State.closed &&
                PredohranitelObj.state == Predohranitel.State.hold)
            {
                // attached_reload passes here, although attaching steps 3 to 9 accept only
                // attached or attached_blocked. So a frame in attached_reload can satisfy this
                // test while no attaching step matches.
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
        /// Whole-disassembly test over the eight removable parts. FlagObj, PredohranitelObj,
        /// KurokObj and BulletEmmiterObj are not checked, so their states don't matter here.
        /// </summary>
        protected override bool CheckAllDetached()
        {
            if (MagazinObj.state == Magazin.State.detached &&
                PenalObj.state == Penal.State.detached &&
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
        /// Each step is one full snapshot: parts removed in steps up to N must be detached, and
        /// every later part must still be attached. Removing out of order therefore makes every
        /// step false. For example, step 4 needs MagazinObj, PenalObj and ShompolObj off while
        /// KrishkaObj, PrujinaObj, the frame, ZatvorObj and GaztubeObj stay on. A step outside 1 to
        /// 9 falls through to false.
        /// </summary>
        protected override bool checkDetachingProgress(int step)
        {
            //   1 - magazine
            if (step == 1 &&
                MagazinObj.state == Magazin.State.detached &&
                KurokObj.FireCount == 0 &&
                PenalObj.state == Penal.State.attached &&
                ShompolObj.state == Shompol.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 1 is reached only with FireCount at 0 and step 2 only above 0, so the two
                // can never both be true for the same part states.
                return true;
            }
            //   2 - control trigger pull
            if (step == 2 &&
                MagazinObj.state == Magazin.State.detached &&
                KurokObj.FireCount > 0 &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                PenalObj.state == Penal.State.attached &&
                ShompolObj.state == Shompol.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 2 needs the same parts as step 1 but adds FireCount above 0 and
                // BulletEmmiterObj emmited. From step 3 on FireCount is no longer read, but
                // emmited stays required.
                return true;
            }
            //   3 - case
            if (step == 3 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                PenalObj.state == Penal.State.detached &&
                ShompolObj.state == Shompol.State.attached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 3 is the first snapshot that changes a part beyond the magazine: PenalObj
                // must now be detached.
                return true;
            }
            //   4 - ramrod
            if (step == 4 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                PenalObj.state == Penal.State.detached &&
                ShompolObj.state == Shompol.State.detached &&
                KrishkaObj.state == Krishka.State.attached &&
                PrujinaObj.state == Prujina.State.attached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.attached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 4 holds only if ShompolObj came off after PenalObj, since PenalObj must
                // still be detached here.
                return true;
            }
            //   5 - cover
            if (step == 5 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                PenalObj.state == Penal.State.detached &&
                ShompolObj.state == Shompol.State.detached &&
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
                PenalObj.state == Penal.State.detached &&
                ShompolObj.state == Shompol.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state != ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 6 is the only detaching step that accepts the frame in any non-detached
                // state, for example attached_blocked or attached_reload. Steps 1 to 5 want it
                // exactly attached, and steps 7 to 9 want it detached.
                return true;
            }
            //   7 - bolt carrier
            if (step == 7 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                PenalObj.state == Penal.State.detached &&
                ShompolObj.state == Shompol.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.attached &&
                GaztubeObj.state == Gaztube.State.attached)
            {
                // Step 7 differs from step 6 only in requiring the frame detached. ZatvorObj must
                // still be attached.
                return true;
            }
            //   8 - bolt
            if (step == 8 &&
                MagazinObj.state == Magazin.State.detached &&
                BulletEmmiterObj.state == BulletEmmiter.State.emmited &&
                PenalObj.state == Penal.State.detached &&
                ShompolObj.state == Shompol.State.detached &&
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
                PenalObj.state == Penal.State.detached &&
                ShompolObj.state == Shompol.State.detached &&
                KrishkaObj.state == Krishka.State.detached &&
                PrujinaObj.state == Prujina.State.detached &&
                ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                ZatvorObj.state == Zatvor.State.detached &&
                GaztubeObj.state == Gaztube.State.detached)
            {
                // Step 9 is full disassembly: every checked part is detached and BulletEmmiterObj
                // is emmited. This is the same part set CheckAllDetached looks at.
                return true;
            }

            return false;
        }

        /// <summary>
        /// This mirrors the detaching checks: step N is true when the first N parts of the assembly
        /// order are on and the rest are off. The order is GaztubeObj, ZatvorObj, the frame,
        /// PrujinaObj, KrishkaObj, then a step needing PredohranitelObj in hold and KurokObj not
        /// onVzvod, then ShompolObj, PenalObj and MagazinObj. Every step also wants FlagObj closed
        /// and BulletEmmiterObj emmited.
        /// </summary>
        protected override bool checkAttachingProgress(int step)
        {
            switch (step)
            {
                //   1 - gas tube
                case 1:
                    if (MagazinObj.state == Magazin.State.detached &&
                        PenalObj.state == Penal.State.detached &&
                        ShompolObj.state == Shompol.State.detached &&
                        KrishkaObj.state == Krishka.State.detached &&
                        PrujinaObj.state == Prujina.State.detached &&
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                        ZatvorObj.state == Zatvor.State.detached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        // Step 1 differs from the full-disassembly snapshot only by GaztubeObj
                        // being attached.
                        return true;
                    }
                    // A case whose condition fails breaks out to the shared return false. An
                    // unknown step matches no case and ends there too.
                    break;
                //   2 - bolt to bolt carrier
                case 2:
                    if (MagazinObj.state == Magazin.State.detached &&
                        PenalObj.state == Penal.State.detached &&
                        ShompolObj.state == Shompol.State.detached &&
                        KrishkaObj.state == Krishka.State.detached &&
                        PrujinaObj.state == Prujina.State.detached &&
                        ZatvornayaRamaObj.state == ZatvornayaRama.State.detached &&
                        ZatvorObj.state == Zatvor.State.attached &&
                        GaztubeObj.state == Gaztube.State.attached &&
                        FlagObj.state == Flag.State.closed &&
                        BulletEmmiterObj.state == BulletEmmiter.State.emmited)
                    {
                        // Step 2 needs ZatvorObj attached while the frame is still detached.
                        return true;
                    }
                    break;
                //   3 - bolt carrier
                case 3:
                    if (MagazinObj.state == Magazin.State.detached &&
                        PenalObj.state == Penal.State.detached &&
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
                        // From step 3 on, the frame may be attached or attached_blocked, but not
                        // attached_reload.
                        return true;
                    }
                    break;
                //   4 - spring
                case 4:
                    if (MagazinObj.state == Magazin.State.detached &&
                        PenalObj.state == Penal.State.detached &&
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
                        PenalObj.state == Penal.State.detached &&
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
                        PenalObj.state == Penal.State.detached &&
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
                        // Step 6 attaches no new part. It adds PredohranitelObj in hold and
                        // KurokObj not onVzvod, and steps 7 to 9 keep both conditions.
                        return true;
                    }
                    break;
                //   7 - ramrod
                case 7:
                    if (MagazinObj.state == Magazin.State.detached &&
                        PenalObj.state == Penal.State.detached &&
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
                        // Step 7 needs ShompolObj on while PenalObj is still off, so attaching
                        // PenalObj first makes both step 7 and step 8 false.
                        return true;
                    }
                    break;
                //   8 - case
                case 8:
                    if (MagazinObj.state == Magazin.State.detached &&
                        PenalObj.state == Penal.State.attached &&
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
                        return true;
                    }
                    break;
                //   9 - magazine
                case 9:
                    if (MagazinObj.state == Magazin.State.attached &&
                        PenalObj.state == Penal.State.attached &&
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
                        // Step 9 is full assembly with MagazinObj attached. CheckAllAttached
                        // covers the same parts but also accepts attached_reload, and it reads
                        // neither KurokObj nor BulletEmmiterObj.
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// The base runs first, then the two parts are restyled from transparentLevel. Level 0
        /// makes both solid, 1 makes only KrishkaObj transparent, and 2 makes both transparent. Any
        /// other level leaves their materials unchanged.
        /// </summary>
        public override void ToggleTransparent()
        {
            base.ToggleTransparent();

            if (transparentLevel == 0)
            {
                // Setting Renderer.material affects only this object's renderer, not other objects
                // that share the same material asset.
                KrishkaObj.GetComponent<Renderer>().material = solidMaterial;
                GaztubeObj.GetComponent<Renderer>().material = solidMaterial;
            }

            if (transparentLevel == 1)
            {
                KrishkaObj.GetComponent<Renderer>().material = transparentMaterial;
                GaztubeObj.GetComponent<Renderer>().material = solidMaterial;
            }

            if (transparentLevel == 2)
            {
                KrishkaObj.GetComponent<Renderer>().material = transparentMaterial;
                GaztubeObj.GetComponent<Renderer>().material = transparentMaterial;
            }
        }
    }
}
