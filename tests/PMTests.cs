using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using static WeaponFieldStrip.Tests.AKTests;
using Mode = Assets.Scripts.GameController.GameMode;
using State = Assets.Scripts.GameController.GameState;

namespace WeaponFieldStrip.Tests
{
    /// <summary>
    /// Pistol games, played through the touch helpers shared with AKTests.
    /// </summary>
    public class PMTests : GameTest
    {
        /// <summary>
        /// Start returns the base controller; the pistol tests need PM's parts.
        /// </summary>
        static PMGameController StartPM(string mode)
        {
            return (PMGameController)Start("pm", mode);
        }

        // the first touch (on the frame's free edge) starts the clock; then a second goes by
        internal static void Play(PMGameController pm)
        {
            ControlsTests.Click(pm.PM_rama.transform.position + new Vector3(0, 0, -0.47f));
            // The clock starts only on the first touch, so the time recorded later is at least the
            // second that Play waits.
            Assert.Equal(State.playing, pm.gameState);
            Frames(50);
        }

        static Vector3 At(GameObject bounds) { return bounds.transform.position; }

        // a finger (AKTests' Down/Move/Twist/Up) on the part: moved by each step in turn, a tenth a frame, and let go (the
        // APS/APB and AUG tests too)
        internal static void Drag(DetailController part, params Vector3[] steps)
        {
            Down(part);
            foreach (Vector3 step in steps) Move(step);
            Up();
        }

        // a finger turns the part about its pivot by the degrees (towards its y angle's greater stops when positive)
        internal static void Turn(DetailController part, float degrees)
        {
            Down(part);
            Twist(degrees);
            Up();
        }

        // the slide pulled back along the frame as far as it goes: to the slide stop, or with the guard open on off the
        // rails, then lifted at its rear and let go (its spring sends it forward off the barrel)
        internal static void PullSlide(PM_zatvor slide, bool off = false)
        {
            Down(slide);
            // 1.5 back reaches the slide stop. With off, the slide moves 0.2 forward and its rear
            // is lifted by 30 degrees.
            Move(Vector3.left * 1.5f);
            if (off)
            {
                Move(Vector3.forward * 0.2f);
                Twist(30);
            }
            Up();
        }

        // PM_Tutor_dis: magazine (down the grip), chamber check (safety off, slide back), guard down, slide off and guard up,
        // spring (forward off the barrel)
        internal static void Strip(PMGameController pm)
        {
            Drag(pm.objMagazin, Vector3.back * 0.8f);
            Turn(pm.objPredohr, 30);
            PullSlide(pm.objZatvor);
            Turn(pm.objSkoba, 30);
            PullSlide(pm.objZatvor, true);
            Turn(pm.objSkoba, -30);
            // Two steps of 1.2, 2.4 in all, to take the spring clear of the barrel.
            Drag(pm.objVozvrat, Vector3.right * 1.2f, Vector3.right * 1.2f);
        }

        // PM_Tutor_ass: spring (back onto the barrel); slide onto the barrel and back along it to the rails' end, its rear
        // turned down onto them and let go, guard up; safety on; magazine (over the grip and up it)
        static void Assemble(PMGameController pm)
        {
            Drag(pm.objVozvrat, Vector3.left * 1.2f);
            Down(pm.objZatvor);
            Move(Vector3.left * 1.8f);
            // Back and down together onto the end of the rails.
            Move((Vector3.left + Vector3.back) * 0.4f);
            Twist(-30);
            Up();
            Turn(pm.objSkoba, -30);
            Turn(pm.objPredohr, -30);
            // The reverse of the removal: over the grip first, then up it by the same 0.8.
            Drag(pm.objMagazin, Vector3.right * 0.5f, Vector3.forward * 0.8f);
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
            // Play let 50 frames, one second, go by before the strip began.
            Assert.True(pm.getRoundTimer() > 0.9f);
            Assert.Equal(pm.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pm).disassembling);
            Assert.True(pm.guiCtrl.txtNewRecord.enabled);
            // The big points text is the points with the suffix that marks achievement points.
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
            // Opening the guard with the magazine still in is out of order: 0.5 is added to the
            // penalty, yet the guard opens.
            Turn(pm.objSkoba, 30);
            Assert.Equal(PM_skoba.State.open, pm.objSkoba.state);
            Assert.Equal(0.5f, pm.getPenalty());

