using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using Mode = Assets.Scripts.GameController.GameMode;
using State = Assets.Scripts.GameController.GameState;

namespace WeaponFieldStrip.Tests
{
    public class PMTests : GameTest
    {
        static PMGameController StartPM(string mode)
        {
            return (PMGameController)Start("pm", mode);
        }

        // the first touch (on the frame's free edge) starts the clock; then a second goes by
        static void Play(PMGameController pm)
        {
            ControlsTests.Click(pm.PM_rama.transform.position + new Vector3(0, 0, -0.47f));
            Assert.Equal(State.playing, pm.gameState);
            Frames(50);
        }

        // PM_Tutor_dis: magazine, chamber check (safety off, slide back), guard down, slide off and guard up, spring
        static void Strip(PMGameController pm)
        {
            pm.objMagazin.AttachMove();
            pm.objMagazin.Detach();
            pm.moveDetachingProgress(1);
            pm.objPredohr.Single();
            pm.BulletEmmiterObj.Emmit();
            pm.objSkoba.Open();
            pm.objZatvor.PreDetach();
            pm.objZatvor.Detach();
            pm.objSkoba.Close();
            pm.objVozvrat.PreAttach();
            pm.objVozvrat.Detach();
        }

        // PM_Tutor_ass: spring, slide and guard, safety on, magazine
        static void Assemble(PMGameController pm)
        {
            pm.objVozvrat.PreAttach();
            pm.objVozvrat.Attach();
            pm.objSkoba.Open();
            pm.objZatvor.PreAttachRotate();
            pm.objZatvor.PreAttachMove();
            pm.objZatvor.AttachZaderzka();
            pm.objZatvor.Attach();
            pm.objSkoba.Close();
            pm.objPredohr.Hold();
            pm.objMagazin.AttachMove();
            pm.objMagazin.Attach();
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecordPointsAndAMedal()
        {
            PMGameController pm = StartPM("detaching");
            Play(pm);
            Strip(pm);

            Assert.Equal(State.win, pm.gameState);
            Assert.Equal(0, pm.getPenalty());
            Assert.True(pm.getRoundTimer() > 0.9f);
            Assert.Equal(pm.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pm).disassembling);
            Assert.True(pm.guiCtrl.txtNewRecord.enabled);
            Assert.Equal(ResultsController.calcPtResult(pm.getRoundTimer(), PrefsController.CurrentWeapon.pm, ResultsController.ResultType.disassembling)
                + i18nController.achievePlusPoints, pm.guiCtrl.textPointsBig.text);
            Assert.Same(pm.guiCtrl.medalGoldBig, pm.guiCtrl.imgMedal.sprite);
        }

        [Fact]
        public void AStepOutOfOrderCostsThePenaltyOrEndsTheGameWhenPenaltyIsGameOver()
        {
            PMGameController pm = StartPM("detaching");
            pm.objSkoba.Open();
            Assert.Equal(0.5f, pm.getPenalty());
            Assert.Equal(State.waiting_start, pm.gameState);

            pm.guiCtrl.tglPenaltyIsGameOver.isOn = true;
            pm.guiCtrl.changePenaltyIsGameOver();
            pm.guiCtrl.actionReplay();
            Assert.Equal(0, pm.getPenalty());
            pm.objSkoba.Open();
            Assert.Equal(State.game_over, pm.gameState);
            Assert.True(pm.guiCtrl.txtGameOver.enabled);
        }

        [Fact]
        public void TheAssemblyInTheTutorialsOrderWins()
        {
            PMGameController pm = StartPM("attaching");
            Play(pm);
            Assemble(pm);

            Assert.Equal(State.win, pm.gameState);
            Assert.Equal(0, pm.getPenalty());
            Assert.Equal(pm.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pm).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedResult()
        {
            PMGameController pm = StartPM("detaching_attaching");
            Play(pm);
            Strip(pm);
            Assert.Equal(Mode.detaching_attaching2, pm.gameMode);
            Assert.Equal(State.playing, pm.gameState);
            Frames(50);
            Assemble(pm);

            Assert.Equal(State.win, pm.gameState);
            Assert.True(pm.getRoundTimer() > 1.9f);
            ResultsController.Result record = ResultsController.getResult(PrefsController.CurrentWeapon.pm);
            Assert.Equal(pm.getRoundTimer(), record.disassembling_assembling);
            Assert.Equal(0, record.disassembling);
        }

        [Fact]
        public void FiringChambersARoundTheHammerFiresItAndTheCaseIsThrownOut()
        {
            PMGameController pm = StartPM("firing");
            PM_BulletEmmiter round = pm.BulletEmmiterObj;
            round.OnMagazin();
            Assert.Equal(7, pm.objMagazin.ammo_size);
            round.OnZatvor();

            // the hammer's blow sends the striker forward; at the end of its travel it fires the round
            pm.objKurok.Otboy();
            for (int i = 0; i < 100 && !round.isBulletFired(); i++) Frames(1);
            Frames(1);
            Assert.True(round.isBulletFired());
            Assert.True(pm.objZatvor.isFireBack);
            Assert.NotEqual(Quaternion.identity, round.FireShakerObj.transform.localRotation);
            Assert.True(pm.objBullet.FlameEmmiterObj.LightObj.activeSelf);

            // the slide's recoil pulls the case out of the chamber and throws it out
            for (int i = 0; i < 50 && round.state != BulletEmmiter.State.emmited; i++) Frames(1);
            BulletShell shell = round.bulletPoolObj.shells[0];
            Assert.True(shell.gameObject.activeSelf);
            Assert.Same(shell.shellMesh, shell.GetComponent<MeshFilter>().mesh);
            Assert.Equal(BulletEmmiter.State.emmited, round.state);
            Frames(50);
            Assert.Equal(Quaternion.identity, round.FireShakerObj.transform.localRotation);
            Assert.False(pm.objBullet.FlameEmmiterObj.LightObj.activeSelf);
        }

        [Fact]
        public void EachTutorialShowsItsStepsTextAndMovesOnWithTheStep()
        {
            PMGameController pm = StartPM("tutorial_detach");
            Assert.Equal(i18nController.PM_Tutor_dis[0], pm.guiCtrl.txtTutorHelp.text);
            Assert.True(pm.guiCtrl.txtTutorHelp.enabled);
            pm.objMagazin.AttachMove();
            pm.objMagazin.Detach();
            pm.moveDetachingProgress(1);
            Assert.Equal(i18nController.PM_Tutor_dis[1], pm.guiCtrl.txtTutorHelp.text);
            Assert.Equal(new[] { "pm_disControl" }, pm.tutor_animation.GetComponent<Animation>().queue);

            NewProcess();
            pm = StartPM("tutorial_attach");
            Assert.Equal(i18nController.PM_Tutor_ass[0], pm.guiCtrl.txtTutorHelp.text);
            pm.objVozvrat.PreAttach();
            pm.objVozvrat.Attach();
            Assert.Equal(i18nController.PM_Tutor_ass[1], pm.guiCtrl.txtTutorHelp.text);
            Assert.Equal(State.waiting_start, pm.gameState);
        }
    }
}
