/*
 * Runs one assembly and disassembly exercise for a set of part components by overriding the
 * GameController hooks. Start puts every part into the inherited details list and sets both
 * win-step counts to 13. StartGame then loads the magazine with 20 rounds in firing mode or 1
 * round otherwise. checkDetachingProgress and checkAttachingProgress each compare a numbered step
 * against the states of all parts: detaching removes one more part per step, and attaching adds
 * parts back in roughly the reverse order. CheckAllAttached, CheckAllDetached, unsetTouchingLayers
 * and ToggleTransparent read the same part fields to test end states, set per-part flags and swap
 * materials.
 */
using UnityEngine;


namespace Assets.Scripts
{
    /// <summary>
    /// Most methods here read the public part fields with no null check. A part field left unset
    /// fails with a NullReferenceException the first time a check reads its state, except in Start,
    /// where it is only added to the list.
    /// </summary>
    public class VSSGameController : GameController
    {


        /// <summary>
        /// ToggleTransparent assigns these two materials to the renderers of Cevio, GazTube and
        /// Krishka only. No other part's material is changed in this class.
        /// </summary>
        public Material solidMaterial;
        public Material transparentMaterial;

        /// <summary>
        /// Each part type has its own nested State enum, so comparisons must use that type's
        /// members, such as VSSZatvornayaRama.State.attached_blocked. VSSRoot, Kryuchok, Zashyolka,
        /// PSOFlag and Perevodchik appear only in the details list in Start, so their states never
        /// affect any check here.
        /// </summary>
        public RootDetail VSSRoot;
        public VSSKryuchok Kryuchok;
        public VSSPredohranitel Predohranitel;
        public VSSMagazin Magazin;
        public VSSZashyolka Zashyolka;
        public VSSPriklad Priklad;
        public VSSGlushak Glushak;
        public VSSCevio Cevio;
        public VSSPSO PSO;
        public VSSPSOFlag PSOFlag;
        public VSSKrishka Krishka;
        public VSSPrujinaVozvrat PrujinaVozvrat;
        public VSSGazTube GazTube;
        public VSSZatvornayaRama ZatvornayaRama;
        public VSSZatvor Zatvor;
        public VSSPrujinaBoevaya PrujinaBoevaya;
        public VSSUdarnik Udarnik;
        /// <summary>
        /// This field has the same name as its type. For that reason the state tests below write
        /// Assets.Scripts.BulletEmmiter.State, so that the name clearly refers to the type's enum
        /// and not to the field.
        /// </summary>
        public BulletEmmiter BulletEmmiter;
        public VSSPerevodchik Perevodchik;


        /// <summary>
        /// Configures the step counts and the part list before handing over to the base start-up
        /// logic.
        /// </summary>
        public override void Start()
        {
            // Both counts are 13, which is the highest step number handled by
            // checkDetachingProgress and checkAttachingProgress. If either count is raised without
            // adding a matching step, that progress check returns false for the new step number.
            detach_towin_step = 13;
            attach_towin_step = 13;

            // Adds 19 entries in a fixed order: the root and then every part field. Entries are
            // appended and the list is never cleared, so the list holds whatever details contained
            // before plus these 19.
            details.Add(VSSRoot);
            details.Add(Kryuchok);
            details.Add(Predohranitel);
            details.Add(Magazin);
            details.Add(Zashyolka);
            details.Add(Priklad);
            details.Add(Glushak);
            details.Add(Cevio);
            details.Add(PSO);
            details.Add(PSOFlag);
            details.Add(Krishka);
            details.Add(PrujinaVozvrat);
            details.Add(PrujinaBoevaya);
            details.Add(GazTube);
            details.Add(ZatvornayaRama);
            details.Add(Zatvor);
            details.Add(Udarnik);
            details.Add(BulletEmmiter);
            details.Add(Perevodchik);
            

            // Called last, so details and both step counts are already filled in when the base
            // start-up code runs.
            base.Start();
        }

