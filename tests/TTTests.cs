using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class TTTests : GameTest
    {
        ttGameCtrl g;
        static readonly Vector3 Nudge = new Vector3(1e-6f, 0, 1e-6f);

        void StartTT(string mode)
        {
            g = (ttGameCtrl)Start("tt", mode);
            Host.Press("resume");
        }

        // touches the part and moves the touch by each step (x, z: signs or whole moves) for a frame, then lets go
        static void Drag(DetailController part, params Vector3[] steps)
        {
            Vector3 p = part.transform.position;
            part.onTouchDown(p, p, 1);
            foreach (Vector3 step in steps)
            {
                p += step * 2;
                part.onTouch(p);
                Frames(1);
            }
            part.onTouchUp();
            Frames(1);
        }

        static Vector3 End(GameObject bounds) { return bounds.transform.GetChild(0).position; }
        static Vector3 Small(float x, float z) { return Vector3.Scale(Nudge, new Vector3(x, 0, z)); }

        // the strip in the order of TT_Tutor_dis
        void Strip()
        {
            Drag(g.magazineObj, new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            g.BulletEmmiterObj.Emmit();
            Frames(1);
            Drag(g.slideStopSpringObj, new Vector3(1, 0, 0));
            Drag(g.slideStopObj, Small(1, -1));
            g.slideStopObj.transform.position = End(g.slideStopObj.attachBounds);
            Drag(g.slideStopObj, Small(1, -1));
            Drag(g.slideObj, new Vector3(-1, 0, 0), Small(1, 1), Small(1, 1));
            g.recoilGuideObj.transform.position = g.recoilGuideObj.AttachedOnSlideBounds.transform.position + Vector3.right / 2;
            Drag(g.recoilGuideObj, Small(-1, -1), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            g.recoilGuideObj.transform.position = End(g.recoilGuideObj.PreDetachedBounds);
            Drag(g.recoilGuideObj, Small(-1, -1));
            Drag(g.bushingObj, Vector3.right, Vector3.right, Vector3.right);
            Drag(g.barrelObj, Small(1, -1), Vector3.right, Vector3.right);
            Drag(g.housingObj, new Vector3(1, 0, 1), new Vector3(1, 0, 1));
        }

        // the assembly in the order of TT_Tutor_ass
        void Assemble()
        {
            g.housingObj.transform.position = End(g.housingObj.PreAttachedBounds);
            Drag(g.housingObj, Small(0, -1), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            g.barrelObj.transform.position = g.barrelObj.BarrelConnectPoint.transform.position = End(g.barrelObj.PreAttachBounds);
            Drag(g.barrelObj, Small(-1, 1), new Vector3(-1, 0, 1), new Vector3(-1, 0, 1));
            Drag(g.bushingObj, Vector3.left, Vector3.left, Vector3.left);
            g.recoilGuideObj.transform.position = g.recoilGuideObj.PreDetachedBounds.transform.position;
            Drag(g.recoilGuideObj, Small(1, 1), Small(1, 1), Small(1, 1));
            Drag(g.slideObj, Small(-1, -1));
            g.slideStopObj.transform.position = End(g.slideStopObj.attachBounds);
            Drag(g.slideStopObj, Small(-1, 1));
            g.slideStopObj.transform.position = End(g.slideStopObj.attachBounds);
            Drag(g.slideStopObj, Small(0, 1));
            Drag(g.slideStopSpringObj, Vector3.left, Vector3.left);
            g.magazineObj.transform.position = g.magazineObj.attachedBounds.transform.position;
            Drag(g.magazineObj, Small(0, 1), Small(0, 1));
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecord()
        {
            StartTT("detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_detached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
            float record = ResultsController.getResult(PrefsController.CurrentWeapon.tt).disassembling;
            Assert.True(record > 0);
            Assert.Equal(record, g.getRoundTimer());
        }

        [Fact]
        public void CheckingTheChamberBeforeTakingOutTheMagazineCostsThePenalty()
        {
            StartTT("detaching");
            g.BulletEmmiterObj.Emmit();

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        [Fact]
        public void TheAssemblyInOrderWins()
        {
            StartTT("attaching");
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_attached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
            Assert.True(ResultsController.getResult(PrefsController.CurrentWeapon.tt).assembling > 0);
        }

        [Fact]
        public void StripAndAssemblyRecordTheCombinedTime()
        {
            StartTT("detaching_attaching");
            Strip();
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.tt).disassembling_assembling);
            Assert.Equal(0, ResultsController.getResult(PrefsController.CurrentWeapon.tt).disassembling);
        }

        [Fact]
        public void FiringFiresTheChamberedRoundOneLessInTheMagazine()
        {
            StartTT("firing");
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
            StartTT("tutorial_detach");
            Assert.Equal(i18nController.TT_Tutor_dis[0], g.guiCtrl.txtTutorHelp.text);

            Drag(g.magazineObj, new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            Assert.Equal(i18nController.TT_Tutor_dis[1], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheAssemblyTutorialShowsEachStepAndMovesOn()
        {
            StartTT("tutorial_attach");
            Assert.Equal(i18nController.TT_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);

            g.housingObj.transform.position = End(g.housingObj.PreAttachedBounds);
            Drag(g.housingObj, Small(0, -1), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            Assert.Equal(i18nController.TT_Tutor_ass[1], g.guiCtrl.txtTutorHelp.text);
        }
    }
}
