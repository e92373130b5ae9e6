using Assets.Scripts;
using WeaponFieldStrip.Player;
using Xunit;
using static WeaponFieldStrip.Tests.AKTests;
using GameState = Assets.Scripts.GameController.GameState;
using Weapon = Assets.Scripts.PrefsController.CurrentWeapon;

namespace WeaponFieldStrip.Tests
{
    public class AKS74UTests : GameTest
    {
        static AKS74UGameController StartAKS74U(string mode)
        {
            return StartAK<AKS74UGameController>("aks74u", mode);
        }

        static void Strip(AKS74UGameController ak)
        {
            Do(ak.MagazinObj.Detach);
            ControlPull(ak);
            Do(ak.ArrestorObj.Detach, ak.KrishkaObj.Detach);
            RemoveSpring(ak);
            StripFromCarrier(ak);
        }

        static void Assemble(AKS74UGameController ak)
        {
            AssembleToSafety(ak);
            Do(ak.ArrestorObj.Attach, ak.MagazinObj.Attach);
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecord()
        {
            AKS74UGameController ak = StartAKS74U("detaching");
            Strip(ak);

            Assert.Equal(GameState.win, ak.gameState);
            Assert.Equal(0, ak.getPenalty());
            Assert.True(ak.guiCtrl.txtNewRecord.enabled);
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.aks74u).disassembling);
        }

        [Fact]
        public void TakingOffTheCoverBeforeTheFlameArrestorCostsThePenalty()
        {
            AKS74UGameController ak = StartAKS74U("detaching");
            Do(ak.MagazinObj.Detach);
            ControlPull(ak);
            Do(ak.KrishkaObj.Detach);

            Assert.Equal(0.5f, ak.getPenalty());
        }

        [Fact]
        public void TheAssemblyInOrderWins()
        {
            AKS74UGameController ak = StartAKS74U("attaching");
            Assemble(ak);

            Assert.Equal(GameState.win, ak.gameState);
            Assert.Equal(0, ak.getPenalty());
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.aks74u).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedTime()
        {
            AKS74UGameController ak = StartAKS74U("detaching_attaching");
            Strip(ak);
            Assemble(ak);

            Assert.Equal(GameState.win, ak.gameState);
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.aks74u).disassembling_assembling);
            Assert.Equal(0, ResultsController.getResult(Weapon.aks74u).disassembling);
        }

        [Fact]
        public void FiringFiresARoundAndShowsTheAccessoriesOnlyOnceUnlocked()
        {
            AKS74UGameController ak = StartAKS74U("firing");
            Assert.False(ak.KobraObj.gameObject.activeSelf);
            Assert.False(ak.SilencerObj.gameObject.activeSelf);
            ak.PredohranitelObj.Single();
            ak.ZatvornayaRamaObj.AttachReload();
            ak.BulletEmmiterObj.OnMagazin();
            ak.BulletEmmiterObj.OnZatvor();
            ak.ZatvornayaRamaObj.Attach();
            PullTrigger(ak);
            Assert.True(ak.BulletEmmiterObj.isBulletFired());
            Assert.Equal(29, ak.MagazinObj.ammo_size);

            // past 8000 points the menu unlocks them
            ResultsController.trySetResult(1.4f, Weapon.ak, ResultsController.ResultType.assembling);
            NewProcess();
            ak = StartAKS74U("firing");
            Assert.True(ak.KobraObj.gameObject.activeSelf);
            Assert.True(ak.SilencerObj.gameObject.activeSelf);
            Assert.Equal(AKS74UDulnik.State.detached, ak.SilencerObj.state);
        }

        [Fact]
        public void TheStripTutorialShowsTheAKS74UsTexts()
        {
            AKS74UGameController ak = StartAKS74U("tutorial_detach");
            Assert.Equal(i18nController.AKS74U_Tutor_dis[0], ak.guiCtrl.txtTutorHelp.text);
            Do(ak.MagazinObj.Detach);
            ControlPull(ak);
            Assert.Equal(i18nController.AKS74U_Tutor_dis[2], ak.guiCtrl.txtTutorHelp.text);
            Do(ak.ArrestorObj.Detach);
            Assert.Contains(i18nController.AKS74U_Tutor_dis[3], Host.Describe());
        }

        [Fact]
        public void TheAssemblyTutorialShowsTheAKS74UsTexts()
        {
            AKS74UGameController ak = StartAKS74U("tutorial_attach");
            Assert.Equal(i18nController.AKS74U_Tutor_ass[0], ak.guiCtrl.txtTutorHelp.text);
            AssembleToSafety(ak);
            Assert.Equal(i18nController.AKS74U_Tutor_ass[6], ak.guiCtrl.txtTutorHelp.text);
            Do(ak.ArrestorObj.Attach);
            Assert.Contains(i18nController.AKS74U_Tutor_ass[7], Host.Describe());
        }
    }
}
