using System.Linq;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class TTTests : GameTest
    {
        ttGameCtrl g;
        // a finger's step: Drag moves the touch by twice it, a tenth of a unit a frame along x and z
        static readonly Vector3 Nudge = new Vector3(0.05f, 0, 0.05f);

        // the first touch (on the frame) starts the clock
        void StartTT(string mode)
        {
            g = (ttGameCtrl)Start("tt", mode);
            ControlsTests.Click(g.TT_frame.transform.position);
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        // touches the part and moves the touch by each step (x, z: signs or whole moves) for a frame, then lets go (the
        // Glock 17 and M1911A1 tests too)
        internal static void Drag(DetailController part, params Vector3[] steps)
        {
            Vector3 p = part.transform.position;
            // The touch starts on the part's own position, so each step is an offset from it.
            part.onTouchDown(p, p, 1);
            foreach (Vector3 step in steps)
            {
                // Each step counts twice: Small(1, -1) moves the touch by (0.1, 0, -0.1).
                p += step * 2;
                part.onTouch(p);
                Frames(1);
            }
            part.onTouchUp();
            // One frame after letting go, so the release is seen before the next call.
            Frames(1);
        }

        // touches the part and turns the touch around the part's pivot by the degrees each frame, then lets go
        static void Turn(DetailController part, float degrees, int frames)
        {
            // The touch starts one unit along x from the pivot, giving the turn a unit arm.
            Vector3 pivot = part.getPivot(), p = pivot + Vector3.right;
            part.onTouchDown(p, p, 1);
            for (int i = 0; i < frames; i++)
            {
                // Each frame turns the touch on from where it is now: ten frames of -5 give -50
                // degrees.
                p = pivot + Quaternion.Euler(0, degrees, 0) * (p - pivot);
                part.onTouch(p);
                Frames(1);
            }
            part.onTouchUp();
            Frames(1);
        }

        // the hammer turned back off its safety notch to full cock, then the slide pulled back as far as it goes and let go
        void CockAndPullTheSlide()
        {
            Turn(g.hammerObj, -5, 10);
            // Eight steps of -0.1 in x draw the slide back 0.8. The 20 frames after let the
            // released slide run home.
            Drag(g.slideObj, Steps(8, -1, 0));
            Frames(20);
        }

        // the trigger pulled through and held
        void Squeeze()
        {
            Vector3 p = g.triggerObj.transform.position;
            g.triggerObj.onTouchDown(p, p, 1);
            // Two frames of 0.1 forward. The trigger is not let go here; callers do that with
            // onTouchUp.
            for (int i = 0; i < 2; i++)
            {
                p += Vector3.forward * 0.1f;
                g.triggerObj.onTouch(p);
                Frames(1);
            }
        }

        // frames until the hammer's blow has fired the chambered round
        bool Shot()
        {
            // At most 60 frames. Returns false if the round has not fired by then.
            for (int i = 0; i < 60 && !g.BulletEmmiterObj.isBulletFired(); i++) Frames(1);
            return g.BulletEmmiterObj.isBulletFired();
        }

        internal static Vector3 End(GameObject bounds) { return bounds.transform.GetChild(0).position; }
        static Vector3 Small(float x, float z) { return Vector3.Scale(Nudge, new Vector3(x, 0, z)); }
        // n finger steps along x and z (signs), a tenth of a unit a frame with Drag (the Glock 17 and M1911A1 tests too)
        internal static Vector3[] Steps(int n, float x, float z) { return Enumerable.Repeat(Small(x, z), n).ToArray(); }

        // the strip in the order of TT_Tutor_dis
        void Strip()
        {
            // The magazine comes out first: pulling the slide with it still in costs 0.5 penalty.
            // Twelve steps move it 1.2 along -x and along -z.
            Drag(g.magazineObj, Steps(12, -1, -1));
            CockAndPullTheSlide();
            Drag(g.slideStopSpringObj, Steps(6, 1, 0));
            // the stop, its spring open, drawn out: its own spring drives it down out of the frame, and then it comes off
            Drag(g.slideStopObj, Small(1, -1));
            // Ten frames for the stop's spring to drive it down before the second draw.
            Frames(10);
            Drag(g.slideStopObj, Small(1, -1));
            Drag(g.slideObj, Small(1, 1));
            Drag(g.recoilGuideObj, Steps(6, -1, -1));
            Drag(g.bushingObj, Steps(12, 1, 0));
            // One diagonal step first, then twelve along x.
            Drag(g.barrelObj, [Small(1, -1), .. Steps(12, 1, 0)]);
            Drag(g.housingObj, Steps(12, 1, 1));
        }

        // the assembly in the order of TT_Tutor_ass, each part taken from where it lies over the zone where it goes in
        void Assemble()
        {
            Drag(g.housingObj, [.. Steps(12, 1, 0), .. Steps(12, -1, -1)]);
            Drag(g.barrelObj, [.. Steps(12, 1, 0), Small(-1, 1), .. Steps(12, -1, 1)]);
            Drag(g.bushingObj, Steps(12, -1, 0));
            Drag(g.recoilGuideObj, Steps(6, 1, 1));
            Drag(g.slideObj, Small(-1, -1));
            // the stop put in through the slide and the barrel link: its spring drives it down, and it is pushed home
            Drag(g.slideStopObj, Small(-1, 1));
            Frames(10);
            Drag(g.slideStopObj, Small(0, 1));
            Drag(g.slideStopSpringObj, Steps(6, -1, 0));
            // Twenty steps along z push the magazine 2.0 into the well.
            Drag(g.magazineObj, Steps(20, 0, 1));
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
            // The record is the round's own time.
            Assert.Equal(record, g.getRoundTimer());
        }

        // the bushing turned with the recoil guide still in lets the spring's end out, forward to its released place
        [Fact]
        public void TurningTheBushingWithTheGuideInLetsTheSpringOut()
        {
            StartTT("detaching");
            ttRecoilSpring spring = g.recoilSpringObj;
            Assert.Equal(spring.SpringEndAttachedFixedPos.transform.position, spring.SpringEndPoint.transform.position);
            Drag(g.bushingObj, Small(1, 0));
            Frames(10);
            Assert.Equal(spring.SpringEndAttachedReleasedPos.transform.position, spring.SpringEndPoint.transform.position);
        }

        [Fact]
        public void CheckingTheChamberBeforeTakingOutTheMagazineCostsThePenalty()
        {
            StartTT("detaching");
            CockAndPullTheSlide();

            // the chambered round is thrown out and the magazine's one takes its place
            BulletShell thrown = g.BulletEmmiterObj.bulletPoolObj.shells[0];
            // The mesh is a whole round's, not a case: the chambered round was thrown out unfired.
            Assert.Same(thrown.bulletMesh, thrown.GetComponent<MeshFilter>().mesh);
            Assert.Equal(BulletEmmiter.State.zatvor, g.BulletEmmiterObj.state);
            // The magazine's round now sits in the chamber, leaving the magazine empty.
            Assert.Equal(0, g.magazineObj.ammo_size);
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
            // The combined mode writes only the combined result; the strip-only result stays at 0.
            Assert.Equal(0, ResultsController.getResult(PrefsController.CurrentWeapon.tt).disassembling);
        }

        [Fact]
        public void OnItsSafetyNotchTheHammerHoldsTheSlideShutAndDoesNotFall()
        {
            StartTT("detaching");
            // The slide is drawn without cocking the hammer first, so the hammer stays on its
            // safety notch.
            Drag(g.slideObj, Steps(8, -1, 0));
            Squeeze();
            g.triggerObj.onTouchUp();
            Frames(60);

            Assert.Equal(ttHammer.State.safety_locked, g.hammerObj.state);
            Assert.Equal(ttSlide.State.attached_with_barrel, g.slideObj.state);
            Assert.Equal(BulletEmmiter.State.zatvor, g.BulletEmmiterObj.state);
            Assert.False(g.BulletEmmiterObj.isBulletFired());
            Assert.Equal(0, g.getPenalty());
        }

        [Fact]
        public void FiringThroughTheTriggerCyclesShotByShotUntilTheEmptyMagazineHoldsTheSlideOpenForTheReload()
        {
            StartTT("firing");
            ttBulletEmmiter round = g.BulletEmmiterObj;
            BulletShell[] shells = round.bulletPoolObj.shells;
            // Worked count for a magazine of n: Charge leaves n - 1 in the magazine and one
            // chambered. Each shot fires the chambered round and chambers the next, so n shots
            // empty both magazine and chamber. The round chambered after the reload makes n + 1
            // heard.
            int ammo = g.magazineObj.MAX_AMMO;
            CockAndPullTheSlide();
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.Equal(ammo - 1, g.magazineObj.ammo_size);
            Assert.Equal(ttHammer.State.cocked, g.hammerObj.state);

            // the trigger held: the hammer falls, the firing pin fires the round; the slide throws the case out,
            // chambers the next round and cocks the hammer, and the disconnector keeps it from falling again
            Squeeze();
            Assert.True(Shot());
            Assert.True(g.slideObj.isFireBack);
            Frames(60);
            Assert.Same(shells[0].shellMesh, shells[0].GetComponent<MeshFilter>().mesh);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.False(round.isBulletFired());
            Assert.Equal(ammo - 2, g.magazineObj.ammo_size);
            Assert.Equal(ttHammer.State.cocked, g.hammerObj.state);
            Assert.False(g.slideObj.isFireBack);

            // let go and pulled again: the second shot
            g.triggerObj.onTouchUp();
            // Ten frames with the trigger let go before the next pull.
            Frames(10);
            Squeeze();
            Assert.True(Shot());
            Frames(60);
            Assert.Same(shells[1].shellMesh, shells[1].GetComponent<MeshFilter>().mesh);
            Assert.Equal(ammo - 3, g.magazineObj.ammo_size);

            // and so on until the magazine is dry: after the last shot the slide stop, pushed up by the empty magazine,
            // holds the slide open on an empty chamber, the hammer cocked
            for (int shot = 3; shot <= ammo; shot++)
            {
                g.triggerObj.onTouchUp();
                Frames(10);
                Squeeze();
                Assert.True(Shot());
                Frames(60);
            }
            g.triggerObj.onTouchUp();
            Frames(10);
            Assert.Equal(0, g.magazineObj.ammo_size);
            Assert.Equal(ttSlideStop.State.pushed_by_mag, g.slideStopObj.state);
            Assert.Equal(ttSlide.State.attached_stoper, g.slideObj.state);
            Assert.Equal(g.slideObj.attachedStoperBounds.transform.position, g.slideObj.transform.position);
            Assert.Equal(BulletEmmiter.State.emmited, round.state);
            Assert.Equal(ttHammer.State.cocked, g.hammerObj.state);

            // the empty magazine drawn out and dropped on the box of rounds, the full one put back: the slide stays open
            // and the top round rises before the breech face
            Drag(g.magazineObj, Steps(20, -1, -1));
            Assert.Equal(ammo, g.magazineObj.ammo_size);
            Drag(g.magazineObj, Steps(2, 0, 1));
            Assert.Equal(ttMagazine.State.attached, g.magazineObj.state);
            Assert.Equal(ttSlide.State.attached_stoper, g.slideObj.state);
            Assert.Equal(BulletEmmiter.State.magazin, round.state);

            // the slide stop turned down by a finger: the slide closes on the next round, which the next pull fires
            Turn(g.slideStopObj, -5, 10);
            Frames(30);
            Assert.Equal(ttSlide.State.attached_with_barrel, g.slideObj.state);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.Equal(ammo - 1, g.magazineObj.ammo_size);
            Squeeze();
            Assert.True(Shot());
            Frames(60);
            // each shot's bullet passed the muzzle: every shot flashed and was heard
            Assert.Equal(ammo + 1, g.bulletFiredObj.FlameEmmiterObj.GetComponent<AudioSource>().played.Count);
        }

        [Fact]
        public void OutOfBatteryTheDisconnectorHoldsTheSearSoThatAPullFiresNothing()
        {
            StartTT("firing");
            ttBulletEmmiter round = g.BulletEmmiterObj;
            CockAndPullTheSlide();

            // a finger draws the slide back a little and holds it there while the trigger is pulled through
            Vector3 p = g.slideObj.transform.position;
            g.slideObj.onTouchDown(p, p, 1);
            // Two draws of 0.02, then one frame held still.
            foreach (float back in new[] { 0.02f, 0.02f, 0 })
            {
                p += Vector3.left * back;
                g.slideObj.onTouch(p);
                Frames(1);
            }
            // Unity's == on Vector3 compares within a small tolerance. The slide sits 0.03 to the
            // left, though the touch moved 0.04.
            Assert.True(g.slideObj.transform.position == Vector3.left * 0.03f);
            Squeeze();
            Frames(60);
            Assert.Equal(ttHammer.State.cocked, g.hammerObj.state);

            // let go, the slide closes and nothing fires
            g.slideObj.onTouchUp();
            Frames(30);
            Assert.Equal(ttHammer.State.cocked, g.hammerObj.state);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.False(round.isBulletFired());
            Assert.Equal(g.magazineObj.MAX_AMMO - 1, g.magazineObj.ammo_size);

            // in battery, the trigger let go and pulled again fires
            g.triggerObj.onTouchUp();
            Frames(10);
            Squeeze();
            Assert.True(Shot());
        }

        [Fact]
        public void EachTutorialShowsItsStepsToItsClosingText()
        {
            StartTT("tutorial_detach");
            Assert.Equal(i18nController.TT_Tutor_dis[0], g.guiCtrl.txtTutorHelp.text);
            Strip();
            Assert.Equal(i18nController.TT_Tutor_dis[8], g.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, g.gameState);

            // A new process between the two tutorials.
            NewProcess();
            StartTT("tutorial_attach");
            Assert.Equal(i18nController.TT_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);
            Assemble();
            Assert.Equal(i18nController.TT_Tutor_ass[7], g.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, g.gameState);
        }
    }
}
