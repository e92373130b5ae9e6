using System;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class APSTests : GameTest
    {
        APSGameController g;
        APBGameController apb { get { return (APBGameController)g; } }

        // the first touch (on the frame) starts the clock
        void StartGun(string weapon, string mode)
        {
            g = (APSGameController)Start(weapon, mode);
            ControlsTests.Click(g.APS_rama.transform.position);
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        // takes the part where its step puts it and moves it a touch along its parent's x and z, for a frame
        static void Touch(DetailController part, Vector3 at, float x, float z)
        {
            part.transform.position = at;
            Transform p = part.transform.parent;
            part.onTouchDown(at, at, 1);
            part.onTouch(at + (p.right * x + p.forward * z) * 2e-6f);
            Frames(1);
            part.onTouchUp();
            Frames(5);
        }

        static Vector3 At(GameObject bounds) { return bounds.transform.position; }
        static Vector3 End(GameObject bounds) { return bounds.transform.GetChild(0).position; }

        // a finger on the part drags it by `by` every half frame for the frames, and lets go
        static void Drag(DetailController part, Vector3 by, int frames)
        {
            Vector3 at = part.getPivot();
            part.onTouchDown(at, at, 1);
            part.onTouch(at + by * 2);
            Frames(frames);
            part.onTouchUp();
            Frames(10);
        }

        // a finger a step out from the part's pivot turns it about the pivot by the degrees every half frame, for a frame
        static void Turn(DetailController part, float degrees)
        {
            Vector3 pivot = part.getPivot();
            part.onTouchDown(pivot + Vector3.forward, pivot, 1);
            part.onTouch(pivot + Quaternion.Euler(0, 2 * degrees, 0) * Vector3.forward);
            Frames(1);
            part.onTouchUp();
            Frames(10);
        }

        // a finger points the fire selector to the angle
        void Select(Vector3 angle)
        {
            Vector3 pivot = g.objPerevodchik.getPivot(), to = pivot + Quaternion.Euler(angle) * Vector3.forward;
            g.objPerevodchik.onTouchDown(pivot, pivot, 1);
            g.objPerevodchik.onTouch(to);
            g.objPerevodchik.onTouch(to);
            Frames(1);
            g.objPerevodchik.onTouchUp();
            Frames(5);
        }

        // the trigger pulled until the hammer fires the round, held the frames more, then let go while the slide cycles
        void PullTrigger(int held = 0)
        {
            Vector3 pivot = g.objSpusk.getPivot();
            g.objSpusk.onTouchDown(pivot + Vector3.forward, pivot, 1);
            g.objSpusk.onTouch(pivot + Vector3.right);
            for (int i = 0; i < 10 && !g.BulletEmmiterObj.isBulletFired(); i++) Frames(1);
            Frames(held);
            g.objSpusk.onTouchUp();
            Frames(10);
        }

        void RemoveMagazine() { Touch(g.objMagazin, At(g.objMagazin.predetachedBounds), 0, -1); }

        // safety off, the slide pulled back and let go: it throws out the chambered round and cocks the hammer
        void CheckChamber()
        {
            Select(g.objPerevodchik.singleAngle);
            Drag(g.objZatvor, Vector3.left * 2, 2);
        }

        // the guard turned down (the hammer is cocked); the slide pulled back past its hold-open stop to the rear,
        // its rear lifted and turned off the frame, and let go: the spring throws it forward off
        void RemoveSlide()
        {
            Turn(g.objSkoba, g.objSkoba.openAngle.y);
            APS_zatvor slide = g.objZatvor;
            Vector3 at = slide.getPivot();
            slide.onTouchDown(at, at, 1);
            slide.onTouch(at + Vector3.left * 4);
            Frames(2);
            slide.onTouch(at + new Vector3(-4, 0, 2));
            Frames(1);
            slide.onTouchUp();
            Frames(10);
        }

        void RemoveSpring()
        {
            Touch(g.objVozvrat, At(g.objVozvrat.attachedBounds), 1, 0);
            Touch(g.objVozvrat, At(g.objVozvrat.preattachedBounds), 1, 0);
        }

        void AttachSpring()
        {
            Touch(g.objVozvrat, At(g.objVozvrat.preattachedBounds), -1, 0);
            Touch(g.objVozvrat, At(g.objVozvrat.attachedBounds), -1, 0);
        }

        // the slide set on the frame's front (taking the spring), drawn back and down onto the rails at the rear,
        // turned down and pushed forward past the hold-open stop; then the guard turned up
        void AttachSlideAndGuard()
        {
            APS_zatvor slide = g.objZatvor;
            Vector3 at = slide.getPivot(), rear = at + new Vector3(-4, 0, -0.2f);
            slide.onTouchDown(at, at, 1);
            slide.onTouch(rear);
            Frames(2);
            slide.onTouch(slide.getPivot() + Quaternion.Euler(0, -60, 0) * (rear - slide.getPivot()));
            Frames(2);
            slide.onTouchUp();
            Frames(10);
            Turn(g.objSkoba, -g.objSkoba.openAngle.y);
        }

        void SafetyOn() { Select(g.objPerevodchik.fromAngle); }

        void AttachMagazine()
        {
            Touch(g.objMagazin, At(g.objMagazin.predetachedBounds), 0, 1);
            Touch(g.objMagazin, At(g.objMagazin.attachedBounds), 0, 1);
        }

        void RemoveSilencer()
        {
            Touch(apb.objGlushak, End(apb.objGlushak.attachedBounds), 1, 0);
            Touch(apb.objGlushak, End(apb.objGlushak.preAttachedBounds), 1, 0);
        }

        void RemoveStock()
        {
            Touch(apb.objPriklad, At(apb.objPriklad.preAttachedBounds), 0, -1);
            Touch(apb.objPriklad, End(apb.objPriklad.preAttachedBounds), 0, -1);
        }

        void RemoveTube()
        {
            Touch(apb.objTrubka, At(apb.objTrubka.attachedBounds), 1, 0);
            Touch(apb.objTrubka, End(apb.objTrubka.attachedBounds), 1, 0);
        }

        void AttachTube()
        {
            Touch(apb.objTrubka, End(apb.objTrubka.attachedBounds), -1, 0);
            Touch(apb.objTrubka, At(apb.objTrubka.attachedBounds), -1, 0);
        }

        void AttachStock()
        {
            Touch(apb.objPriklad, End(apb.objPriklad.preAttachedBounds), 0, 1);
            Touch(apb.objPriklad, At(apb.objPriklad.preAttachedBounds), 0, 1);
        }

        void AttachSilencer()
        {
            Touch(apb.objGlushak, End(apb.objGlushak.preAttachedBounds), -1, 0);
            Touch(apb.objGlushak, At(apb.objGlushak.preAttachedBounds), -1, 0);
        }

        // the steps in the order of APS_Tutor_dis / APB_Tutor_dis
        Action[] StripSteps()
        {
            return g is APBGameController
                ? new Action[] { RemoveMagazine, CheckChamber, RemoveSilencer, RemoveStock, RemoveSlide, RemoveSpring, RemoveTube }
                : new Action[] { RemoveMagazine, CheckChamber, RemoveSlide, RemoveSpring };
        }

        // the steps in the order of APS_Tutor_ass / APB_Tutor_ass
        Action[] AssemblySteps()
        {
            return g is APBGameController
                ? new Action[] { AttachTube, AttachSpring, AttachSlideAndGuard, SafetyOn, AttachStock, AttachSilencer, AttachMagazine }
                : new Action[] { AttachSpring, AttachSlideAndGuard, SafetyOn, AttachMagazine };
        }

        void Strip() { foreach (Action step in StripSteps()) step(); }

        void Assemble() { foreach (Action step in AssemblySteps()) step(); }

        [Theory]
        [InlineData("aps", PrefsController.CurrentWeapon.aps)]
        [InlineData("apb", PrefsController.CurrentWeapon.apb)]
        public void TheStripInTheTutorialsOrderWinsWithARecord(string weapon, PrefsController.CurrentWeapon w)
        {
            StartGun(weapon, "detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_detached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
            float record = ResultsController.getResult(w).disassembling;
            Assert.True(record > 0);
            Assert.Equal(record, g.getRoundTimer());
        }

        [Fact]
        public void CheckingTheChamberBeforeTakingOutTheMagazineCostsThePenalty()
        {
            StartGun("aps", "detaching");
            CheckChamber();

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        [Fact]
        public void TakingOffTheApbsStockBeforeItsSilencerCostsThePenalty()
        {
            StartGun("apb", "detaching");
            RemoveMagazine();
            CheckChamber();
            RemoveStock();

            Assert.Equal(GameController.GameState.playing, g.gameState);
            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(3, g.progress_step);
        }

        [Theory]
        [InlineData("aps", PrefsController.CurrentWeapon.aps)]
        [InlineData("apb", PrefsController.CurrentWeapon.apb)]
        public void TheAssemblyInOrderWins(string weapon, PrefsController.CurrentWeapon w)
        {
            StartGun(weapon, "attaching");
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_attached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
            Assert.True(ResultsController.getResult(w).assembling > 0);
        }

        [Theory]
        [InlineData("aps", PrefsController.CurrentWeapon.aps)]
        [InlineData("apb", PrefsController.CurrentWeapon.apb)]
        public void StripAndAssemblyRecordTheCombinedTime(string weapon, PrefsController.CurrentWeapon w)
        {
            StartGun(weapon, "detaching_attaching");
            Strip();
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(w).disassembling_assembling);
            Assert.Equal(0, ResultsController.getResult(w).disassembling);
        }

        [Theory]
        [InlineData("aps")]
        [InlineData("apb")]
        public void SingleFiresAShotAPullAutomaticFiresTheMagazineDryAndAReloadFiresOn(string weapon)
        {
            StartGun(weapon, "firing");
            APS_BulletEmmiter round = g.BulletEmmiterObj;
            APS_magazin magazine = g.objMagazin;
            AudioSource flame = g.objBullet.FlameEmmiterObj.GetComponent<AudioSource>();
            CheckChamber();
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.Equal(19, magazine.ammo_size);

            // on single the trigger held fires one shot, and the next pull one more
            PullTrigger(60);
            Assert.Single(flame.played);
            PullTrigger();

            // each shot's recoil threw out its case and chambered the next round, which waits for the trigger
            Assert.Equal(2, flame.played.Count);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.False(round.isBulletFired());
            Assert.Equal(17, magazine.ammo_size);
            Assert.All(round.bulletPoolObj.shells[..2], s => Assert.Same(s.shellMesh, s.GetComponent<MeshFilter>().mesh));
            Assert.Equal(APS_kurok.State.boevoy_vzvod, g.objKurok.state);
            // the APB's silencer made both shots the quiet ones
            if (g is APBGameController) Assert.All(flame.played, c => Assert.Same(((APBFlameEmmiter)g.objBullet.FlameEmmiterObj).SilentFire, c));

            // on automatic the trigger held fires on until the magazine is dry: the slide stop holds the slide back
            Select(g.objPerevodchik.toAngle);
            PullTrigger(150);
            Assert.Equal(20, flame.played.Count);
            Assert.Equal(0, magazine.ammo_size);
            Assert.Equal(BulletEmmiter.State.emmited, round.state);
            Assert.Equal(APS_zatvor.State.attached_zaderzka, g.objZatvor.state);
            Assert.Equal(At(g.objZatvor.attachedZaderzkaBounds), g.objZatvor.transform.position);

            // the magazine out (let go under the grip it stays empty), dropped on the box of rounds and back in: the slide
            // stays held
            RemoveMagazine();
            Assert.Equal(0, magazine.ammo_size);
            Touch(magazine, End(magazine.detachedBounds), 0, -1);
            Assert.Equal(20, magazine.ammo_size);
            AttachMagazine();
            Assert.Equal(APS_magazin.State.attached, magazine.state);
            Assert.Equal(APS_zatvor.State.attached_zaderzka, g.objZatvor.state);

            // the slide stop pressed down lets the slide go: it chambers a round, which the trigger fires
            Turn(g.objZaderjka, g.objZaderjka.toAngle.y);
            Assert.True(g.objZatvor.onFirePosition);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.Equal(19, magazine.ammo_size);
            PullTrigger();
            Assert.Equal(21, flame.played.Count);
            Assert.Equal(18, magazine.ammo_size);
        }

        [Fact]
        public void OnSafeTheSlideDoesNotComeBackAndTheTriggerDoesNotFire()
        {
            StartGun("aps", "firing");
            Drag(g.objZatvor, Vector3.left * 2, 2);
            PullTrigger();

            Assert.Equal(BulletEmmiter.State.emmited, g.BulletEmmiterObj.state);
            Assert.Equal(20, g.objMagazin.ammo_size);
            Assert.Equal(APS_kurok.State.blocked, g.objKurok.state);
        }

        [Theory]
        [InlineData("aps")]
        [InlineData("apb")]
        public void EachTutorialShowsItsStepsTextsToTheClosingOne(string weapon)
        {
            StartGun(weapon, "tutorial_detach");
            Steps(StripSteps(), weapon == "aps" ? i18nController.APS_Tutor_dis : i18nController.APB_Tutor_dis);

            NewProcess();
            StartGun(weapon, "tutorial_attach");
            Steps(AssemblySteps(), weapon == "aps" ? i18nController.APS_Tutor_ass : i18nController.APB_Tutor_ass);
        }

        void Steps(Action[] steps, string[] texts)
        {
            for (int i = 0; i < steps.Length; i++)
            {
                Assert.Equal(texts[i], g.guiCtrl.txtTutorHelp.text);
                steps[i]();
            }
            Assert.Equal(texts[steps.Length], g.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, g.gameState);
        }
    }
}