            pm.guiCtrl.tglPenaltyIsGameOver.isOn = true;
            pm.guiCtrl.changePenaltyIsGameOver();
            // The toggle takes effect through changePenaltyIsGameOver; replay then clears the
            // penalty.
            pm.guiCtrl.actionReplay();
            Assert.Equal(0, pm.getPenalty());
            Turn(pm.objSkoba, 30);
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
            // After the strip the game goes on into assembly without stopping.
            Assert.Equal(Mode.detaching_attaching2, pm.gameMode);
            Assert.Equal(State.playing, pm.gameState);
            Assemble(pm);

            Assert.Equal(State.win, pm.gameState);
            Assert.Equal(0, pm.getPenalty());
            // The clock runs on through both halves, so the time is over two seconds less a tenth.
            Assert.True(pm.getRoundTimer() > 1.9f);
            ResultsController.Result record = ResultsController.getResult(PrefsController.CurrentWeapon.pm);
            Assert.Equal(pm.getRoundTimer(), record.disassembling_assembling);
            // A combined run fills only its own record.
            Assert.Equal(0, record.disassembling);
        }

        // the trigger pulled as far as it goes and held while the slide cycles, then let go
        internal static void PullTrigger(PM_spusk trigger, int held = 60)
        {
            Down(trigger);
            // 40 degrees pulls the trigger all the way; the default 60 frames, 1.2 s, hold it
            // while the slide cycles.
            Twist(40);
            Frames(held);
            Up();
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
            // The game starts with the safety on and nothing chambered.
            Assert.Equal(PM_kurok.State.blocked, pm.objKurok.state);
            Assert.Equal(BulletEmmiter.State.emmited, round.state);

            // safety off; the slide pulled back and let go chambers a round and leaves the hammer cocked
            Turn(pm.objPredohr, 30);
            PullSlide(slide);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            // Eight rounds in the magazine; one chambered leaves 7.
            Assert.Equal(7, magazine.ammo_size);
            Assert.Equal(PM_kurok.State.boevoy_vzvod, pm.objKurok.state);
            // the safety on lets the hammer down; off again, the first pull cocks and lets it go (double action)
            Turn(pm.objPredohr, -30);
            Assert.Equal(PM_kurok.State.blocked, pm.objKurok.state);
            Turn(pm.objPredohr, 30);

            // Eight shots: the chambered round, then the seven in the magazine.
            for (int shot = 0; shot < 8; shot++)
            {
                PullTrigger(pm.objSpusk);
                // the case is thrown out; the slide has come back, chambered the next round and cocked the hammer
                Assert.Same(shells[shot].shellMesh, shells[shot].GetComponent<MeshFilter>().mesh);
                Assert.Equal(PM_kurok.State.boevoy_vzvod, pm.objKurok.state);
                // The last shot has nothing left to chamber, so the checks below do not hold for
                // it.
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
            // The ninth case has not been thrown out.
            Assert.NotSame(shells[8].shellMesh, shells[8].GetComponent<MeshFilter>().mesh);

            // the magazine out, dropped on the box of rounds, and back in: the slide stays held
            Drag(magazine, Vector3.back * 0.8f, Vector3.left * 1.2f);
            Assert.Equal(8, magazine.ammo_size);
            Drag(magazine, Vector3.right * 0.5f, Vector3.forward * 0.8f);
            Assert.Equal(PM_magazin.State.attached, magazine.state);
            Assert.Equal(PM_zatvor.State.attached_zaderzka, slide.state);

            // the slide stop pressed down lets the slide go: it chambers a round, which the trigger fires
            Turn(pm.objZaderjka, 20);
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
            // The strip ends on the sixth text, the assembly on the fifth: each tutorial's last.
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
