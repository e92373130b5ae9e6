using System.Collections.Generic;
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
        internal static void Play(PMGameController pm)
        {
            ControlsTests.Click(pm.PM_rama.transform.position + new Vector3(0, 0, -0.47f));
            Assert.Equal(State.playing, pm.gameState);
            Frames(50);
        }

        static Vector3 At(GameObject bounds) { return bounds.transform.position; }
        static Vector3 End(GameObject bounds) { return bounds.transform.GetChild(0).position; }

        // a finger on the part: each Move takes it where the step puts it, moving along dir for a frame
        internal static void Hold(DetailController part)
        {
            Vector3 p = part.transform.position;
            part.onTouchDown(p, p, 1);
        }

        internal static void Move(DetailController part, Vector3 at, Vector3 dir)
        {
            part.transform.position = at;
            part.onTouch(at);
            part.onTouch(at + dir * 0.001f);
            Frames(1);
        }

        internal static void Release(DetailController part)
        {
            part.onTouchUp();
            Frames(30);
        }

        // the finger turns the part to the angle and lets go
        internal static void Turn(DetailController part, Vector3 angle)
        {
            Hold(part);
            part.transform.localEulerAngles = angle;
            Frames(1);
            Release(part);
        }

        // the slide pulled back along the frame to the slide stop (and the guard open: off the rails, lifted)
        internal static void PullSlide(PM_zatvor slide, bool off = false)
        {
            Hold(slide);
            Move(slide, At(slide.attachedBounds), Vector3.left);
            Move(slide, End(slide.attachedBounds), Vector3.left);
            if (off)
            {
                Move(slide, End(slide.attachedZaderzkaBounds), Vector3.left);
                Move(slide, End(slide.preAttachedBounds), Vector3.forward);
                slide.transform.localEulerAngles = slide.toAngle;
                Frames(1);
            }
            Release(slide);
        }

        // PM_Tutor_dis: magazine, chamber check (safety off, slide back), guard down, slide off and guard up, spring
        internal static void Strip(PMGameController pm)
        {
            PM_magazin magazine = pm.objMagazin;
            Hold(magazine);
            Move(magazine, End(magazine.attachedBounds), Vector3.back);
            Move(magazine, At(magazine.predetachedBounds), Vector3.back);
            Release(magazine);
            Turn(pm.objPredohr, pm.objPredohr.singleAngle);
            PullSlide(pm.objZatvor);
            Turn(pm.objSkoba, pm.objSkoba.openAngle);
            PullSlide(pm.objZatvor, true);
            Turn(pm.objSkoba, pm.objSkoba.closeAngle);
            PM_vozvrat spring = pm.objVozvrat;
            Hold(spring);
            Move(spring, At(spring.attachedBounds), Vector3.right);
            Move(spring, At(spring.preattachedBounds), Vector3.right);
            Release(spring);
        }

        // PM_Tutor_ass: spring; slide onto the barrel, back, lowered onto the rails and let go, guard up; safety on; magazine
        static void Assemble(PMGameController pm)
        {
            PM_vozvrat spring = pm.objVozvrat;
            Hold(spring);
            Move(spring, At(spring.preattachedBounds), Vector3.left);
            Move(spring, At(spring.attachedBounds), Vector3.left);
            Release(spring);
            PM_zatvor slide = pm.objZatvor;
            Hold(slide);
            Move(slide, slide.WithSpringDetachPoint.transform.position, Vector3.left);
            Move(slide, At(slide.preDetachedBounds), Vector3.left + Vector3.back);
            slide.transform.localEulerAngles = slide.fromAngle + Vector3.up;
            Frames(1);
            Release(slide);
            Turn(pm.objSkoba, pm.objSkoba.closeAngle);
            Turn(pm.objPredohr, pm.objPredohr.holdAngle);
            PM_magazin magazine = pm.objMagazin;
            Hold(magazine);
            Move(magazine, At(magazine.predetachedBounds), Vector3.forward);
            Move(magazine, At(magazine.attachedBounds), Vector3.forward);
            Release(magazine);
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecordPointsAndAMedal()
        {
            PMGameController pm = StartPM("detaching");
            Play(pm);
            Strip(pm);

            Assert.Equal(State.win, pm.gameState);
            Assert.Equal(0, pm.getPenalty());
            // the chamber check threw out the round whole, and the hammer stayed cocked
            BulletShell thrown = pm.BulletEmmiterObj.bulletPoolObj.shells[0];
            Assert.Same(thrown.bulletMesh, thrown.GetComponent<MeshFilter>().mesh);
            Assert.Equal(PM_kurok.State.boevoy_vzvod, pm.objKurok.state);
            Assert.True(pm.getRoundTimer() > 0.9f);
            Assert.Equal(pm.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pm).disassembling);
            Assert.True(pm.guiCtrl.txtNewRecord.enabled);
            Assert.Equal(ResultsController.calcPtResult(pm.getRoundTimer(), PrefsController.CurrentWeapon.pm, ResultsController.ResultType.disassembling)
                + i18nController.achievePlusPoints, pm.guiCtrl.textPointsBig.text);
            Assert.Same(pm.guiCtrl.medalGoldBig, pm.guiCtrl.imgMedal.sprite);
            // the player prints the end menu's notice and medal by what they are
            Assert.Matches("end menu: .* \\| new record\nmedal: medalGoldBig$", Host.Describe());
        }

        [Fact]
        public void AStepOutOfOrderCostsThePenaltyOrEndsTheGameWhenPenaltyIsGameOver()
        {
            PMGameController pm = StartPM("detaching");
            Turn(pm.objSkoba, pm.objSkoba.openAngle);
            Assert.Equal(PM_skoba.State.open, pm.objSkoba.state);
            Assert.Equal(0.5f, pm.getPenalty());

            pm.guiCtrl.tglPenaltyIsGameOver.isOn = true;
            pm.guiCtrl.changePenaltyIsGameOver();
            pm.guiCtrl.actionReplay();
            Assert.Equal(0, pm.getPenalty());
            Turn(pm.objSkoba, pm.objSkoba.openAngle);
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
            // the safety let the hammer down; the slide is in battery
            Assert.Equal(PM_kurok.State.blocked, pm.objKurok.state);
            Assert.True(pm.objZatvor.onFirePosition);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedResult()
        {
            PMGameController pm = StartPM("detaching_attaching");
            Play(pm);
            Strip(pm);
            Assert.Equal(Mode.detaching_attaching2, pm.gameMode);
            Assert.Equal(State.playing, pm.gameState);
            Assemble(pm);

            Assert.Equal(State.win, pm.gameState);
            Assert.Equal(0, pm.getPenalty());
            Assert.True(pm.getRoundTimer() > 1.9f);
            ResultsController.Result record = ResultsController.getResult(PrefsController.CurrentWeapon.pm);
            Assert.Equal(pm.getRoundTimer(), record.disassembling_assembling);
            Assert.Equal(0, record.disassembling);
        }

        // the trigger pulled as far as it goes and held while the slide cycles, then let go
        static void PullTrigger(PM_spusk trigger)
        {
            Hold(trigger);
            trigger.transform.localEulerAngles = trigger.maxAngle;
            Frames(60);
            Release(trigger);
        }

        [Fact]
        public void FiringThroughTheTriggerCyclesTheSlideFiresTheMagazineDryAndAReloadFiresOn()
        {
            PMGameController pm = StartPM("firing");
            PM_BulletEmmiter round = pm.BulletEmmiterObj;
            BulletShell[] shells = round.bulletPoolObj.shells;
            PM_zatvor slide = pm.objZatvor;
            PM_magazin magazine = pm.objMagazin;

            // the safety on blocks the trigger and the hammer
            PullTrigger(pm.objSpusk);
            Assert.Equal(PM_kurok.State.blocked, pm.objKurok.state);
            Assert.Equal(BulletEmmiter.State.emmited, round.state);

            // safety off; the slide pulled back and let go chambers a round and leaves the hammer cocked
            Turn(pm.objPredohr, pm.objPredohr.singleAngle);
            PullSlide(slide);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.Equal(7, magazine.ammo_size);
            Assert.Equal(PM_kurok.State.boevoy_vzvod, pm.objKurok.state);
            // the safety on lets the hammer down; off again, the first pull cocks and lets it go (double action)
            Turn(pm.objPredohr, pm.objPredohr.holdAngle);
            Assert.Equal(PM_kurok.State.blocked, pm.objKurok.state);
            Turn(pm.objPredohr, pm.objPredohr.singleAngle);

            for (int shot = 0; shot < 8; shot++)
            {
                PullTrigger(pm.objSpusk);
                // the case is thrown out; the slide has come back, chambered the next round and cocked the hammer
                Assert.Same(shells[shot].shellMesh, shells[shot].GetComponent<MeshFilter>().mesh);
                Assert.Equal(PM_kurok.State.boevoy_vzvod, pm.objKurok.state);
                if (shot == 7) break;
                Assert.Equal(BulletEmmiter.State.zatvor, round.state);
                Assert.False(round.isBulletFired());
                Assert.Equal(6 - shot, magazine.ammo_size);
                Assert.True(slide.onFirePosition);
            }
            // fired dry: the slide stop holds the slide back on the empty chamber, and the trigger does nothing
            Assert.Equal(PM_zatvor.State.attached_zaderzka, slide.state);
            Assert.Equal(At(slide.attachedZaderzkaBounds), slide.transform.position);
            PullTrigger(pm.objSpusk);
            Assert.Equal(BulletEmmiter.State.emmited, round.state);
            Assert.NotSame(shells[8].shellMesh, shells[8].GetComponent<MeshFilter>().mesh);

            // the magazine out, dropped on the box of rounds, and back in: the slide stays held
            Hold(magazine);
            Move(magazine, End(magazine.attachedBounds), Vector3.back);
            Move(magazine, At(magazine.predetachedBounds), Vector3.back);
            Move(magazine, End(magazine.detachedBounds), Vector3.left);
            Release(magazine);
            Assert.Equal(8, magazine.ammo_size);
            Hold(magazine);
            Move(magazine, At(magazine.predetachedBounds), Vector3.forward);
            Move(magazine, At(magazine.attachedBounds), Vector3.forward);
            Release(magazine);
            Assert.Equal(PM_magazin.State.attached, magazine.state);
            Assert.Equal(PM_zatvor.State.attached_zaderzka, slide.state);

            // the slide stop pressed down lets the slide go: it chambers a round, which the trigger fires
            Turn(pm.objZaderjka, pm.objZaderjka.toAngle);
            Assert.True(slide.onFirePosition);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.Equal(7, magazine.ammo_size);
            PullTrigger(pm.objSpusk);
            Assert.Same(shells[8].shellMesh, shells[8].GetComponent<MeshFilter>().mesh);
            Assert.Equal(6, magazine.ammo_size);
        }

        [Fact]
        public void EachTutorialRunsThroughItsStepsTextsToTheEnd()
        {
            PMGameController pm = StartPM("tutorial_detach");
            Assert.Equal(i18nController.PM_Tutor_dis[0], pm.guiCtrl.txtTutorHelp.text);
            Assert.True(pm.guiCtrl.txtTutorHelp.enabled);
            Strip(pm);
            Assert.Equal(i18nController.PM_Tutor_dis[5], pm.guiCtrl.txtTutorHelp.text);
            Assert.Equal(State.win, pm.gameState);

            NewProcess();
            pm = StartPM("tutorial_attach");
            Assert.Equal(i18nController.PM_Tutor_ass[0], pm.guiCtrl.txtTutorHelp.text);
            Assemble(pm);
            Assert.Equal(i18nController.PM_Tutor_ass[4], pm.guiCtrl.txtTutorHelp.text);
            Assert.Equal(State.win, pm.gameState);
        }
    }
}
