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

        void StartGun(string weapon, string mode)
        {
            g = (APSGameController)Start(weapon, mode);
            Host.Press("resume");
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

        void RemoveMagazine() { Touch(g.objMagazin, At(g.objMagazin.predetachedBounds), 0, -1); }

        void CheckChamber()
        {
            g.objPerevodchik.Single();
            g.BulletEmmiterObj.Emmit();
            Frames(5);
        }

        void RemoveSlide()
        {
            g.objSkoba.Open();
            g.objZatvor.PreDetach();
            Touch(g.objZatvor, g.objZatvor.WithSpringDetachPoint.transform.position, 1, 0);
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

        void AttachSlideAndGuardAndSafety()
        {
            g.objZatvor.Attach();
            g.objSkoba.Close();
            Frames(5);
            g.objPerevodchik.Hold();
            Frames(5);
        }

        void AttachMagazine()
        {
            Touch(g.objMagazin, At(g.objMagazin.predetachedBounds), 0, 1);
            Touch(g.objMagazin, At(g.objMagazin.attachedBounds), 0, 1);
        }

        // the strip in the order of APS_Tutor_dis / APB_Tutor_dis
        void Strip()
        {
            RemoveMagazine();
            CheckChamber();
            if (g is APBGameController)
            {
                Touch(apb.objGlushak, End(apb.objGlushak.attachedBounds), 1, 0);
                Touch(apb.objGlushak, End(apb.objGlushak.preAttachedBounds), 1, 0);
                RemoveStock();
            }
            RemoveSlide();
            RemoveSpring();
            if (g is APBGameController)
            {
                Touch(apb.objTrubka, At(apb.objTrubka.attachedBounds), 1, 0);
                Touch(apb.objTrubka, End(apb.objTrubka.attachedBounds), 1, 0);
            }
        }

        void RemoveStock()
        {
            Touch(apb.objPriklad, At(apb.objPriklad.preAttachedBounds), 0, -1);
            Touch(apb.objPriklad, End(apb.objPriklad.preAttachedBounds), 0, -1);
        }

        // the assembly in the order of APS_Tutor_ass / APB_Tutor_ass
        void Assemble()
        {
            if (g is APBGameController)
            {
                Touch(apb.objTrubka, End(apb.objTrubka.attachedBounds), -1, 0);
                Touch(apb.objTrubka, At(apb.objTrubka.attachedBounds), -1, 0);
            }
            AttachSpring();
            AttachSlideAndGuardAndSafety();
            if (g is APBGameController)
            {
                Touch(apb.objPriklad, End(apb.objPriklad.preAttachedBounds), 0, 1);
                Touch(apb.objPriklad, At(apb.objPriklad.preAttachedBounds), 0, 1);
                Touch(apb.objGlushak, End(apb.objGlushak.preAttachedBounds), -1, 0);
                Touch(apb.objGlushak, At(apb.objGlushak.preAttachedBounds), -1, 0);
            }
            AttachMagazine();
        }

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

        [Fact]
        public void FiringFiresTheChamberedRoundOneLessInTheMagazine()
        {
            StartGun("aps", "firing");
            g.BulletEmmiterObj.OnMagazin();
            g.BulletEmmiterObj.OnZatvor();
            g.objPerevodchik.Single();
            g.objUdarnik.Fire();
            Frames(5);

            Assert.True(g.BulletEmmiterObj.isBulletFired());
            Assert.Equal(g.objMagazin.MAX_AMMO - 1, g.objMagazin.ammo_size);
        }

        [Theory]
        [InlineData("aps")]
        [InlineData("apb")]
        public void TheStripTutorialShowsEachStepAndMovesOn(string weapon)
        {
            StartGun(weapon, "tutorial_detach");
            string[] texts = weapon == "aps" ? i18nController.APS_Tutor_dis : i18nController.APB_Tutor_dis;
            Assert.Equal(texts[0], g.guiCtrl.txtTutorHelp.text);

            RemoveMagazine();
            Assert.Equal(texts[1], g.guiCtrl.txtTutorHelp.text);
        }

        [Theory]
        [InlineData("aps")]
        [InlineData("apb")]
        public void TheAssemblyTutorialShowsEachStepAndMovesOn(string weapon)
        {
            StartGun(weapon, "tutorial_attach");
            string[] texts = weapon == "aps" ? i18nController.APS_Tutor_ass : i18nController.APB_Tutor_ass;
            Assert.Equal(texts[0], g.guiCtrl.txtTutorHelp.text);

            if (g is APBGameController)
            {
                Touch(apb.objTrubka, End(apb.objTrubka.attachedBounds), -1, 0);
                Touch(apb.objTrubka, At(apb.objTrubka.attachedBounds), -1, 0);
            }
            else
            {
                AttachSpring();
            }
            Assert.Equal(texts[1], g.guiCtrl.txtTutorHelp.text);
        }
    }
}
