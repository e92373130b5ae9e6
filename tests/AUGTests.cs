using Assets.Scripts;
using UnityEngine;
using Xunit;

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

        // a finger on the part moving it by delta each frame
        static void Drag(DetailController part, Vector3 delta, int frames = 2)
        {
            Vector3 p = part.transform.position;
            part.onTouchDown(p, p, 1);
            part.onTouch(p + delta);
            Frames(frames);
            part.onTouchUp();
        }

        // a finger pressed on the part and lifted
        static void Press(DetailController part)
        {
            part.onTouchDown(part.transform.position, part.transform.position, 1);
            Frames(1);
            part.onTouchUp();
        }

        // a finger carries the part by the offset and lets it go there
        static void Carry(DetailController part, Vector3 offset)
        {
            Vector3 p = part.transform.position;
            part.onTouchDown(p, p, 1);
            part.onTouch(p + offset);
            part.onTouch(p + offset);
            Frames(1);
            part.onTouchUp();
        }

        // a detached part brought to where it connects, moving in
        static void Bring(DetailController part, GameObject connect, Vector3 delta, int frames = 2)
        {
            part.transform.position = connect.transform.position;
            Drag(part, delta, frames);
        }

        // the charging handle pulled back to its stop and let go: the slide goes back with it and forward again
        void Charge()
        {
            Drag(aug.reloaderObj, new Vector3(1, 0, 0));
            Frames(20);
        }

        void Strip()
        {
            Drag(aug.magazineObj, new Vector3(1, 0, -1), 3);
            Charge();
            Press(aug.barrelLockObj);
            Drag(aug.barrelObj, new Vector3(-1, 0, 0), 15);
            Drag(aug.reloaderObj, new Vector3(1, 0, 0));
            Drag(aug.reloaderObj, new Vector3(0, 0, 1), 12);
            Drag(aug.receiverLockObj, Vector3.zero);
            Drag(aug.receiverObj, new Vector3(-1, 0, 0));
            Drag(aug.slideObj, new Vector3(-1, 0, 0));
            aug.usmLockObj.onTouchDown(Vector3.zero, Vector3.zero, 1);
            Drag(aug.buttObj, new Vector3(1, 0, 0));
            Drag(aug.usmObj, new Vector3(1, 0, 0));
        }

        void Assemble()
        {
            Bring(aug.usmObj, aug.usmObj.AttachBounds.transform.GetChild(0).gameObject, new Vector3(-1, 0, 0));
            Drag(aug.buttObj, Vector3.zero, 1);
            Bring(aug.buttObj, aug.buttObj.AttachBounds.transform.GetChild(0).gameObject, new Vector3(-1, 0, 0));
            aug.usmLockObj.onTouchDown(Vector3.zero, Vector3.zero, 1);
            Bring(aug.slideObj, aug.slideObj.PreAttachBounds.transform.GetChild(0).gameObject, new Vector3(1, 0, 0));
            Bring(aug.receiverObj, aug.receiverObj.ConnectPoint, new Vector3(1, 0, 0));
            Bring(aug.barrelObj, aug.barrelObj.AttachBounds.transform.GetChild(0).gameObject, new Vector3(1, 0, 0), 15);
            Bring(aug.magazineObj, aug.magazineObj.AttachBounds.transform.GetChild(0).gameObject, new Vector3(-1, 0, 1), 3);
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
            Drag(aug.barrelObj, new Vector3(-1, 0, 0), 15);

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

        // the trigger pulled by a finger through the angle (its stop at 30) and held for the frames, then let go; returns
        // the shots heard
        int Hold(float angle, int frames)
        {
            AudioSource sound = aug.BulletFired.FlameEmmiterObj.GetComponent<AudioSource>();
            int shots = sound.played.Count;
            augUSM_Trigger trigger = aug.triggerObj;
            Vector3 p = trigger.transform.position;
            Vector3 pulled = p + new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), 0, Mathf.Cos(angle * Mathf.Deg2Rad));
            trigger.onTouchDown(p + Vector3.forward, p, 1);
            trigger.onTouch(pulled);
            Frames(1);
            trigger.onTouch(pulled);
            Frames(frames);
            trigger.onTouchUp();
            Frames(20);
            return sound.played.Count - shots;
        }

        [Fact]
        public void SafeHoldsAPartPullFiresOnceAFullPullFiresTheMagazineDryAndTheReloadedMagazineFiresOn()
        {
            StartAug("firing");
            augMagazineBullets rounds = aug.magazineObj.MagazineBulletsObj;
            Assert.Equal(30, rounds.ammo_size);
            Charge();
            Assert.Equal(BulletEmmiter.State.zatvor, aug.BulletEmmiterObj.state);
            Assert.Equal(29, rounds.ammo_size);
            Assert.Equal(augUSM_Hammer.State.onFrontSear, aug.usmHammerObj.state);

            // on safe the trigger does not turn: nothing fires
            Press(aug.safetyObj);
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
            Assert.Same(shells[0].shellMesh, shells[0].GetComponent<MeshFilter>().mesh);
            Assert.Same(shells[29].shellMesh, shells[29].GetComponent<MeshFilter>().mesh);

            // the empty magazine off (let go by the weapon, it stays empty), carried by a finger onto its box of rounds
            // beside the weapon and let go, put back; charged, the weapon fires again
            Drag(aug.magazineObj, new Vector3(1, 0, -1), 3);
            Frames(1);
            Assert.Equal(0, rounds.ammo_size);
            Carry(aug.magazineObj, Vector3.back * 2);
            Frames(1);
            Assert.Equal(30, rounds.ammo_size);
            Drag(aug.magazineObj, new Vector3(-1, 0, 1), 3);
            Assert.Equal(augMagazine.State.attached, aug.magazineObj.state);
            Charge();
            Assert.Equal(29, rounds.ammo_size);
            Assert.Equal(1, Hold(20, 100));
        }

        [Fact]
        public void TheTutorialOfTheStripShowsEachStepsTextToTheEnd()
        {
            StartAug("tutorial_detach");
            Assert.Equal(i18nController.AUG_Tutor_dis[0], aug.guiCtrl.txtTutorHelp.text);
            Strip();

            Assert.Equal(i18nController.AUG_Tutor_dis[6], aug.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, aug.gameState);
        }

        [Fact]
        public void TheTutorialOfTheAssemblyShowsEachStepsTextToTheEnd()
        {
            StartAug("tutorial_attach");
            Assert.Equal(i18nController.AUG_Tutor_ass[0], aug.guiCtrl.txtTutorHelp.text);
            Assemble();

            Assert.Equal(i18nController.AUG_Tutor_ass[5], aug.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, aug.gameState);
        }
    }
}
