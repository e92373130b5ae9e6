using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class AUGTests : GameTest
    {
        augGameCtrl aug;

        // the AUG's scene as the player lays it out; the HUD's pause and resume start the clock
        void StartAug(string mode)
        {
            aug = (augGameCtrl)Start("aug", mode);
            Host.Press("pause");
            Host.Press("resume");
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
            aug.barrelLockObj.onTouchDown(aug.barrelLockObj.transform.position, aug.barrelLockObj.transform.position, 1);
            Frames(1);
            aug.barrelLockObj.onTouchUp();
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
            aug.barrelLockObj.onTouchDown(aug.barrelLockObj.transform.position, aug.barrelLockObj.transform.position, 1);
            Frames(1);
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

        [Fact]
        public void FiringGoesOnRoundByRoundWhileTheTriggerIsHeld()
        {
            StartAug("firing");
            augMagazineBullets rounds = aug.magazineObj.MagazineBulletsObj;
            Assert.Equal(30, rounds.ammo_size);
            Charge();
            Assert.Equal(BulletEmmiter.State.zatvor, aug.BulletEmmiterObj.state);
            Assert.Equal(29, rounds.ammo_size);
            Assert.Equal(augUSM_Hammer.State.onFrontSear, aug.usmHammerObj.state);

            // the trigger pulled to its stop: the hammer fires, the slide's recoil throws the case out and chambers the
            // next round, which the hammer fires as long as the trigger is held
            BulletShell[] shells = aug.BulletEmmiterObj.bulletPoolObj.shells;
            aug.triggerObj.onTouchDown(new Vector3(0, 0, 1), new Vector3(0, 0, 1), 1);
            aug.triggerObj.onTouch(new Vector3(1, 0, 0));
            for (int i = 0; i < 100 && shells[1].GetComponent<MeshFilter>().mesh != shells[1].shellMesh; i++) Frames(1);
            aug.triggerObj.onTouchUp();
            Frames(20);

            Assert.Same(shells[0].shellMesh, shells[0].GetComponent<MeshFilter>().mesh);
            Assert.Same(shells[1].shellMesh, shells[1].GetComponent<MeshFilter>().mesh);
            Assert.NotSame(shells[2].shellMesh, shells[2].GetComponent<MeshFilter>().mesh);
            Assert.Equal(BulletEmmiter.State.zatvor, aug.BulletEmmiterObj.state);
            Assert.False(aug.BulletEmmiterObj.isBulletFired());
            Assert.Equal(27, rounds.ammo_size);
            // each shot's bullet passed the muzzle: two flashes and shots heard
            Assert.Equal(2, aug.BulletFired.FlameEmmiterObj.GetComponent<AudioSource>().played.Count);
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
