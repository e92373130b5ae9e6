using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class AUGTests : GameTest
    {
        const int ConnectLayer = 9;
        augGameCtrl aug;

        // starts the AUG in the mode, in a scene laid out as the saved one: the parts come off forward (-x), the zones
        // where they connect on the layer the connect test reads, pins on the parts that carry them
        void StartAug(string mode)
        {
            aug = (augGameCtrl)Start("aug", mode);
            foreach (GameObject bounds in new[] { aug.slideObj.AttachBounds, aug.slideObj.PreAttachBounds, aug.slideObj.DetachBounds,
                aug.barrelObj.AttachBounds, aug.barrelObj.DetachBounds, aug.receiverObj.PreAttachBounds, aug.receiverObj.DetachBounds,
                aug.reloaderObj.onSlideBounds })
            {
                bounds.transform.GetChild(0).localPosition = new Vector3(-1, 0, 0);
            }
            foreach (GameObject zone in new[] { aug.usmObj.AttachBounds, aug.buttObj.AttachBounds, aug.slideObj.PreAttachBounds,
                aug.barrelObj.AttachBounds, aug.magazineObj.AttachBounds })
            {
                zone.transform.GetChild(0).gameObject.layer = ConnectLayer;
            }
            aug.receiverObj.ConnectPoint.layer = ConnectLayer;
            aug.receiverLockObj.moveBoundsObj.transform.GetChild(0).localPosition = new Vector3(0, -0.02f, 0);
            aug.receiverObj.ConnectPoint.transform.position = new Vector3(-0.5f, 0, 0);
            aug.BulletEmmiterObj.PusherPoint2.transform.position = new Vector3(0.5f, 0, 0);
            aug.barrelObj.toAngle = aug.reloaderObj.toAngle = new Vector3(60, 0, 0);
            aug.triggerObj.toAngle = new Vector3(0, 30, 0);
            aug.reloaderObj.SlidePusherPoint.transform.parent = aug.reloaderObj.transform;
            aug.reloaderObj.SlidePusherPoint.transform.localPosition = Vector3.zero;
            Host.Press("replay");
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

        void Strip()
        {
            Drag(aug.magazineObj, new Vector3(1, 0, -1), 3);
            aug.BulletEmmiterObj.PusherPoint2.transform.position = aug.BulletEmmiterObj.zatvorBounds.transform.GetChild(0).position;
            Frames(1);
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
        public void FiringFiresARoundAndTheMagazineHoldsOneLess()
        {
            StartAug("firing");
            int ammo = aug.magazineObj.MagazineBulletsObj.ammo_size;
            aug.BulletEmmiterObj.OnZatvor();
            aug.slideObj.transform.position = aug.slideObj.AttachBounds.transform.position;
            Frames(3);
            Assert.Equal(augUSM_Hammer.State.onFrontSear, aug.usmHammerObj.state);

            aug.triggerObj.onTouchDown(new Vector3(0, 0, 1), new Vector3(0, 0, 1), 1);
            aug.triggerObj.onTouch(new Vector3(1, 0, 0));
            Frames(2);

            Assert.True(aug.BulletEmmiterObj.isBulletFired());
            Assert.Equal(ammo - 1, aug.magazineObj.MagazineBulletsObj.ammo_size);
        }

        [Fact]
        public void TheTutorialOfTheStripShowsEachStepsText()
        {
            StartAug("tutorial_detach");
            Assert.Equal(i18nController.AUG_Tutor_dis[0], aug.guiCtrl.txtTutorHelp.text);
            Drag(aug.magazineObj, new Vector3(1, 0, -1), 3);

            Assert.Equal(i18nController.AUG_Tutor_dis[1], aug.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.playing, aug.gameState);
        }

        [Fact]
        public void TheTutorialOfTheAssemblyShowsEachStepsText()
        {
            StartAug("tutorial_attach");
            Assert.Equal(i18nController.AUG_Tutor_ass[0], aug.guiCtrl.txtTutorHelp.text);
            Bring(aug.usmObj, aug.usmObj.AttachBounds.transform.GetChild(0).gameObject, new Vector3(-1, 0, 0));
            Drag(aug.buttObj, Vector3.zero, 1);
            Bring(aug.buttObj, aug.buttObj.AttachBounds.transform.GetChild(0).gameObject, new Vector3(-1, 0, 0));
            aug.usmLockObj.onTouchDown(Vector3.zero, Vector3.zero, 1);

            Assert.Equal(i18nController.AUG_Tutor_ass[1], aug.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.playing, aug.gameState);
        }
    }
}