        /// <summary>
        /// Starts a round in the given mode and prepares the magazine and bullet emitter for it.
        /// </summary>
        public override void StartGame(GameMode mode)
        {

            // The branch below reads the gameMode field after base.StartGame has run, not the mode
            // argument. The choice therefore depends on what gameMode holds at that point.
            base.StartGame(mode);

            // Firing mode: the magazine gets 20 rounds and is marked to reload when detached. For
            // example, starting in GameMode.firing calls reloadBullets(20) and skips the OnZatvor
            // call in the else branch.
            if (gameMode == GameMode.firing)
            {
                Magazin.isReloadOnDetach = true;
                Magazin.reloadBullets(20);
            }
            else
            {
                // This runs for every mode except firing, attaching and tutorial_attach. For
                // example, a tutorial_attach round skips OnZatvor, but any other non-firing mode
                // calls it before the magazine is set up.
                if (gameMode != GameMode.attaching && gameMode != GameMode.tutorial_attach)
                {
                    BulletEmmiter.OnZatvor();
                }
                // Every non-firing mode gets exactly one round, and the magazine is not reloaded
                // on detach.
                Magazin.isReloadOnDetach = false;
                Magazin.reloadBullets(1);

            }


        }


        /// <summary>
        /// Recomputes one boolean per part from its own state and the states of the parts around
        /// it, then passes the boolean to that part's unsetTouchingLayer. No state is stored here;
        /// each call derives every flag again from the current part states. Kryuchok, Magazin,
        /// Priklad, PSO, Glushak and Krishka are not passed a flag in this method.
        /// </summary>
        protected override void unsetTouchingLayers()
        {
            // True only when ZatvornayaRama is in any state other than detached and Zatvor is
            // exactly attached. For example, if the frame is detached, Zatvor gets false even
            // while it is attached.
            Zatvor.unsetTouchingLayer((ZatvornayaRama.state != VSSZatvornayaRama.State.detached && 
                Zatvor.state == VSSZatvor.State.attached));

            // True when GazTube itself is not detached and at least one of ZatvornayaRama or Cevio
            // is not detached. For example, GazTube attached, frame detached and Cevio attached
            // still gives true. Detaching both of those parts gives false.
            GazTube.unsetTouchingLayer(GazTube.state != VSSGazTube.State.detached && 
                (ZatvornayaRama.state != VSSZatvornayaRama.State.detached || Cevio.state != VSSCevio.State.detached));

            // True when neither PrujinaVozvrat nor Udarnik is detached. Any non-detached Udarnik
            // state counts, including vzvod, fire and preattached.
            Udarnik.unsetTouchingLayer(PrujinaVozvrat.state != VSSPrujinaVozvrat.State.detached && 
                Udarnik.state != VSSUdarnik.State.detached);

            // Depends only on Krishka. PrujinaVozvrat gets true whenever Krishka is in any state
            // but detached, whatever the spring's own state is.
            PrujinaVozvrat.unsetTouchingLayer(
                Krishka.state != VSSKrishka.State.detached);

            // Same pattern as Udarnik: true only when neither PrujinaVozvrat nor PrujinaBoevaya is
            // detached.
            PrujinaBoevaya.unsetTouchingLayer(PrujinaVozvrat.state != VSSPrujinaVozvrat.State.detached &&
                PrujinaBoevaya.state != VSSPrujinaBoevaya.State.detached);

            // True when neither Glushak nor Cevio is detached. Removing Glushak gives Cevio false
            // even while Cevio is still attached.
            Cevio.unsetTouchingLayer(Glushak.state != VSSGlushak.State.detached &&
                Cevio.state != VSSCevio.State.detached);

            // True when the frame is not detached and either Udarnik is in its fire state or the
            // frame's isFireBack flag is set. A frame that is attached but idle, with Udarnik
            // attached and isFireBack false, gets false.
            ZatvornayaRama.unsetTouchingLayer(ZatvornayaRama.state != VSSZatvornayaRama.State.detached &&
                (Udarnik.state == VSSUdarnik.State.fire || ZatvornayaRama.isFireBack));


        }

