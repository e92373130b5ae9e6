using System;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class M4A1Tests : GameTest
    {
        // each step of M4A1_Tutor_dis: the parts' own moves, then the step report that the part makes
        static readonly Action<m4a1GameController>[] StripSteps =
        {
            g => { g.MagazinObj.Push(); g.MagazinObj.Detach(); g.moveDetachingProgress(1); },
            g => { g.ZatvornayaRamaObj.AttachZaderjka(); g.BulletEmmiterObj.Emmit(); g.ZatvornayaRamaObj.Attach(); g.KurokObj.Release(); Frames(1); },
            g => { g.BackPin.Release(); g.LowerObj.AttachRotate(); g.moveDetachingProgress(3); },
            g => { g.SpringDampferObj.PreAttach(); g.SpringDampferObj.Detach(); g.moveDetachingProgress(4); },
            g => { g.RychagObj.Detach(); g.ZatvornayaRamaObj.DetachByRychag(); },
            g => g.UdarnikObj.Detach(),
            g => { g.ZatvorPinObj.Detach(); g.ZatvorObj.Detach(); },
        };

        // each step of M4A1_Tutor_ass
        static readonly Action<m4a1GameController>[] AssembleSteps =
        {
            g => { g.ZatvorObj.Attach(); g.ZatvorPinObj.Attach(); },
            g => g.UdarnikObj.Attach(),
            g => { g.RychagObj.Attach(); g.ZatvornayaRamaObj.Attach(); g.moveAttachingProgress(3); },
            g => { g.SpringDampferObj.PreAttach(); g.SpringDampferObj.Attach(); g.moveAttachingProgress(4); },
            g => { g.LowerObj.Attach(); g.moveAttachingProgress(5); },
            g => g.BackPin.onTouchDown(Vector3.zero, Vector3.zero, 0),
            g => { g.MagazinObj.AttachMove(); g.MagazinObj.Attach(); g.moveAttachingProgress(7); },
        };

        public M4A1Tests()
        {
            m4a1GameController.wasJamed = false;
        }

        static m4a1GameController Play(string mode)
        {
            m4a1GameController g = (m4a1GameController)Start("m4a1", mode);
            Host.Press("resume");
            Frames(25);
            return g;
        }

        static void Run(m4a1GameController g, Action<m4a1GameController>[] steps)
        {
            foreach (var step in steps)
            {
                step(g);
                Frames(5);
            }
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecord()
        {
            m4a1GameController g = Play("detaching");
            Run(g, StripSteps);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.True(g.guiCtrl.txtNewRecord.enabled);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.m4a1).disassembling);
            Assert.True(g.getRoundTimer() > 0);
        }

        [Fact]
        public void AStepOutOfOrderCostsThePenalty()
        {
            m4a1GameController g = Play("detaching");
            StripSteps[2](g);

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        [Fact]
        public void AssemblyInTheTutorialsOrderWins()
        {
            m4a1GameController g = Play("attaching");
            Run(g, AssembleSteps);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_attached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedResult()
        {
            m4a1GameController g = Play("detaching_attaching");
            Run(g, StripSteps);
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Run(g, AssembleSteps);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.m4a1).disassembling_assembling);
            Assert.Equal(0, ResultsController.getResult(PrefsController.CurrentWeapon.m4a1).disassembling);
        }

        // the charging handle pulled and let go chambers the top round; the hammer falls on it
        static void Shoot(m4a1GameController g)
        {
            m4a1ZatvornayaRama rama = g.ZatvornayaRamaObj;
            rama.AttachZaderjka();
            g.BulletEmmiterObj.Emmit();
            g.BulletEmmiterObj.OnMagazin();
            rama.Attach();
            g.BulletEmmiterObj.OnZatvor();
            rama.transform.position = rama.attachedBounds.transform.GetChild(0).position;
            rama.Fire();
        }

        [Fact]
        public void FiringFiresARoundAndTheMagazineHoldsOneLess()
        {
            m4a1GameController g = Play("firing");
            Shoot(g);

            Assert.True(g.BulletEmmiterObj.isBulletFired());
            Assert.Equal(29, g.MagazinObj.ammo_size);
        }

        [Fact]
        public void FiringJamsAfterFiresToJamTheForwardAssistClearsItAndTheMenuUnlocksJamedM4A1()
        {
            m4a1GameController g = Play("firing");
            m4a1ZatvornayaRama rama = g.ZatvornayaRamaObj;
            int shots = 0;
            while (!rama.isJam && shots < 200)
            {
                Shoot(g);
                shots++;
            }
            Assert.Equal(rama.FIRES_TO_JAM, shots);
            Assert.True(m4a1GameController.wasJamed);

            // the carrier stuck short of closing; the forward assist pushed home closes it
            rama.attachedPoint2Attached.position = rama.attachedBounds.transform.GetChild(0).position;
            rama.transform.position = rama.attachedPoint2Attached.position;
            g.ForwardAssistObj.onTouchDown(Vector3.zero, Vector3.zero, 0);
            g.ForwardAssistObj.transform.position = g.ForwardAssistObj.moveBoundsObj.transform.GetChild(0).position;
            Frames(1);
            Assert.Equal(m4a1ForwardAssist.State.pushed, g.ForwardAssistObj.state);
            Assert.False(rama.isJam);

            Host.Press("menu");
            Frames(2);
            Assert.True(AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.JamedM4A1).isUnlocked);
        }

        [Fact]
        public void OpticsAndSilencerShowInFiringOnlyWhenTheAccessoryIsUnlocked()
        {
            m4a1GameController g = Play("firing");
            Assert.False(g.OpticsObj.gameObject.activeSelf);
            Assert.False(g.SilencerObj.gameObject.activeSelf);

            AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isM4A1Acessory);
            Host.Press("replay");
            Assert.True(g.OpticsObj.gameObject.activeSelf);
            Assert.True(g.SilencerObj.gameObject.activeSelf);
        }

        [Theory]
        [InlineData("tutorial_detach")]
        [InlineData("tutorial_attach")]
        public void EachTutorialShowsItsStepsTextAndMovesOnWithTheStep(string mode)
        {
            m4a1GameController g = Play(mode);
            bool detach = mode == "tutorial_detach";
            string[] texts = detach ? i18nController.M4A1_Tutor_dis : i18nController.M4A1_Tutor_ass;
            Assert.Contains("tutorial: " + texts[0], Host.Describe());

            (detach ? StripSteps : AssembleSteps)[0](g);
            Assert.Contains("tutorial: " + texts[1], Host.Describe());
            Assert.Equal(1, g.progress_step);
        }
    }
}
