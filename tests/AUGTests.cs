using Assets.Scripts;
using UnityEngine;
using Xunit;
using static WeaponFieldStrip.Tests.AKTests;
using static WeaponFieldStrip.Tests.TTTests;

namespace WeaponFieldStrip.Tests
{
    public class AUGTests : GameTest
    {
        augGameCtrl aug;

        // the AUG's scene as the player lays it out; a finger's click on the weapon's body starts the clock
        void StartAug(string mode)
        {
            aug = (augGameCtrl)Start("aug", mode);
            ControlsTests.Click(aug.augRoot.transform.position);
            Assert.Equal(GameController.GameState.playing, aug.gameState);
        }

        // a finger (AKTests' Down/Move/Up) on the part: moved by each step in turn, a tenth a frame, and let go
        static void Drag(DetailController part, params Vector3[] steps) { PMTests.Drag(part, steps); }

        // a finger pressed on the part for a frame and lifted
        static void Press(DetailController part)
        {
            Down(part);
            Frames(1);
            Up();
        }

        // a finger carries the loose part from where it lies to the point (a zone where it connects: a bounds' end), moves
        // it on by the steps and lets it go
        static void Carry(DetailController part, Vector3 to, params Vector3[] on)
        {
            Down(part);
            MoveTo(to);
            foreach (Vector3 step in on) Move(step);
            Up();
        }

        // the charging handle pulled back to its stop (and on, off its slide way onto its turn) and let go: the slide goes
        // back with it and forward again
        void Charge()
        {
            // 2 + 0.4 back: the first reaches the stop, the second goes on past it.
            Drag(aug.reloaderObj, back * 2, back * 0.4f);
            // Twenty frames let the slide run back and forward before the next step reads any
            // state.
            Frames(20);
        }

        // AUG_Tutor_dis: the magazine down out of its well; the chamber checked (charged); the barrel's lock pressed, the
        // barrel turned and drawn forward off; the charging handle back and turned up, the receiver's lock pressed, the
        // receiver forward off; the slide forward off; the USM's lock pushed, the butt and the USM back off
        void Strip()
        {
            Drag(aug.magazineObj, down * 1.6f);
            Charge();
            Press(aug.barrelLockObj);
            // Three steps of 2, 2 and 1 ahead: the barrel is turned and then drawn forward clear
            // off.
            Drag(aug.barrelObj, ahead * 2, ahead * 2, ahead);
            // The charge's pull back, then two steps up turn the handle up so the receiver can go.
            Drag(aug.reloaderObj, back * 2, back * 0.4f, up, up);
            Press(aug.receiverLockObj);
            Drag(aug.receiverObj, ahead * 2);
            Drag(aug.slideObj, ahead * 2, ahead);
            Press(aug.usmLockObj);
            Drag(aug.buttObj, back * 2, back);
            Drag(aug.usmObj, back * 2, back);
        }

        // AUG_Tutor_ass: each loose part carried from where it lies to its zone and on into it: the USM and the butt forward,
        // the USM's lock pushed; the slide and the receiver back, the barrel back and turned down onto its lock; the
        // magazine up into its well
        void Assemble()
        {
            // Each part starts at the end of its zone and is moved 0.4 on into it.
            Carry(aug.usmObj, End(aug.usmObj.AttachBounds), ahead * 0.4f);
            Carry(aug.buttObj, End(aug.buttObj.AttachBounds), ahead * 0.4f);
            Press(aug.usmLockObj);
            Carry(aug.slideObj, End(aug.slideObj.PreAttachBounds), back * 2, back);
            // The receiver is aimed at its connect point rather than at a bounds' end; 0.4 ahead
            // of it, then 2 back.
            Carry(aug.receiverObj, aug.receiverObj.ConnectPoint.transform.position + ahead * 0.4f, back * 2);
            Carry(aug.barrelObj, End(aug.barrelObj.AttachBounds), back * 2, back * 2, back * 2);
            Drag(aug.magazineObj, up * 2);
        }

        [Fact]
        public void TheStripInTheTutorialsOrderEndsInAWinWithARecord()
        {
            StartAug("detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, aug.gameState);
            Assert.Equal(0, aug.getPenalty());
            Assert.True(aug.guiCtrl.txtNewRecord.enabled);
            Assert.True(aug.getRoundTimer() > 0);
            Assert.Equal(aug.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.aug).disassembling);
        }

        [Fact]
        public void AStepOutOfOrderCostsThePenalty()
        {
            StartAug("detaching");
            Press(aug.barrelLockObj);
            Drag(aug.barrelObj, ahead * 2, ahead * 2, ahead);

            // The barrel still comes off out of order; it costs 0.5 and the round goes on.
            Assert.Equal(augBarrel.State.detached, aug.barrelObj.state);
            Assert.Equal(0.5f, aug.getPenalty());
            Assert.Equal(GameController.GameState.playing, aug.gameState);
        }

