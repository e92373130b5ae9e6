using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using static WeaponFieldStrip.Tests.TTTests;

namespace WeaponFieldStrip.Tests
{
    public class M1911Tests : GameTest
    {
        m1911GameCtrl g;

        void StartM1911(string mode)
        {
            g = (m1911GameCtrl)Start("m1911a1", mode);
            Host.Press("pause");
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


        // the magazine catch pressed, the magazine drawn out
        void RemoveMagazine()
        {
            Drag(g.magazineCatchObj, Vector3.up);
            Drag(g.magazineObj, Vector3.back);
        }

        // the slide pulled back to its end and let go: its spring takes it forward again
        void RackSlide()
        {
            Vector3 back = Vector3.left * 0.2f;
            Drag(g.slideObj, back, back, back, back, back);
            Frames(25);
        }

        // the trigger pulled through, and held
        void PullTrigger()
        {
            Vector3 p = g.triggerObj.transform.position;
            g.triggerObj.onTouchDown(p, p, 1);
            for (int i = 0; i < 4; i++)
            {
                p += Vector3.left * 0.1f;
                g.triggerObj.onTouch(p);
                Frames(1);
            }
            Frames(30);
        }

        void ReleaseTrigger()
        {
            g.triggerObj.onTouchUp();
            Frames(30);
        }

        // the strip in the order of M1911A1_Tutor_dis; with the recoil plug out, the slide stop's lever is pushed out of
        // its zone first
        void Strip()
        {
            RemoveMagazine();
            RackSlide();
            Touch(g.barrelBushingObj, g.barrelBushingObj.AttachBounds.transform.position, 1, 0);
            Touch(g.recoilPlugObj, End(g.recoilPlugObj.AttachedBounds), 1, 0);
            Touch(g.slideStopObj, g.slideStopObj.transform.position, 0, -1);
            Touch(g.slideStopObj, End(g.slideStopObj.attachBounds), 1, -1);
            Touch(g.slideObj, g.slideObj.attachedBlockedBounds.transform.position, 1, 1);
            Touch(g.slideObj, g.slideObj.preDetachedBounds.transform.position, 1, 1);
            Touch(g.recoilGuideObj, End(g.recoilGuideObj.PreDetachedBounds), -1, 0);
            Touch(g.recoilSpringObj, End(g.recoilSpringObj.AttachedBounds), 1, 0);
            Touch(g.barrelBushingObj, End(g.barrelBushingObj.AttachBounds), 1, 0);
            Touch(g.barrelObj, g.barrelObj.PreAttachBounds.transform.position, 1, -1);
            Touch(g.barrelObj, End(g.barrelObj.PreAttachBounds), 1, 0);
        }

        // the assembly in the order of M1911A1_Tutor_ass: where a part goes on, a first touch brings its connect point onto
        // its zone and a second seats it
        void Assemble()
        {
            Touch(g.barrelObj, End(g.barrelObj.PreAttachBounds), -1, 0);
            Touch(g.barrelObj, g.barrelObj.PreAttachBounds.transform.position, -1, 1);
            Touch(g.barrelBushingObj, g.barrelBushingObj.AttachBounds.transform.position, -1, 0);
            Touch(g.barrelBushingObj, g.barrelBushingObj.AttachBounds.transform.position, -1, 0);
            Touch(g.recoilSpringObj, g.recoilSpringObj.AttachedBounds.transform.position, -1, 0);
            Touch(g.recoilSpringObj, g.recoilSpringObj.AttachedBounds.transform.position, -1, 0);
            Touch(g.recoilGuideObj, g.recoilGuideObj.PreDetachedBounds.transform.position, 1, 0);
            Touch(g.recoilGuideObj, g.recoilGuideObj.PreDetachedBounds.transform.position, 1, 0);
            Touch(g.slideObj, g.slideObj.connectPoint.transform.position, -1, -1);
            Touch(g.slideStopObj, End(g.slideStopObj.attachBounds), -1, 1);
            Touch(g.slideStopObj, End(g.slideStopObj.attachBounds), 0, 1);
            Touch(g.recoilPlugObj, g.recoilPlugObj.AttachedBounds.transform.position, -1, 0);
            Touch(g.recoilPlugObj, g.recoilPlugObj.AttachedBounds.transform.position, -1, 0);
            Touch(g.barrelBushingObj, g.barrelBushingObj.AttachBounds.transform.position, -1, 0);
            Touch(g.magazineObj, g.magazineObj.predetachedBounds.transform.position, 0, 1);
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
            RackSlide();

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

        // the slide racked chambers a round and cocks the hammer; the trigger lets the sear off the hammer, which drives the
        // firing pin; the slide's recoil throws the case out, cocks the hammer, and chambers the next round, while the
        // disconnector holds the sear on the hammer until the trigger is let go
        [Fact]
        public void TheTriggerFiresShotAfterShotAsTheSlideCycles()
        {
            StartM1911("firing");
            m1911BulletEmmiter round = g.BulletEmmiterObj;
            Assert.Equal(BulletEmmiter.State.emmited, round.state);
            PullTrigger();
            ReleaseTrigger();
            Assert.Equal(m1911Hammer.State.safety_locked, g.hammerObj.state);
            RackSlide();
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.Equal(g.magazineObj.MAX_AMMO - 1, g.magazineObj.ammo_size);
            Assert.Equal(m1911Hammer.State.cocked, g.hammerObj.state);

            PullTrigger();
            Assert.True(round.bulletPoolObj.shells[0].gameObject.activeSelf);
            Assert.Same(round.bulletPoolObj.shells[0].shellMesh, round.bulletPoolObj.shells[0].GetComponent<MeshFilter>().mesh);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.False(round.isBulletFired());
            Assert.Equal(g.magazineObj.MAX_AMMO - 2, g.magazineObj.ammo_size);
            Assert.Equal(m1911Hammer.State.cocked, g.hammerObj.state);
            Assert.True(g.slideObj.isOnFirePosition());

            ReleaseTrigger();
            Assert.Equal(m1911Hammer.State.cocked, g.hammerObj.state);
            PullTrigger();
            Assert.True(round.bulletPoolObj.shells[1].gameObject.activeSelf);
            Assert.Equal(g.magazineObj.MAX_AMMO - 3, g.magazineObj.ammo_size);
            // each shot's bullet passed the muzzle: two flashes and shots heard
            Assert.Equal(2, g.BulletFiredObj.FlameEmmiterObj.GetComponent<AudioSource>().played.Count);
        }

        [Fact]
        public void TheStripTutorialRunsToItsClosingText()
        {
            StartM1911("tutorial_detach");
            Assert.Equal(i18nController.M1911A1_Tutor_dis[0], g.guiCtrl.txtTutorHelp.text);

            Strip();
            Assert.Equal(i18nController.M1911A1_Tutor_dis[9], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheAssemblyTutorialRunsToItsClosingText()
        {
            StartM1911("tutorial_attach");
            Assert.Equal(i18nController.M1911A1_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);

            Assemble();
            Assert.Equal(i18nController.M1911A1_Tutor_ass[8], g.guiCtrl.txtTutorHelp.text);
        }
    }
}
