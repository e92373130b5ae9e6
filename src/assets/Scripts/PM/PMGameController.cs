/*
 * Registers the PM parts with the shared game controller and answers the PM-specific questions the
 * base class asks. These questions are whether everything is assembled or disassembled, whether
 * each numbered disassembly or assembly step has been reached, which parts stop taking touches,
 * and which renderers get the solid or transparent material. Start fills details before calling
 * base.Start, and StartGame loads the magazine only after base.StartGame has run. PM_zatvor
 * reaches its sibling parts through these public fields and reports steps back through
 * moveDetachingProgress and moveAttachingProgress, so every field must be assigned in the scene
 * before the parts start.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class PMGameController : GameController
    {
        public RootDetail PM_rama;
        public PM_vozvrat objVozvrat;
        public PM_zatvor objZatvor;
        public PM_predohr objPredohr;
        public DetailController objRukoyat;
        public PM_skoba objSkoba;
        public PM_zaderjka objZaderjka;
        public PM_magazin objMagazin;
        public PM_BulletEmmiter BulletEmmiterObj;
        public PM_vybrasyvatel objVybrasyvatel;
        public PM_zashelka objZashelka;
        public PM_spusk objSpusk;
        public PM_kurok objKurok;
        public PM_sheptalo objSheptalo;
        public PM_udarnik objUdarnik;
        public BulletFired objBullet;

        /// <summary>
        /// Only five renderers swap between these two materials: PM_rama, objZatvor, objPredohr,
        /// objRukoyat and objZaderjka, all in ToggleTransparent.
        /// </summary>
        public Material solidPMmaterial, transparentPMmaterial;

        public override void Start()
        {
            // These equal the highest step numbers handled in checkAttachingProgress (4) and
            // checkDetachingProgress (5).
            attach_towin_step = 4;
            detach_towin_step = 5;

            /*
             * У каждого объекта есть своя очередь в которой он отсортирован 
             * по порядку от самого глубокого к объектам спереди
             * В этой очереди проверяется пересекающиеся от камеры объекты
             * Чем ближе объект приближен к камере тем раньше он должен быть в этой очереди
             */
            details.Add(PM_rama); 
            details.Add(objPredohr);
            details.Add(objZatvor);
            details.Add(objVozvrat);
            details.Add(objRukoyat);
            details.Add(objSkoba);
            details.Add(objMagazin);
            details.Add(objZaderjka);
            details.Add(BulletEmmiterObj);
            details.Add(objVybrasyvatel);
            details.Add(objZashelka);
            details.Add(objSheptalo);
            details.Add(objKurok);
            details.Add(objSpusk);
            details.Add(objUdarnik);
            details.Add(objBullet);

            // base.Start runs only after all sixteen entries are in details, so whatever it does
            // with the list sees the full ordering.
            base.Start();
        }

        public override void StartGame(GameController.GameMode mode)
        {
            // The branch below tests the gameMode field, not the mode argument, so it relies on
            // the state base.StartGame leaves behind.
            base.StartGame(mode);

            if (gameMode == GameController.GameMode.firing)
            {
                //Firing game
                objMagazin.isReloadOnDetach = true;
                // Firing mode fills the magazine to MAX_AMMO and makes it reload whenever it is
                // detached.
                objMagazin.reloadBullets(objMagazin.MAX_AMMO);
            }
            else
            {
                //All other game modes - reload
                if ((gameMode != GameController.GameMode.tutorial_attach) && (gameMode != GameController.GameMode.attaching))
                {
                    // Outside firing and the two attaching modes, a round starts on objZatvor via
                    // OnZatvor, which matches disassembly step 1 requiring
                    // BulletEmmiter.State.zatvor.
                    BulletEmmiterObj.OnZatvor();
                }
                objMagazin.isReloadOnDetach = false;
                // Every non-firing mode loads exactly one round, with no reload on detach.
                objMagazin.reloadBullets(1);
            }
        }

        protected override void unsetTouchingLayers()
        {
            // Each flag is recomputed from current part states every time this runs; for
            // objVozvrat it is true only while neither it nor objZatvor is detached.
            objVozvrat.unsetTouchingLayer(
                (objZatvor.state != PM_zatvor.State.detached) && (objVozvrat.state != PM_vozvrat.State.detached)
            );
            // objPredohr gets true whenever objZatvor is off its fire position, which PM_zatvor
            // sets when pulled off attachedBlockedBounds or when detached.
            objPredohr.unsetTouchingLayer(!objZatvor.onFirePosition);
            objZatvor.unsetTouchingLayer(objZatvor.isFireBack); //убрать пересечение без тач-отвода - когда тач-разведение и когда откат после выстрела
        }

        protected override bool CheckAllAttached()
        {
            // Full assembly accepts objZatvor either attached or attached_zaderzka, and requires
            // objSkoba closed, objMagazin and objVozvrat attached and objPredohr in hold; no other
            // part is checked.
            if ((objZatvor.state == PM_zatvor.State.attached || objZatvor.state == PM_zatvor.State.attached_zaderzka) 
                && (objSkoba.state == PM_skoba.State.close) 
                && (objMagazin.state == PM_magazin.State.attached) 
                && (objVozvrat.state == PM_vozvrat.State.attached) 
                && (objPredohr.state == PM_predohr.State.hold))
            {
                return true;
            }
            return false;
        }

        protected override bool CheckAllDetached()
        {
            // Full disassembly needs objZatvor, objMagazin and objVozvrat detached and objPredohr
            // out of hold; objSkoba and the round are not checked.
            if ((objZatvor.state == PM_zatvor.State.detached) &&
                (objMagazin.state == PM_magazin.State.detached) &&
                (objVozvrat.state == PM_vozvrat.State.detached) &&
                (objPredohr.state != PM_predohr.State.hold))
            {
                return true;
            }
            return false;
        }

        protected override bool checkDetachingProgress(int step)
        {
            // Each step is a snapshot of part states, not a transition, and a step outside 1 to 5
            // returns false. Step 1 has the magazine off, objPredohr in hold, the round still on
            // objZatvor, objSkoba closed and the rest attached.
            if ((step == 1) && 
                (objMagazin.state == PM_magazin.State.detached) && 
                (objPredohr.state == PM_predohr.State.hold) && 
                (BulletEmmiterObj.state == BulletEmmiter.State.zatvor) && 
                (objSkoba.state == PM_skoba.State.close) && 
                (objZatvor.state == PM_zatvor.State.attached) && 
                (objVozvrat.state == PM_vozvrat.State.attached))
            { return true; }

            // Step 2 drops the objPredohr check and needs the round emmited instead.
            if ((step == 2) &&
                (objMagazin.state == PM_magazin.State.detached) &&
                (BulletEmmiterObj.state == BulletEmmiter.State.emmited) &&
                (objSkoba.state == PM_skoba.State.close) &&
                (objZatvor.state == PM_zatvor.State.attached) &&
                (objVozvrat.state == PM_vozvrat.State.attached))
            { return true; }

            // Step 3 differs from step 2 only by objSkoba being open.
            if ((step == 3) &&
                (objMagazin.state == PM_magazin.State.detached) &&
                (BulletEmmiterObj.state == BulletEmmiter.State.emmited) &&
                (objSkoba.state == PM_skoba.State.open) &&
                (objZatvor.state == PM_zatvor.State.attached) &&
                (objVozvrat.state == PM_vozvrat.State.attached))
            { return true; }

            // Step 4 has objSkoba closed again with objZatvor detached; PM_zatvor.Detach reports
            // this step only when objSkoba is closed.
            if ((step == 4) &&
                (objMagazin.state == PM_magazin.State.detached) &&
                (BulletEmmiterObj.state == BulletEmmiter.State.emmited) &&
                (objSkoba.state == PM_skoba.State.close) &&
                (objZatvor.state == PM_zatvor.State.detached) &&
                (objVozvrat.state == PM_vozvrat.State.attached))
            { return true; }

            // Step 5 adds objVozvrat detached, the step equal to detach_towin_step.
            if ((step == 5) &&
                (objMagazin.state == PM_magazin.State.detached) &&
                (BulletEmmiterObj.state == BulletEmmiter.State.emmited) &&
                (objSkoba.state == PM_skoba.State.close) &&
                (objZatvor.state == PM_zatvor.State.detached) &&
                (objVozvrat.state == PM_vozvrat.State.detached))
            { return true; }

            return false;
        }


        protected override bool checkAttachingProgress(int step)
        {
            // Assembly starts from objVozvrat attached while objZatvor and objMagazin are still
            // detached; objSkoba is not checked at step 1.
            if ((step == 1) &&
                (objMagazin.state == PM_magazin.State.detached) &&
                (objZatvor.state == PM_zatvor.State.detached) &&
                (objVozvrat.state == PM_vozvrat.State.attached) &&
                (BulletEmmiterObj.state == BulletEmmiter.State.emmited))
            { return true; }

            // Step 2 adds objZatvor attached with objSkoba closed, the condition under which
            // PM_zatvor.Attach reports this step.
            if ((step == 2) &&
                (objSkoba.state == PM_skoba.State.close) && 
                (objMagazin.state == PM_magazin.State.detached) &&
                (objZatvor.state == PM_zatvor.State.attached) &&
                (objVozvrat.state == PM_vozvrat.State.attached) &&
                (BulletEmmiterObj.state == BulletEmmiter.State.emmited))
            { return true; }

            // Step 3 also needs objPredohr in hold.
            if ((step == 3) &&
                (objSkoba.state == PM_skoba.State.close) &&
                (objPredohr.state == PM_predohr.State.hold) && 
                (objMagazin.state == PM_magazin.State.detached) &&
                (objZatvor.state == PM_zatvor.State.attached) &&
                (objVozvrat.state == PM_vozvrat.State.attached) &&
                (BulletEmmiterObj.state == BulletEmmiter.State.emmited))
            { return true; }

            // Step 4, equal to attach_towin_step, is step 3 with objMagazin attached.
            if ((step == 4) &&
                (objSkoba.state == PM_skoba.State.close) &&
                (objPredohr.state == PM_predohr.State.hold) &&
                (objMagazin.state == PM_magazin.State.attached) &&
                (objZatvor.state == PM_zatvor.State.attached) &&
                (objVozvrat.state == PM_vozvrat.State.attached) &&
                (BulletEmmiterObj.state == BulletEmmiter.State.emmited))
            { return true; }

            return false;
        }


        public override void ToggleTransparent()
        {
            // The level tested below is whatever base.ToggleTransparent leaves, and any level
            // other than 0, 1 or 2 leaves these materials unchanged.
            base.ToggleTransparent();
            if (transparentLevel == 0)
            {
                PM_rama.GetComponent<Renderer>().material = solidPMmaterial;
                objZatvor.GetComponent<Renderer>().material = solidPMmaterial;
                objPredohr.GetComponent<Renderer>().material = solidPMmaterial;
                objRukoyat.GetComponent<Renderer>().material = solidPMmaterial;
                objZaderjka.GetComponent<Renderer>().material = solidPMmaterial;
            }

            // Level 1 keeps PM_rama and objZaderjka solid while objZatvor, objPredohr and
            // objRukoyat turn transparent; level 2 makes all five transparent.
            if (transparentLevel == 1)
            {
                PM_rama.GetComponent<Renderer>().material = solidPMmaterial;
                objZatvor.GetComponent<Renderer>().material = transparentPMmaterial;
                objPredohr.GetComponent<Renderer>().material = transparentPMmaterial;
                objRukoyat.GetComponent<Renderer>().material = transparentPMmaterial;
                objZaderjka.GetComponent<Renderer>().material = solidPMmaterial;
            }

            if (transparentLevel == 2)
            {
                PM_rama.GetComponent<Renderer>().material = transparentPMmaterial;
                objZatvor.GetComponent<Renderer>().material = transparentPMmaterial;
                objPredohr.GetComponent<Renderer>().material = transparentPMmaterial;
                objRukoyat.GetComponent<Renderer>().material = transparentPMmaterial;
                objZaderjka.GetComponent<Renderer>().material = transparentPMmaterial;
            }
        }
    }
}
