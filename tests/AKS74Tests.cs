using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using static WeaponFieldStrip.Tests.AKTests;
using GameState = Assets.Scripts.GameController.GameState;
using Weapon = Assets.Scripts.PrefsController.CurrentWeapon;

namespace WeaponFieldStrip.Tests
{
    public class AKS74Tests : GameTest
    {
        AKS74GameController g;

        void StartAKS74(string mode)
        {
            g = StartAK<AKS74GameController>("aks74", mode);
        }

        // the strip in the order of AKS74_Tutor_dis: the ramrod before the compensator
        void Strip()
        {
            Do(g.MagazinObj.Detach);
            ControlPull(g);
            Do(g.ShompolObj.Detach, g.DTKObj.Detach, g.KrishkaObj.Detach);
            RemoveSpring(g);
            StripFromCarrier(g);
        }

        // the assembly in the order of AKS74_Tutor_ass: the compensator before the ramrod
        void Assemble()
        {
            AssembleToSafety(g);
            Do(g.DTKObj.Attach, g.ShompolObj.Attach, g.MagazinObj.Attach);
        }

        bool AccessoriesShown()
        {
            return g.PsoObj.gameObject.activeSelf && g.SilencerObj.gameObject.activeSelf && g.BayonetObj.gameObject.activeSelf
                && g.GP30Obj.gameObject.activeSelf && g.VOG25Obj.gameObject.activeSelf;
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecord()
        {
            StartAKS74("detaching");
            Strip();

            Assert.Equal(GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.True(g.guiCtrl.txtNewRecord.enabled);
            Assert.True(g.getRoundTimer() > 0);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(Weapon.aks74).disassembling);
        }

        [Fact]
        public void TakingOffTheCompensatorBeforeTheMagazineCostsThePenalty()
        {
            StartAKS74("detaching");
            Do(g.DTKObj.Detach);

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameState.playing, g.gameState);
        }

        [Fact]
        public void TheAssemblyInOrderWins()
        {
            StartAKS74("attaching");
            Assemble();

            Assert.Equal(GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(Weapon.aks74).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedTime()
        {
            StartAKS74("detaching_attaching");
            Strip();
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Assemble();

            Assert.Equal(GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(Weapon.aks74).disassembling_assembling);
        }

        [Fact]
        public void FiringFiresARoundFromTheMagazine()
        {
            StartAKS74("firing");
            g.PredohranitelObj.Single();
            g.ZatvornayaRamaObj.AttachReload();
            g.BulletEmmiterObj.OnMagazin();
            g.ZatvornayaRamaObj.AttachBlock();
            g.BulletEmmiterObj.OnZatvor();
            g.ZatvornayaRamaObj.Attach();
            PullTrigger(g);

            Assert.True(g.BulletEmmiterObj.isBulletFired());
            Assert.Equal(29, g.MagazinObj.ammo_size);
        }

        [Fact]
        public void TheAccessoriesComeOnlyWithTheirAchievementAndOnlyToFiring()
        {
            StartAKS74("firing");
            Assert.False(g.PsoObj.gameObject.activeSelf || g.SilencerObj.gameObject.activeSelf || g.BayonetObj.gameObject.activeSelf
                || g.GP30Obj.gameObject.activeSelf || g.VOG25Obj.gameObject.activeSelf);

            AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isAKS74Acessory);
            Host.Press("replay");
            Assert.True(AccessoriesShown());

            NewProcess();
            StartAKS74("detaching");
            AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isAKS74Acessory);
            Host.Press("replay");
            Assert.False(g.GP30Obj.gameObject.activeSelf);
        }

        [Fact]
        public void TheGP30FiresItsGrenade()
        {
            StartAKS74("firing");
            AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isAKS74Acessory);
            Host.Press("replay");
            // the sky that the grenade flies through, around the weapon as in the saved scene
            g.VOG25Obj.SkyBounds.GetComponent<BoxCollider>().size = new Vector3(100, 100, 100);
            Do(g.GP30Obj.Attach, g.VOG25Obj.Attach);
            Vector3 loaded = g.VOG25Obj.transform.position;

            // a finger on the GP-30's trigger pulls it back
            Do(() => g.GP30SpuskObj.onTouchDown(g.GP30SpuskObj.transform.position, g.GP30SpuskObj.transform.position, 1));

            Assert.Equal(AKS74GP30VOG25.State.firing, g.VOG25Obj.state);
            Assert.NotEqual(loaded, g.VOG25Obj.transform.position);
        }

        [Fact]
        public void TheStripTutorialShowsTheAKS74sStepsAndMovesOn()
        {
            StartAKS74("tutorial_detach");
            Assert.Equal(i18nController.AKS74_Tutor_dis[0], g.guiCtrl.txtTutorHelp.text);
            Do(g.MagazinObj.Detach);
            ControlPull(g);
            Assert.Equal(i18nController.AKS74_Tutor_dis[2], g.guiCtrl.txtTutorHelp.text);
            Do(g.ShompolObj.Detach);
            Assert.Equal(i18nController.AKS74_Tutor_dis[3], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheAssemblyTutorialShowsTheAKS74sStepsAndMovesOn()
        {
            StartAKS74("tutorial_attach");
            Assert.Equal(i18nController.AKS74_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);
            AssembleToSafety(g);
            Assert.Equal(i18nController.AKS74_Tutor_ass[6], g.guiCtrl.txtTutorHelp.text);
            Do(g.DTKObj.Attach);
            Assert.Equal(i18nController.AKS74_Tutor_ass[7], g.guiCtrl.txtTutorHelp.text);
        }
    }
}
