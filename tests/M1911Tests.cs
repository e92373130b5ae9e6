using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class M1911Tests : GameTest
    {
        m1911GameCtrl g;

        // the saved scene has the slide's round pusher on the slide, ahead of the extraction point and the magazine:
        // the builder's scene does not, so it is put there and the game started anew (the HUD's replay)
        void StartM1911(string mode)
        {
            g = (m1911GameCtrl)Start("m1911a1", mode);
            g.slideObj.BulletPusherPos.parent = g.slideObj.transform;
            g.slideObj.BulletPusherPos.position = g.slideObj.transform.position + g.slideObj.transform.right * 5;
            Host.Press("replay");
            Host.Press("resume");
        }

        // takes the part where its step puts it and moves it a touch along its parent's x and z, for a frame
        static void Touch(DetailController part, Vector3 at, float x, float z)
        {
            part.transform.position = at;
            Transform p = part.transform.parent;
            part.onTouchDown(at, at, 1);
            part.onTouch(at + (p.right * x + p.forward * z) * 2e-6f);
            Frames(1);
            part.onTouchUp();
            Frames(5);
        }

        static Vector3 End(GameObject bounds) { return bounds.transform.GetChild(0).position; }

        // the strip in the order of M1911A1_Tutor_dis
        void Strip()
        {
            g.magazineObj.Push();
            Touch(g.magazineObj, g.magazineObj.predetachedBounds.transform.position, 0, -1);
            g.BulletEmmiterObj.Emmit();
            Frames(5);
            Touch(g.barrelBushingObj, g.barrelBushingObj.AttachBounds.transform.position, 1, 0);
            Touch(g.recoilPlugObj, End(g.recoilPlugObj.AttachedBounds), 1, 0);
            g.slideStopObj.Predetach();
            Touch(g.slideStopObj, End(g.slideStopObj.attachBounds), 1, -1);
            Touch(g.slideObj, g.slideObj.attachedBlockedBounds.transform.position, 1, 1);
            Touch(g.slideObj, g.slideObj.preDetachedBounds.transform.position, 1, 1);
            Touch(g.recoilGuideObj, End(g.recoilGuideObj.PreDetachedBounds), -1, 0);
            Touch(g.recoilSpringObj, End(g.recoilSpringObj.AttachedBounds), 1, 0);
            Touch(g.barrelBushingObj, End(g.barrelBushingObj.AttachBounds), 1, 0);
            g.barrelObj.PreDetach();
            Touch(g.barrelObj, End(g.barrelObj.PreAttachBounds), 1, 0);
        }

        // the assembly in the order of M1911A1_Tutor_ass
        void Assemble()
        {
            g.barrelObj.PreDetach();
            Touch(g.barrelObj, g.barrelObj.PreAttachBounds.transform.position, -1, 1);
            g.barrelBushingObj.PreDetach();
            Touch(g.barrelBushingObj, g.barrelBushingObj.AttachBounds.transform.position, -1, 0);
            g.recoilSpringObj.PreDetach();
            Touch(g.recoilSpringObj, g.recoilSpringObj.AttachedBounds.transform.position, -1, 0);
            g.recoilGuideObj.PreDetach();
            Touch(g.recoilGuideObj, g.recoilGuideObj.PreDetachedBounds.transform.position, 1, 0);
            g.slideObj.connectZone.gameObject.layer = 9;  // the layer isPointCollidesFromCamera looks at, as in the saved scene
            g.slideObj.connectPoint.transform.position = g.slideObj.connectZone.transform.position;
            Touch(g.slideObj, g.slideObj.connectPoint.transform.position, -1, -1);
            g.slideStopObj.Predetach();
            g.slideStopObj.disconnectPoint.transform.position = g.slideStopObj.DisconnectZone.transform.position;
            Touch(g.slideStopObj, End(g.slideStopObj.attachBounds), 0, 1);
            g.recoilPlugObj.PreAttach();
            Touch(g.recoilPlugObj, g.recoilPlugObj.AttachedBounds.transform.position, -1, 0);
            Touch(g.barrelBushingObj, g.barrelBushingObj.AttachBounds.transform.position, -1, 0);
            // the magazine's way in ends where it seats, as in the saved scene
            g.magazineObj.predetachedBounds.transform.GetChild(0).position = g.magazineObj.attachedBounds.transform.position;
            g.magazineObj.AttachMove();
            Touch(g.magazineObj, g.magazineObj.attachedBounds.transform.position, 0, 1);
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecord()
        {
            StartM1911("detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_detached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
            float record = ResultsController.getResult(PrefsController.CurrentWeapon.m1911a1).disassembling;
            Assert.True(record > 0);
            Assert.Equal(record, g.getRoundTimer());
            Assert.True(g.guiCtrl.txtNewRecord.enabled);
        }

        [Fact]
        public void CheckingTheChamberBeforeTakingOutTheMagazineCostsThePenalty()
        {
            StartM1911("detaching");
            g.BulletEmmiterObj.Emmit();

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        [Fact]
        public void TheAssemblyInOrderWins()
        {
            StartM1911("attaching");
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_attached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
            Assert.True(ResultsController.getResult(PrefsController.CurrentWeapon.m1911a1).assembling > 0);
        }

        [Fact]
        public void StripAndAssemblyRecordTheCombinedTime()
        {
            StartM1911("detaching_attaching");
            Strip();
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.m1911a1).disassembling_assembling);
            Assert.Equal(0, ResultsController.getResult(PrefsController.CurrentWeapon.m1911a1).disassembling);
        }

        [Fact]
        public void FiringFiresTheChamberedRoundOneLessInTheMagazine()
        {
            StartM1911("firing");
            g.BulletEmmiterObj.OnMagazin();
            g.BulletEmmiterObj.OnZatvor();
            g.hammerObj.Fire();
            Frames(60);

            Assert.True(g.BulletEmmiterObj.isBulletFired());
            Assert.True(g.slideObj.isFireBack);
            Assert.Equal(g.magazineObj.MAX_AMMO - 1, g.magazineObj.ammo_size);
        }

        [Fact]
        public void TheStripTutorialShowsEachStepAndMovesOn()
        {
            StartM1911("tutorial_detach");
            Assert.Equal(i18nController.M1911A1_Tutor_dis[0], g.guiCtrl.txtTutorHelp.text);

            g.magazineObj.Push();
            Touch(g.magazineObj, g.magazineObj.predetachedBounds.transform.position, 0, -1);
            Assert.Equal(i18nController.M1911A1_Tutor_dis[1], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheAssemblyTutorialShowsEachStepAndMovesOn()
        {
            StartM1911("tutorial_attach");
            Assert.Equal(i18nController.M1911A1_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);

            g.barrelObj.PreDetach();
            Touch(g.barrelObj, g.barrelObj.PreAttachBounds.transform.position, -1, 1);
            Assert.Equal(i18nController.M1911A1_Tutor_ass[1], g.guiCtrl.txtTutorHelp.text);
        }
    }
}
