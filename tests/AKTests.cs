using System;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using GameState = Assets.Scripts.GameController.GameState;
using Weapon = Assets.Scripts.PrefsController.CurrentWeapon;

namespace WeaponFieldStrip.Tests
{
    public class AKTests : GameTest
    {
        // the weapon started in the mode, its clock running (pause, resume)
        internal static T StartAK<T>(string weapon, string mode) where T : AKGameController
        {
            T ak = (T)Start(weapon, mode);
            Host.Press("pause");
            Host.Press("resume");
            return ak;
        }

        // each move, then some frames
        internal static void Do(params Action[] moves)
        {
            foreach (Action move in moves)
            {
                move();
                Frames(5);
            }
        }

        internal static void PullTrigger(AKGameController ak)
        {
            Do(() => ak.KryuchokObj.transform.localEulerAngles = Vector3.zero);
        }

        // the control trigger pull: safety off, bolt carrier back (the round flies out) and forward, trigger
        internal static void ControlPull(AKGameController ak)
        {
            ak.PredohranitelObj.Single();
            ak.ZatvornayaRamaObj.AttachReload();
            ak.BulletEmmiterObj.Emmit();
            ak.ZatvornayaRamaObj.Attach();
            PullTrigger(ak);
        }

        internal static void RemoveSpring(AKGameController ak)
        {
            ak.PrujinaObj.PreAttach();
            Do(() => ak.PrujinaObj.transform.position = ak.PrujinaObj.preattachedBounds.transform.position);
        }

        internal static void StripFromCarrier(AKGameController ak)
        {
            Do(ak.ZatvornayaRamaObj.Detach, ak.ZatvorObj.Detach, ak.FlagObj.FullOpen, ak.GaztubeObj.Detach);
        }

        // gas tube (flag closed), bolt, bolt carrier, spring, cover, trigger pulled and safety on
        internal static void AssembleToSafety(AKGameController ak)
        {
            Do(ak.GaztubeObj.Attach, () => ak.FlagObj.transform.localEulerAngles = ak.FlagObj.toAngle, ak.ZatvorObj.Attach);
            Do(ak.ZatvornayaRamaObj.PreAttachRotate, ak.ZatvornayaRamaObj.AttachReload, ak.ZatvornayaRamaObj.AttachBlock);
            Do(ak.PrujinaObj.PreAttach, ak.PrujinaObj.Attach, ak.KrishkaObj.Attach);
            PullTrigger(ak);
            Do(() => ak.PredohranitelObj.transform.localEulerAngles = ak.PredohranitelObj.holdAngle);
        }

        static void Strip(AKGameController ak)
        {
            Do(ak.MagazinObj.Detach);
            ControlPull(ak);
            Do(ak.PenalObj.Detach, ak.ShompolObj.Detach, ak.KrishkaObj.Detach);
            RemoveSpring(ak);
            StripFromCarrier(ak);
        }

        static void Assemble(AKGameController ak)
        {
            AssembleToSafety(ak);
            Do(ak.ShompolObj.Attach, ak.PenalObj.Attach, ak.MagazinObj.Attach);
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecord()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "detaching");
            Strip(ak);

            Assert.Equal(GameState.win, ak.gameState);
            Assert.Equal(0, ak.getPenalty());
            Assert.True(ak.guiCtrl.txtNewRecord.enabled);
            Assert.True(ak.getRoundTimer() > 0);
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.ak).disassembling);
        }

        [Fact]
        public void TakingOutTheCaseBeforeTheMagazineCostsThePenalty()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "detaching");
            Do(ak.PenalObj.Detach);

            Assert.Equal(0.5f, ak.getPenalty());
            Assert.Equal(GameState.playing, ak.gameState);
        }

        [Fact]
        public void TheAssemblyInOrderWins()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "attaching");
            Assemble(ak);

            Assert.Equal(GameState.win, ak.gameState);
            Assert.Equal(0, ak.getPenalty());
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.ak).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedTime()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "detaching_attaching");
            Strip(ak);
            Assert.Equal(GameController.GameMode.detaching_attaching2, ak.gameMode);
            Assemble(ak);

            Assert.Equal(GameState.win, ak.gameState);
            Assert.True(ak.guiCtrl.txtNewRecord.enabled);
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.ak).disassembling_assembling);
            Assert.Equal(0, ResultsController.getResult(Weapon.ak).disassembling);
        }

        [Fact]
        public void FiringFiresARoundFromTheMagazine()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "firing");
            Assert.Equal(30, ak.MagazinObj.ammo_size);
            ak.PredohranitelObj.Single();
            ak.ZatvornayaRamaObj.AttachReload();
            ak.BulletEmmiterObj.OnMagazin();
            ak.ZatvornayaRamaObj.AttachBlock();
            ak.BulletEmmiterObj.OnZatvor();
            ak.ZatvornayaRamaObj.Attach();
            PullTrigger(ak);

            Assert.True(ak.BulletEmmiterObj.isBulletFired());
            Assert.Equal(1, ak.KurokObj.FireCount);
            Assert.Equal(29, ak.MagazinObj.ammo_size);
        }

        [Fact]
        public void TheStripTutorialShowsEachStepsTextAndMovesOn()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "tutorial_detach");
            Assert.Equal(i18nController.AK_Tutor_dis[0], ak.guiCtrl.txtTutorHelp.text);
            Do(ak.MagazinObj.Detach);
            Assert.Equal(i18nController.AK_Tutor_dis[1], ak.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheAssemblyTutorialShowsEachStepsTextAndMovesOn()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "tutorial_attach");
            Assert.Equal(i18nController.AK_Tutor_ass[0], ak.guiCtrl.txtTutorHelp.text);
            Do(ak.GaztubeObj.Attach, () => ak.FlagObj.transform.localEulerAngles = ak.FlagObj.toAngle);
            Assert.Contains(i18nController.AK_Tutor_ass[1], Host.Describe());
        }
    }
}
