using Assets.Scripts;
using UnityEngine;
using Xunit;
using static WeaponFieldStrip.Tests.TTTests;

namespace WeaponFieldStrip.Tests
{
    public class M1911Tests : GameTest
    {
        /// <summary>
        /// Set by StartM1911; xUnit builds a new test class instance for each test, so no value
        /// carries between tests.
        /// </summary>
        m1911GameCtrl g;

        void StartM1911(string mode)
        {
            g = (m1911GameCtrl)Start("m1911a1", mode);
            // the first touch (on the frame) starts the clock
            ControlsTests.Click(g.M1911A1_frame.transform.position);
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        // a finger put on the lever at the offset from its pivot and turned along an arc about it by the degrees, five
        // a frame, then let go
        static void Swipe(DetailController part, Vector3 from, float degrees)
        {
            Vector3 pivot = part.getPivot(), p = pivot + from;
            // The touch starts at the offset from the pivot, and that same point is passed as both
            // touch points.
            part.onTouchDown(p, p, 1);
            // One frame per five degrees: a 30 or -30 swipe takes six frames. The sign of the
            // degrees sets the direction of the turn.
            for (int i = 1; i <= Mathf.Abs(degrees) / 5; i++)
            {
                p = pivot + Quaternion.Euler(0, System.Math.Sign(degrees) * 5 * i, 0) * from;
                part.onTouch(p);
                Frames(1);
            }
            part.onTouchUp();
            Frames(1);
        }

        // the magazine catch pressed, the magazine drawn out
        void RemoveMagazine()
        {
            // A single step with no movement: the catch is only pressed.
            Drag(g.magazineCatchObj, Steps(1, 0, 0));
            Drag(g.magazineObj, Steps(20, 0, -1));
        }

        // the slide pulled back to its end and let go: its spring takes it forward again
        void RackSlide()
        {
            Drag(g.slideObj, Steps(20, -1, 0));
            Frames(25);
        }

        // the trigger pulled through, and held
        void PullTrigger()
        {
            Vector3 p = g.triggerObj.transform.position;
            g.triggerObj.onTouchDown(p, p, 1);
            for (int i = 0; i < 4; i++)
            {
                // Four frames of 0.1 each pull the trigger 0.4 to the left.
                p += Vector3.left * 0.1f;
                g.triggerObj.onTouch(p);
                Frames(1);
            }
            // Held for 30 frames, so the shot and the slide's cycle finish before the next step.
            Frames(30);
        }

        void ReleaseTrigger()
        {
            g.triggerObj.onTouchUp();
            // 30 frames give the parts time to reset before the next pull.
            Frames(30);
        }

        // the strip in the order of M1911A1_Tutor_dis
        void Strip()
        {
            RemoveMagazine();
            RackSlide();
            // the bushing turned part way still locks the recoil plug; turned all the way, it lets the plug out forward
            Drag(g.barrelBushingObj, Steps(1, 1, 0));
            // One step turns the bushing only part way.
            Assert.Equal(m1911BarrelBushing.State.attached, g.barrelBushingObj.state);
            Drag(g.barrelBushingObj, Steps(3, 1, 0));
            Drag(g.recoilPlugObj, Steps(8, 1, 0));
            // the slide stop pushed out: with the slide in battery it stays in; with the slide drawn back until its
            // notch meets the stop's ledge the stop's pin comes out, and the stop turned down comes off
            Drag(g.slideStopObj, Steps(2, 0, -1));
            // With the slide in battery, pushing the stop leaves it in this state, and it does not
            // come out.
            Assert.Equal(m1911SlideStop.State.not_pushed_by_mag, g.slideStopObj.state);
            // Two steps back bring the slide's notch to the stop's ledge.
            Drag(g.slideObj, Steps(2, -1, 0));
            Drag(g.slideStopObj, Steps(2, 0, -1));
            Frames(20);
            // The finger starts at (-0.5, 0, -1) from the stop's pivot and turns thirty degrees
            // the negative way.
            Swipe(g.slideStopObj, new Vector3(-0.5f, 0, -1), -30);
            // the slide off forward along the rails and up; out of it the guide back, the spring off the guide forward,
            // the bushing forward, the barrel forward and down
            Drag(g.slideObj, Steps(20, 1, 1));
            Drag(g.recoilGuideObj, Steps(12, -1, 0));
            Drag(g.recoilSpringObj, Steps(14, 1, 0));
            Drag(g.barrelBushingObj, Steps(14, 1, 0));
            Drag(g.barrelObj, Steps(14, 1, -1));
        }

        // the assembly in the order of M1911A1_Tutor_ass; the slide is laid at the frame's front, where the parts go
        // into it (each taken to it along its own way, then pushed in), and from where it goes on the frame
        void Assemble()
        {
            Drag(g.slideObj, Steps(20, 1, 0));
            Drag(g.barrelObj, [.. Steps(20, 1, 0), .. Steps(8, -1, 1)]);
            Drag(g.barrelBushingObj, [.. Steps(20, 1, 0), .. Steps(8, -1, 0)]);
            Drag(g.recoilSpringObj, Steps(28, -1, 0));
            Drag(g.recoilGuideObj, Steps(28, 1, 0));
            // the slide goes on only from the frame's front: pushed on from behind it, it stays off
            Drag(g.slideObj, [.. Steps(20, -1, 0), .. Steps(6, -1, -1)]);
            // A slide pushed on from behind stays detached, so the next drag first carries it
            // round to the front.
            Assert.Equal(m1911Slide.State.detached, g.slideObj.state);
            // Twenty steps forward to the front of the frame, then thirty steps back and down onto
            // the rails.
            Drag(g.slideObj, [.. Steps(20, 1, 0), .. Steps(30, -1, -1)]);
            // the slide stop put in through the barrel link; the slide drawn back until its notch meets the stop's
            // ledge, and the stop turned up and pushed home
            Drag(g.slideStopObj, Steps(2, -1, 1));
            // The frames let the stop settle in the barrel link before the slide is moved.
            Frames(15);
            Drag(g.slideObj, Steps(2, -1, 0));
            // The turn is the reverse of the one that took the stop off: thirty degrees the
            // positive way.
            Swipe(g.slideStopObj, Vector3.left, 30);
            // the recoil plug pushed in, and the bushing turned over it; the magazine
            Drag(g.recoilPlugObj, Steps(20, -1, 0));
            Drag(g.barrelBushingObj, Steps(3, -1, 0));
            Drag(g.magazineObj, Steps(20, 0, 1));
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
            // Checked first so that the equality below cannot pass on two zeros.
            Assert.True(record > 0);
            Assert.Equal(record, g.getRoundTimer());
            Assert.True(g.guiCtrl.txtNewRecord.enabled);
        }

        [Fact]
        public void CheckingTheChamberBeforeTakingOutTheMagazineCostsThePenalty()
        {
            StartM1911("detaching");
            RackSlide();

            // Racking with the magazine still in is out of order: it costs 0.5, and play goes on.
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
            // The combined mode saves only the combined time; this test's fresh prefs file still
            // holds no strip time.
            Assert.Equal(0, ResultsController.getResult(PrefsController.CurrentWeapon.m1911a1).disassembling);
        }

        // the slide racked chambers a round and cocks the hammer; the trigger lets the sear off the hammer, which
        // drives the firing pin; the slide's recoil throws the case out, cocks the hammer, and chambers the next round,
        // while the disconnector holds the sear on the hammer until the trigger is let go; the last shot leaves the
        // slide held open on its stop, until a reloaded magazine is in and the stop is pressed down
        [Fact]
        public void TheTriggerFiresShotAfterShotAsTheSlideCycles()
        {
            StartM1911("firing");
            m1911BulletEmmiter round = g.BulletEmmiterObj;
            // Before racking, the round still counts as in the magazine, not in the chamber.
            Assert.Equal(BulletEmmiter.State.emmited, round.state);
            PullTrigger();
            ReleaseTrigger();
            // Pulling the trigger before racking leaves the hammer safety-locked.
            Assert.Equal(m1911Hammer.State.safety_locked, g.hammerObj.state);
            RackSlide();
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            // Racking takes one round out of a full magazine.
            Assert.Equal(g.magazineObj.MAX_AMMO - 1, g.magazineObj.ammo_size);
            Assert.Equal(m1911Hammer.State.cocked, g.hammerObj.state);

            PullTrigger();
            Assert.Same(round.bulletPoolObj.shells[0].shellMesh, round.bulletPoolObj.shells[0].GetComponent<MeshFilter>().mesh);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.False(round.isBulletFired());
            Assert.Equal(g.magazineObj.MAX_AMMO - 2, g.magazineObj.ammo_size);
            // The slide's cycle cocks the hammer again after the shot.
            Assert.Equal(m1911Hammer.State.cocked, g.hammerObj.state);
            Assert.True(g.slideObj.isOnFirePosition());

            ReleaseTrigger();
            // Letting go of the trigger leaves the hammer cocked for the next pull.
            Assert.Equal(m1911Hammer.State.cocked, g.hammerObj.state);
            PullTrigger();
            Assert.Same(round.bulletPoolObj.shells[1].shellMesh, round.bulletPoolObj.shells[1].GetComponent<MeshFilter>().mesh);
            Assert.Equal(g.magazineObj.MAX_AMMO - 3, g.magazineObj.ammo_size);
            // each shot's bullet passed the muzzle: two flashes and shots heard
            AudioSource shots = g.BulletFiredObj.FlameEmmiterObj.GetComponent<AudioSource>();
            Assert.Equal(2, shots.played.Count);

            // Shots 3 to 7 make seven in all; after the seventh the slide stays back on its stop.
            for (int shot = 3; shot <= 7; shot++)
            {
                ReleaseTrigger();
                Assert.Equal(m1911Slide.State.attached_with_barrel, g.slideObj.state);
                PullTrigger();
            }
            Assert.Equal(7, shots.played.Count);
            Assert.Equal(m1911Slide.State.attached_stoper, g.slideObj.state);
            Assert.Equal(g.slideObj.attachedStoperBounds.transform.position, g.slideObj.transform.position);
            ReleaseTrigger();
            // the magazine out, dropped on the box of rounds beside the weapon, and back in: the slide stays open
            RemoveMagazine();
            Assert.Equal(m1911Magazine.State.detached, g.magazineObj.state);
            Drag(g.magazineObj, Steps(30, 0, -1));
            // Dropped on the box of rounds, the magazine is filled to 7.
            Assert.Equal(7, g.magazineObj.ammo_size);
            Drag(g.magazineObj, Steps(40, 0, 1));
            Assert.Equal(m1911Magazine.State.attached, g.magazineObj.state);
            Assert.Equal(m1911Slide.State.attached_stoper, g.slideObj.state);
            // the slide stop pressed down: the slide goes forward and chambers a round, which the trigger fires
            Swipe(g.slideStopObj, Vector3.right, -30);
            Frames(25);
            Assert.True(g.slideObj.isOnFirePosition());
            // The reloaded 7 less the round chambered: 6; after the shot, 5, with the 8th sound.
            Assert.Equal(6, g.magazineObj.ammo_size);
            PullTrigger();
            Assert.Equal(8, shots.played.Count);
            Assert.Equal(5, g.magazineObj.ammo_size);
        }

        // the thumb safety flicked on with the slide in battery: the trigger fires nothing; flicked off, and tried with
        // the slide held open by a finger, it stays off
        [Fact]
        public void TheSafetyGoesOnOnlyWithTheSlideInBattery()
        {
            StartM1911("firing");
            RackSlide();
            // Where the finger ends after the first swipe: the right vector turned thirty degrees.
            // The swipe back starts from here.
            Vector3 flick = Quaternion.Euler(0, 30, 0) * Vector3.right;
            Swipe(g.safetyObj, Vector3.right, 30);
            Assert.Equal(m1911Safety.State.zero, g.safetyObj.state);
            PullTrigger();
            ReleaseTrigger();
            // With the safety on, the trigger fires no shot and sets off no sound.
            Assert.Empty(g.BulletFiredObj.FlameEmmiterObj.GetComponent<AudioSource>().played);
            Assert.Equal(m1911Hammer.State.cocked, g.hammerObj.state);
            Swipe(g.safetyObj, flick, -30);
            Assert.Equal(m1911Safety.State.onFire, g.safetyObj.state);

            // a second finger holds the slide back
            AKTests.Down(g.slideObj);
            AKTests.Move(Vector3.left * 0.4f);
            Swipe(g.safetyObj, Vector3.right, 30);
            // With the slide out of battery, the safety does not go on.
            Assert.Equal(m1911Safety.State.onFire, g.safetyObj.state);
            Assert.False(g.slideObj.isOnFirePosition());
            AKTests.Up(25);
            Assert.True(g.slideObj.isOnFirePosition());
        }

        [Fact]
        public void TheStripTutorialRunsToItsClosingText()
        {
            StartM1911("tutorial_detach");
            Assert.Equal(i18nController.M1911A1_Tutor_dis[0], g.guiCtrl.txtTutorHelp.text);

            Strip();
            // Index 9 is the text left showing once the strip is done.
            Assert.Equal(i18nController.M1911A1_Tutor_dis[9], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheAssemblyTutorialRunsToItsClosingText()
        {
            StartM1911("tutorial_attach");
            Assert.Equal(i18nController.M1911A1_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);

            Assemble();
            // Index 8 is the text left showing once the assembly is done.
            Assert.Equal(i18nController.M1911A1_Tutor_ass[8], g.guiCtrl.txtTutorHelp.text);
        }
    }
}