        /// <summary>
        /// Returns true only when every nested condition holds, and false in every other case.
        /// Parts not listed here, such as Predohranitel, PSOFlag and BulletEmmiter, do not affect
        /// the result.
        /// </summary>
        protected override bool CheckAllAttached()
        {

            // The first gate requires eight parts to be exactly attached. Any of them in another
            // state, such as a magazine that is not fully in, fails immediately.
            if (Magazin.state == VSSMagazin.State.attached &&
                Priklad.state == VSSPriklad.State.attached &&
                Glushak.state == VSSGlushak.State.attached &&
                Cevio.state == VSSCevio.State.attached &&
                PSO.state == VSSPSO.State.attached &&
                Krishka.state == VSSKrishka.State.attached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                GazTube.state == VSSGazTube.State.attached)
            {
                // The frame passes in any of its three attached variants: attached,
                // attached_blocked or attached_reload.
                if (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                    ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked ||
                    ZatvornayaRama.state == VSSZatvornayaRama.State.attached_reload)
                {
                    // Zatvor and PrujinaBoevaya must be exactly attached.
                    if (Zatvor.state == VSSZatvor.State.attached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached)
                    {
                        // Udarnik passes as attached or vzvod. For example, preattached or fire
                        // fails here, so the whole check returns false.
                        if (Udarnik.state == VSSUdarnik.State.attached ||
                            Udarnik.state == VSSUdarnik.State.vzvod)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when all twelve listed parts are exactly detached. Unlike detaching
        /// step 13, it does not read BulletEmmiter, so it can return true while that step still
        /// returns false.
        /// </summary>
        protected override bool CheckAllDetached()
        {

            if (Magazin.state == VSSMagazin.State.detached &&
                Priklad.state == VSSPriklad.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Cevio.state == VSSCevio.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                GazTube.state == VSSGazTube.State.detached &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                Zatvor.state == VSSZatvor.State.detached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                Udarnik.state == VSSUdarnik.State.detached
                )
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Each step is an independent check of the full set of part states. Only one numbered
        /// block can match a given step, and any step outside 1 to 13 reaches the final false. From
        /// step 3 on, each step expects exactly one more part to be detached than the step before,
        /// in this order: PSO, Glushak, Krishka, PrujinaVozvrat, PrujinaBoevaya, Udarnik,
        /// ZatvornayaRama, Zatvor, Cevio, GazTube and Priklad.
        /// </summary>
        protected override bool checkDetachingProgress(int step)
        {

            //   TUTORIAL
            //   1
            if (step == 1)
            {
                // Step 1 expects only the magazine to be off, Udarnik never to have fired
                // (FireCount 0), and every other listed part to be exactly attached. BulletEmmiter
                // is not read at this step.
                if (Magazin.state == VSSMagazin.State.detached &&
                    Udarnik.FireCount == 0 &&
                    PSO.state == VSSPSO.State.attached &&
                    Glushak.state == VSSGlushak.State.attached &&
                    Krishka.state == VSSKrishka.State.attached &&
                    PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                    PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                    Udarnik.state == VSSUdarnik.State.attached &&
                    ZatvornayaRama.state == VSSZatvornayaRama.State.attached &&
                    Zatvor.state == VSSZatvor.State.attached &&
                    Cevio.state == VSSCevio.State.attached &&
                    GazTube.state == VSSGazTube.State.attached &&
                    Priklad.state == VSSPriklad.State.attached)
                {
                    // A Udarnik in vzvod or a frame in attached_blocked fails step 1, because this
                    // step asks for exactly attached.
                    return true;
                }
            }
            //   2
            if (step == 2 &&
                Magazin.state == VSSMagazin.State.detached &&
                Udarnik.FireCount > 0 &&
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited &&
                PSO.state == VSSPSO.State.attached &&
                Glushak.state == VSSGlushak.State.attached &&
                Krishka.state == VSSKrishka.State.attached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                Udarnik.state == VSSUdarnik.State.attached &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.attached &&
                Zatvor.state == VSSZatvor.State.attached &&
                Cevio.state == VSSCevio.State.attached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached)
            {
                // Step 2 reached: the same snapshot as step 1, except FireCount must be above zero
                // and BulletEmmiter must be in its emmited state. For example, one firing after
                // the magazine is removed, with the round emitted, moves the check from step 1 to
                // step 2.
                return true;
            }
            //   3
            if (step == 3 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.attached &&
                Krishka.state == VSSKrishka.State.attached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                (Udarnik.state == VSSUdarnik.State.attached ||
                Udarnik.state == VSSUdarnik.State.vzvod) &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.attached &&
                Zatvor.state == VSSZatvor.State.attached &&
                Cevio.state == VSSCevio.State.attached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached &&
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 3 reached: PSO is now detached and the FireCount requirement is dropped.
                // From here through step 6, Udarnik may be attached or vzvod.
                return true;
            }
            //   4
            if (step == 4 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.attached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                (Udarnik.state == VSSUdarnik.State.attached ||
                Udarnik.state == VSSUdarnik.State.vzvod) &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.attached &&
                Zatvor.state == VSSZatvor.State.attached &&
                Cevio.state == VSSCevio.State.attached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached &&
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 4 reached: Glushak is detached as well, and everything else matches step 3.
                return true;
            }
            //   5
            if (step == 5 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                (Udarnik.state == VSSUdarnik.State.attached ||
                Udarnik.state == VSSUdarnik.State.vzvod) &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.attached &&
                Zatvor.state == VSSZatvor.State.attached &&
                Cevio.state == VSSCevio.State.attached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached &&
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 5 reached: Krishka is detached in addition to the parts removed so far.
                return true;
            }
            //   6
            if (step == 6 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                (Udarnik.state == VSSUdarnik.State.attached ||
                Udarnik.state == VSSUdarnik.State.vzvod) &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.attached &&
                Zatvor.state == VSSZatvor.State.attached &&
                Cevio.state == VSSCevio.State.attached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached &&
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 6 reached: PrujinaVozvrat is detached, and PrujinaBoevaya, Udarnik and the
                // frame are still on.
                return true;
            }
            //   7
            if (step == 7 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                Udarnik.state == VSSUdarnik.State.attached &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.attached &&
                Zatvor.state == VSSZatvor.State.attached &&
                Cevio.state == VSSCevio.State.attached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached &&
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 7 reached: PrujinaBoevaya is detached. Here Udarnik must be exactly
                // attached, so a Udarnik still in vzvod does not pass this step.
                return true;
            }
            //   8
            if (step == 8 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                Udarnik.state == VSSUdarnik.State.detached &&
                ZatvornayaRama.state != VSSZatvornayaRama.State.detached &&
                Zatvor.state == VSSZatvor.State.attached &&
                Cevio.state == VSSCevio.State.attached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached &&
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 8 reached: Udarnik is detached. The frame may be in any state but detached,
                // which is the only step that loosens the frame check this way.
                return true;
            }
            //   9
            if (step == 9 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                Udarnik.state == VSSUdarnik.State.detached &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                Zatvor.state == VSSZatvor.State.attached &&
                Cevio.state == VSSCevio.State.attached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached && 
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 9 reached: the frame is detached, and Zatvor, Cevio, GazTube and Priklad
                // remain attached.
                return true;
            }
            //   10
            if (step == 10 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                Udarnik.state == VSSUdarnik.State.detached &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                Zatvor.state == VSSZatvor.State.detached &&
                Cevio.state == VSSCevio.State.attached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached && 
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 10 reached: Zatvor is detached.
                return true;
            }
            //   11
            if (step == 11 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                Udarnik.state == VSSUdarnik.State.detached &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                Zatvor.state == VSSZatvor.State.detached &&
                Cevio.state == VSSCevio.State.detached &&
                GazTube.state == VSSGazTube.State.attached &&
                Priklad.state == VSSPriklad.State.attached && 
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 11 reached: Cevio is detached, and only GazTube and Priklad remain
                // attached.
                return true;
            }
            //   12
            if (step == 12 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                Udarnik.state == VSSUdarnik.State.detached &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                Zatvor.state == VSSZatvor.State.detached &&
                Cevio.state == VSSCevio.State.detached &&
                GazTube.state == VSSGazTube.State.detached &&
                Priklad.state == VSSPriklad.State.attached &&
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 12 reached: only Priklad remains attached. This is the same snapshot that
                // attaching step 1 checks.
                return true;
            }

            //   13
            if (step == 13 &&
                Magazin.state == VSSMagazin.State.detached &&
                PSO.state == VSSPSO.State.detached &&
                Glushak.state == VSSGlushak.State.detached &&
                Krishka.state == VSSKrishka.State.detached &&
                PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                Udarnik.state == VSSUdarnik.State.detached &&
                ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                Zatvor.state == VSSZatvor.State.detached &&
                Cevio.state == VSSCevio.State.detached &&
                GazTube.state == VSSGazTube.State.detached &&
                Priklad.state == VSSPriklad.State.detached &&
                BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
            {
                // Step 13 reached: every listed part is detached and the bullet is emitted. This
                // matches the detach_towin_step value of 13 set in Start.
                return true;
            }


            // Reached for step numbers outside 1 to 13, and for any step whose snapshot does not
            // match.
            return false;
        }


        /// <summary>
        /// Mirrors the detaching checks in reverse. Steps 1 to 4 are the same snapshots as
        /// detaching steps 12, 11, 10 and 9. After that, each step adds one part back, in this
        /// order: frame, Udarnik, PrujinaBoevaya, PrujinaVozvrat, Krishka, Predohranitel hold,
        /// Glushak, PSO and Magazin. Every case requires BulletEmmiter to be emmited, and unmatched
        /// cases break to the final false.
        /// </summary>
        protected override bool checkAttachingProgress(int step)
        {

              //      TUTORIAL
            switch (step)
            {
                // Starting point: everything is off except Priklad.
                case 1:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Krishka.state == VSSKrishka.State.detached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                        Udarnik.state == VSSUdarnik.State.detached &&
                        ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                        Zatvor.state == VSSZatvor.State.detached &&
                        Cevio.state == VSSCevio.State.detached &&
                        GazTube.state == VSSGazTube.State.detached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // GazTube is added back.
                case 2:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Krishka.state == VSSKrishka.State.detached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                        Udarnik.state == VSSUdarnik.State.detached &&
                        ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                        Zatvor.state == VSSZatvor.State.detached &&
                        Cevio.state == VSSCevio.State.detached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // Cevio is added back, after GazTube.
                case 3:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Krishka.state == VSSKrishka.State.detached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                        Udarnik.state == VSSUdarnik.State.detached &&
                        ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                        Zatvor.state == VSSZatvor.State.detached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // Zatvor is added back while the frame is still detached.
                case 4:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Krishka.state == VSSKrishka.State.detached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                        Udarnik.state == VSSUdarnik.State.detached &&
                        ZatvornayaRama.state == VSSZatvornayaRama.State.detached &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // The frame is added back and accepted as attached or attached_blocked, but not
                // attached_reload, unlike in CheckAllAttached.
                case 5:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Krishka.state == VSSKrishka.State.detached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                        Udarnik.state == VSSUdarnik.State.detached &&
                        (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                        ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // Udarnik must be exactly preattached here. A fully attached Udarnik fails this
                // step.
                case 6:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Krishka.state == VSSKrishka.State.detached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.detached &&
                        Udarnik.state == VSSUdarnik.State.preattached &&
                        (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                        ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // PrujinaBoevaya is added back, and Udarnik may now be in any state except
                // detached.
                case 7:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Krishka.state == VSSKrishka.State.detached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.detached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                        Udarnik.state != VSSUdarnik.State.detached &&
                        (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                        ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // PrujinaVozvrat is added back.
                case 8:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Krishka.state == VSSKrishka.State.detached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                        Udarnik.state != VSSUdarnik.State.detached &&
                        (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                        ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // Krishka is added back, with everything else as in step 8.
                case 9:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Krishka.state == VSSKrishka.State.attached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                        Udarnik.state != VSSUdarnik.State.detached &&
                        (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                        ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // The first step that reads Predohranitel, which must be in its hold state.
                // Udarnik is tested only against vzvod here, while steps 11 to 13 also test
                // against detached.
                case 10:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.detached &&
                        Predohranitel.state == VSSPredohranitel.State.hold &&
                        Krishka.state == VSSKrishka.State.attached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                        Udarnik.state != VSSUdarnik.State.vzvod &&
                        (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                        ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // Glushak is added back. From here on, Udarnik must be neither detached nor vzvod.
                case 11:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.detached &&
                        Glushak.state == VSSGlushak.State.attached &&
                        Predohranitel.state == VSSPredohranitel.State.hold &&
                        Krishka.state == VSSKrishka.State.attached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                        Udarnik.state != VSSUdarnik.State.detached &&
                        Udarnik.state != VSSUdarnik.State.vzvod &&
                        (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                        ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // PSO is added back, and only the magazine is still off.
                case 12:
                    if (Magazin.state == VSSMagazin.State.detached &&
                        PSO.state == VSSPSO.State.attached &&
                        Glushak.state == VSSGlushak.State.attached &&
                        Predohranitel.state == VSSPredohranitel.State.hold &&
                        Krishka.state == VSSKrishka.State.attached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                        Udarnik.state != VSSUdarnik.State.detached &&
                        Udarnik.state != VSSUdarnik.State.vzvod &&
                        (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                        ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;
                // Final step: the magazine is attached. This matches the attach_towin_step value
                // of 13 set in Start.
                case 13:
                    if (Magazin.state == VSSMagazin.State.attached &&
                        PSO.state == VSSPSO.State.attached &&
                        Glushak.state == VSSGlushak.State.attached &&
                        Predohranitel.state == VSSPredohranitel.State.hold &&
                        Krishka.state == VSSKrishka.State.attached &&
                        PrujinaVozvrat.state == VSSPrujinaVozvrat.State.attached &&
                        PrujinaBoevaya.state == VSSPrujinaBoevaya.State.attached &&
                        Udarnik.state != VSSUdarnik.State.detached &&
                        Udarnik.state != VSSUdarnik.State.vzvod &&
                        (ZatvornayaRama.state == VSSZatvornayaRama.State.attached ||
                        ZatvornayaRama.state == VSSZatvornayaRama.State.attached_blocked) &&
                        Zatvor.state == VSSZatvor.State.attached &&
                        Cevio.state == VSSCevio.State.attached &&
                        GazTube.state == VSSGazTube.State.attached &&
                        Priklad.state == VSSPriklad.State.attached &&
                        BulletEmmiter.state == Assets.Scripts.BulletEmmiter.State.emmited)
                    {
                        return true;
                    }
                    break;

            }
            // Reached for steps outside 1 to 13, or when the current step's snapshot does not
            // match.
            return false;
        }


        /// <summary>
        /// Runs the base toggle first and then sets materials on Cevio, GazTube and Krishka
        /// according to the resulting transparentLevel. For example, level 1 makes Cevio and
        /// Krishka transparent but keeps GazTube solid.
        /// </summary>
        public override void ToggleTransparent()
        {
            // Called before the level is read, so the branches below use the value as it stands
            // after the base toggle has run.
            base.ToggleTransparent();


            // Level 0: all three parts get the solid material.
            if (transparentLevel == 0)
            {
                Cevio.GetComponent<Renderer>().material = solidMaterial;
                GazTube.GetComponent<Renderer>().material = solidMaterial;
                Krishka.GetComponent<Renderer>().material = solidMaterial;
            }

            // Level 1: the two outer parts become transparent and GazTube stays solid.
            if (transparentLevel == 1)
            {
                Cevio.GetComponent<Renderer>().material = transparentMaterial;
                GazTube.GetComponent<Renderer>().material = solidMaterial;
                Krishka.GetComponent<Renderer>().material = transparentMaterial;
            }

            // 02 is the integer literal 2, so this is level 2, where all three parts become
            // transparent. Any other level value assigns no material in this override.
            if (transparentLevel == 02)
            {
                Cevio.GetComponent<Renderer>().material = transparentMaterial;
                GazTube.GetComponent<Renderer>().material = transparentMaterial;
                Krishka.GetComponent<Renderer>().material = transparentMaterial;
            }


        }

    }
}