        [Fact]
        public void AssemblyInOrderEndsInAWin()
        {
            StartAug("attaching");
            Assemble();

            Assert.Equal(GameController.GameState.win, aug.gameState);
            Assert.Equal(0, aug.getPenalty());
            Assert.Equal(aug.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.aug).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedResult()
        {
            StartAug("detaching_attaching");
            Strip();
            Assert.Equal(GameController.GameMode.detaching_attaching2, aug.gameMode);
            Assemble();

            Assert.Equal(GameController.GameState.win, aug.gameState);
            Assert.Equal(aug.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.aug).disassembling_assembling);
            Assert.Equal(0, ResultsController.getResult(PrefsController.CurrentWeapon.aug).disassembling);
        }

        // the trigger pulled by a finger turning it about its pivot, five degrees a frame, through the angle (its stop at
        // 30), held still there (touching the same point each frame) and then for the frames, and let go; returns the
        // shots heard
        int Hold(float angle, int frames)
        {
            AudioSource sound = aug.BulletFired.FlameEmmiterObj.GetComponent<AudioSource>();
            int shots = sound.played.Count;
            Down(aug.triggerObj);
            Twist(angle);
            Move(Vector3.zero);
            Frames(frames);
            Up(20);
            return sound.played.Count - shots;
        }

        [Fact]
        public void SafeHoldsAPartPullFiresOnceAFullPullFiresTheMagazineDryAndTheReloadedMagazineFiresOn()
        {
            StartAug("firing");
            augMagazineBullets rounds = aug.magazineObj.MagazineBulletsObj;
            // Charging chambers one of the 30 rounds, leaving 29 in the magazine.
            Assert.Equal(30, rounds.ammo_size);
            Charge();
            Assert.Equal(BulletEmmiter.State.zatvor, aug.BulletEmmiterObj.state);
            Assert.Equal(29, rounds.ammo_size);
            Assert.Equal(augUSM_Hammer.State.onFrontSear, aug.usmHammerObj.state);

            // on safe the trigger does not turn: nothing fires
            Press(aug.safetyObj);
            // Held 50 frames at the trigger's stop on safe, it still fires nothing; the second
            // press takes safe off again.
            Assert.Equal(0, Hold(30, 50));
            Press(aug.safetyObj);

            // a part pull fires once (the back sear holds the hammer until the trigger is let go), a second one once more
            Assert.Equal(1, Hold(20, 100));
            Assert.Equal(1, Hold(20, 100));

            // a full pull: the slide's recoil throws each case out and chambers the next round, which the hammer fires, until
            // the magazine is dry
            Assert.Equal(28, Hold(30, 400));
            Assert.Equal(0, rounds.ammo_size);
            Assert.Equal(BulletEmmiter.State.emmited, aug.BulletEmmiterObj.state);
            BulletShell[] shells = aug.BulletEmmiterObj.bulletPoolObj.shells;
            // The first and the thirtieth shells both show their case mesh, so every case was
            // thrown out.
            Assert.Same(shells[0].shellMesh, shells[0].GetComponent<MeshFilter>().mesh);
            Assert.Same(shells[29].shellMesh, shells[29].GetComponent<MeshFilter>().mesh);

            // the empty magazine off (let go by the weapon, it stays empty), carried by a finger down to its way's end on its
            // box of rounds beside the weapon and let go, put back; charged, the weapon fires again
            Drag(aug.magazineObj, down * 1.6f);
            Assert.Equal(0, rounds.ammo_size);
            // Let go at the far end of its detach zone, on the box of rounds, the magazine refills
            // to 30.
            Carry(aug.magazineObj, End(aug.magazineObj.DetachBounds));
            Assert.Equal(30, rounds.ammo_size);
            Drag(aug.magazineObj, up * 2);
            Assert.Equal(augMagazine.State.attached, aug.magazineObj.state);
            Charge();
            // Charging again takes one round into the chamber.
            Assert.Equal(29, rounds.ammo_size);
            Assert.Equal(1, Hold(20, 100));
        }

        [Fact]
        public void TheTutorialOfTheStripShowsEachStepsTextToTheEnd()
        {
            StartAug("tutorial_detach");
            Assert.Equal(i18nController.AUG_Tutor_dis[0], aug.guiCtrl.txtTutorHelp.text);
            Strip();

            // Index 6 is the text shown once the strip is done.
            Assert.Equal(i18nController.AUG_Tutor_dis[6], aug.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, aug.gameState);
        }

        [Fact]
        public void TheTutorialOfTheAssemblyShowsEachStepsTextToTheEnd()
        {
            StartAug("tutorial_attach");
            Assert.Equal(i18nController.AUG_Tutor_ass[0], aug.guiCtrl.txtTutorHelp.text);
            Assemble();

            // Index 5 is the text shown once the assembly is done.
            Assert.Equal(i18nController.AUG_Tutor_ass[5], aug.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, aug.gameState);
        }
    }
}
