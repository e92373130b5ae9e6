using System;
using Assets.Scripts;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class VSSTests : GameTest
    {
        VSSGameController g;

        void StartVSS(string weapon, string mode)
        {
            g = (VSSGameController)Start(weapon, mode);
            Host.Press("resume");
            Frames(5);
        }

        static void Step(Action move)
        {
            move();
            Frames(2);
        }

        // the control trigger pull: the chambered round thrown out, then the hammer released onto the firing pin
        void ControlPull()
        {
            Step(g.BulletEmmiter.Emmit);
            Step(g.Udarnik.Fire);
        }

        // the strip in the order of VSS_Tutor_dis (SR3M_Tutor_dis has no optics, silencer or butt)
        void Strip()
        {
            bool vss = !(g is SR3MGameController);
            Step(g.Magazin.Detach);
            ControlPull();
            if (vss) Step(g.PSO.Detach);
            if (vss) Step(g.Glushak.Detach);
            Step(g.Krishka.Detach);
            Step(g.PrujinaVozvrat.Detach);
            Step(g.PrujinaBoevaya.Detach);
            Step(g.Udarnik.Detach);
            Step(g.ZatvornayaRama.Detach);
            Step(g.Zatvor.Detach);
            Step(g.Cevio.Detach);
            Step(g.GazTube.Detach);
            if (vss) Step(g.Priklad.Detach);
        }

        // the assembly in the order of VSS_Tutor_ass (SR3M_Tutor_ass)
        void Assemble()
        {
            bool vss = !(g is SR3MGameController);
            if (vss) Step(g.Priklad.Attach);
            Step(g.GazTube.Attach);
            Step(g.Cevio.Attach);
            Step(g.Zatvor.Attach);
            Step(g.ZatvornayaRama.PreAttachMove);
            Step(g.ZatvornayaRama.AttachBlock);
            Step(g.Udarnik.Preattach);
            Step(g.PrujinaBoevaya.Attach);
            Step(g.PrujinaVozvrat.Attach);
            Step(g.Krishka.Attach);
            g.Predohranitel.transform.localEulerAngles = g.Predohranitel.holdAngle;
            Frames(2);
            if (vss) Step(g.Glushak.Attach);
            if (vss) Step(g.PSO.Attach);
            Step(g.Magazin.Attach);
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecord()
        {
            StartVSS("vss", "detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            float record = ResultsController.getResult(PrefsController.CurrentWeapon.vss).disassembling;
            Assert.True(record > 0);
            Assert.Equal(record, g.getRoundTimer());
            Assert.True(g.guiCtrl.txtNewRecord.enabled);
        }

        [Fact]
        public void TakingOffTheOpticsBeforeTheMagazineCostsThePenalty()
        {
            StartVSS("vss", "detaching");
            Step(g.PSO.Detach);

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        [Fact]
        public void TheAssemblyInOrderWins()
        {
            StartVSS("vss", "attaching");
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.True(ResultsController.getResult(PrefsController.CurrentWeapon.vss).assembling > 0);
        }

        [Fact]
        public void StripAndAssemblyRecordTheCombinedTime()
        {
            StartVSS("vss", "detaching_attaching");
            Strip();
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.vss).disassembling_assembling);
        }

        [Fact]
        public void FiringFiresTheChamberedRoundOneLessInTheMagazine()
        {
            StartVSS("vss", "firing");
            g.BulletEmmiter.OnMagazin();
            g.BulletEmmiter.OnZatvor();
            Step(g.Udarnik.Fire);

            Assert.True(g.BulletEmmiter.isBulletFired());
            Assert.Equal(1, g.Udarnik.FireCount);
            Assert.Equal(19, g.Magazin.ammo_size);
        }

        [Fact]
        public void TheStripTutorialShowsEachStepAndMovesOn()
        {
            StartVSS("vss", "tutorial_detach");
            Assert.Equal(i18nController.VSS_Tutor_dis[0], g.guiCtrl.txtTutorHelp.text);

            Step(g.Magazin.Detach);
            Assert.Equal(i18nController.VSS_Tutor_dis[1], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheAssemblyTutorialShowsEachStepAndMovesOn()
        {
            StartVSS("vss", "tutorial_attach");
            Assert.Equal(i18nController.VSS_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);

            Step(g.Priklad.Attach);
            Assert.Equal(i18nController.VSS_Tutor_ass[1], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheSR3MStripInItsTutorialsOrderWins()
        {
            StartVSS("sr3m", "detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.True(ResultsController.getResult(PrefsController.CurrentWeapon.sr3m).disassembling > 0);
        }

        [Fact]
        public void TheSR3MAssemblyInItsTutorialsOrderWins()
        {
            StartVSS("sr3m", "attaching");
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
        }

        [Fact]
        public void TheSR3MTutorialsShowItsOwnSteps()
        {
            StartVSS("sr3m", "tutorial_detach");
            Step(g.Magazin.Detach);
            ControlPull();
            Assert.Equal(i18nController.SR3M_Tutor_dis[2], g.guiCtrl.txtTutorHelp.text);

            NewProcess();
            StartVSS("sr3m", "tutorial_attach");
            Assert.Equal(i18nController.SR3M_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);
            Step(g.GazTube.Attach);
            Assert.Equal(i18nController.SR3M_Tutor_ass[1], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheSR3MOpticsAndSilencerComeOnlyWithTheirAchievementAndOnlyToFiring()
        {
            StartVSS("sr3m", "firing");
            Assert.False(g.PSO.gameObject.activeSelf);
            Assert.False(g.Glushak.gameObject.activeSelf);

            AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isSR3MAcessory);
            Host.Press("replay");
            Assert.True(g.PSO.gameObject.activeSelf);
            Assert.True(g.Glushak.gameObject.activeSelf);

            NewProcess();
            StartVSS("sr3m", "detaching");
            AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isSR3MAcessory);
            Host.Press("replay");
            Assert.False(g.PSO.gameObject.activeSelf);
        }
    }
}
