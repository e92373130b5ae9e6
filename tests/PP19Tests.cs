using Assets.Scripts;
using UnityEngine;
using Xunit;
using static WeaponFieldStrip.Tests.AKTests;

namespace WeaponFieldStrip.Tests
{
    public class PP19Tests : GameTest
    {
        pp19GameCtrl pp;
        ak74_USM usm;

        // the PP-19's scene as the player lays it out; a finger's click on the frame starts the clock
        void StartPP19(string mode)
        {
            pp = (pp19GameCtrl)Start("pp19", mode);
            usm = pp.ak74USMObj;
            ControlsTests.Click(pp.pp19Rama.transform.position);
            Assert.Equal(GameController.GameState.playing, pp.gameState);
        }

        /// <summary>
        /// Selector angles in degrees about the y axis, as Select hands them to Turn: Single at 0,
        /// Automatic at 20, Safe at 40.
        /// </summary>
        const float Single = 0, Automatic = 20, Safe = 40;

        // a finger turns the selector from where it stands to the setting's angle, an arc about its pivot
        void Select(float angle)
        {
            Do(Turn(usm.ak74SelectorObj, new Vector3(0, angle, 0)));
        }

        // the slide pulled back as far as it goes and let go
        void Pull()
        {
            Down(pp.pp19SliderObj);
            Move(back * 2);
            Up();
        }

        // the selector off safety, the slide pulled back and let go: the chambered round thrown out or the next
        // one chambered, the hammer cocked
        void Charge()
        {
            // The selector goes off Safe first. On Safe the slide stops short of the magazine's
            // top round, so the pull would chamber nothing and throw nothing out.
            Select(Automatic);
            Pull();
        }

        // PP19_Tutor_dis, each step by a finger: the magazine, the chamber check and the control click (the trigger pulled
        // back to its stop), the flash arrestor, the cover, the spring, the slide, the hand guard
        void Strip()
        {
            // The magazine comes off before anything else. Taking the flash arrestor off first
            // costs 0.5 penalty, as AStepOutOfOrderCostsThePenalty shows.
            TakeOffMagazine();
            // The chamber check comes before the control click, in the tutorial's order.
            Charge();
            Down(usm.ak74TriggerObj);
            Twist(-30);
            Up();
            PullOffMuzzle(pp.pp19MuzzleObj);
            // the cover turned up off its latch to its stop (the finger on round past it), drawn down and back off its seat
            Down(pp.pp19RecieverCloserObj);
            Twist(-60);
            Move(down * 1.2f);
            Move(back);
            Up();
            // the spring pushed forward out of its seat, lifted and drawn back off its way
            Down(pp.pp19RecoilObj);
            Move(ahead * 1.5f);
            Move(up * 0.4f);
            Move((back + up) * 1.4f);
            Up();
            // the slide drawn back to its guide's end and lifted off back
            Down(pp.pp19SliderObj);
            Move(back * 2);
            Move((back + up) * 1.4f);
            Up();
            // the hand guard drawn forward and aside
            Down(pp.pp19HandGuardObj);
            Move((ahead + up) * 1.4f);
            Up();
        }

        // the magazine turned forward off its latch (the finger on past its stop) and drawn out down; carried from where it
        // lies to the well, pushed in and turned back onto its latch
        void TakeOffMagazine()
        {
            Down(pp.pp19MagazineObj);
            Twist(60);
            Move((ahead + down) * 1.1f);
            Up();
        }

        void PutOnMagazine()
        {
            Down(pp.pp19MagazineObj);
            // The magazine is carried back to where it lay before it came off, then pushed up into
            // the well. The turn back onto the latch is 30 degrees, against the 60 it took to turn
            // it off.
            MoveTo(pp.pp19MagazineObj.predetachedBounds.transform.position);
            Move((back + up) * 1.4f);
            Twist(-30);
            Up();
        }

        // the flash arrestor (or the silencer) drawn forward off the muzzle
        static void PullOffMuzzle(pp19Muzzle muzzle)
        {
            Down(muzzle);
            Move(ahead * 1.5f);
            Up();
        }

        // a finger carries the loose part to the point (in two halves: steps of a fifth at most) and moves it along each way
        // in turn
        static void PutOn(DetailController part, Vector3 at, params Vector3[] ways)
        {
            Down(part);
            MoveTo(Vector3.Lerp(part.transform.position, at, 0.5f));
            MoveTo(at);
            foreach (Vector3 way in ways) Move(way);
            Up();
        }

        [Fact]
        public void TheStripInTheTutorialsOrderEndsInAWinWithARecord()
        {
            StartPP19("detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, pp.gameState);
            Assert.Equal(0, pp.getPenalty());
            Assert.True(pp.guiCtrl.txtNewRecord.enabled);
            Assert.True(pp.getRoundTimer() > 0);
            Assert.Equal(pp.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pp19).disassembling);
        }

        // PP19_Tutor_ass, each loose part carried by a finger from where it lies: the hand guard to its way's forward end and
        // pushed back on; the slide to its guide's end and pushed forward on; the spring to its way's start and pushed in
        // (let go, it springs home); the cover to its seat, pushed forward and turned down onto its latch; the control
        // click and safe; the flash arrestor; the magazine
        void Assemble()
        {
            // TTTests.End gives the bounds' first child, here the forward end of the hand guard's
            // way.
            PutOn(pp.pp19HandGuardObj, TTTests.End(pp.pp19HandGuardObj.predetachedBounds), (back + down) * 1.1f);
            PutOn(pp.pp19SliderObj, TTTests.End(pp.pp19SliderObj.predetachedBounds), ahead * 2, (ahead + down) * 1.2f);
            // The spring goes to its preattached bounds, the start of its way, not to where it lay
            // before coming off.
            PutOn(pp.pp19RecoilObj, pp.pp19RecoilObj.preattachedBounds.transform.position, (ahead + down) * 1.4f);
            Down(pp.pp19RecieverCloserObj);
            MoveTo(pp.pp19RecieverCloserObj.predetachedBounds.transform.position);
            Move(ahead * 0.4f);
            Twist(60);
            Up();
            Down(usm.ak74TriggerObj);
            Twist(-30);
            Up();
            Select(Safe);
            PutOn(pp.pp19MuzzleObj, pp.pp19MuzzleObj.predetachedBounds.transform.position, back * 1.5f);
            PutOnMagazine();
        }

        [Fact]
        public void AStepOutOfOrderCostsThePenalty()
        {
            StartPP19("detaching");
            PullOffMuzzle(pp.pp19MuzzleObj);

            Assert.Equal(pp19Muzzle.State.detached, pp.pp19MuzzleObj.state);
            // A step out of order still takes the part off, adds 0.5 to the penalty, and lets the
            // round go on.
            Assert.Equal(0.5f, pp.getPenalty());
            Assert.Equal(GameController.GameState.playing, pp.gameState);
        }

        [Fact]
        public void AssemblyInOrderEndsInAWin()
        {
            StartPP19("attaching");
            Assemble();

            Assert.Equal(GameController.GameState.win, pp.gameState);
            Assert.Equal(0, pp.getPenalty());
            Assert.Equal(pp.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pp19).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedResult()
        {
            StartPP19("detaching_attaching");
            Strip();
            // After the strip the combined mode turns to its second half, so the same round goes
            // on into the assembly. The win records one time for both halves.
            Assert.Equal(GameController.GameMode.detaching_attaching2, pp.gameMode);
            Assemble();

            Assert.Equal(GameController.GameState.win, pp.gameState);
            Assert.Equal(pp.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pp19).disassembling_assembling);
        }

        // the trigger pulled back, five degrees a frame, until the shot is heard, then let go; returns whether the muzzle flashed
        bool Shoot()
        {
            FlameEmmiter flame = pp.pp19BulletFiredObj.FlameEmmiterObj;
            AudioSource sound = flame.GetComponent<AudioSource>();
            int shots = sound.played.Count;
            Down(usm.ak74TriggerObj);
            // At most six turns of five degrees, 30 in all, the same as the control click. The
            // loop stops at the first turn that is heard.
            for (int i = 0; i < 6 && sound.played.Count == shots; i++) Twist(-5);
            // Then up to 20 more frames, for a shot that comes after the trigger has stopped
            // turning.
            for (int i = 0; i < 20 && sound.played.Count == shots; i++) Frames(1);
            // The flash is read right after the shot, before Up lets twenty more frames pass.
            bool flash = flame.LightObj.activeSelf;
            Up(20);
            // Exactly one shot per call: a pull that fires nothing, or fires twice, fails here.
            Assert.Equal(shots + 1, sound.played.Count);
            return flash;
        }

        // the trigger pulled back to its stop and held for the frames, then let go; returns the shots heard
        int Hold(int frames)
        {
            AudioSource sound = pp.pp19BulletFiredObj.FlameEmmiterObj.GetComponent<AudioSource>();
            int shots = sound.played.Count;
            Down(usm.ak74TriggerObj);
            Twist(-30);
            Frames(frames);
            Up(20);
            return sound.played.Count - shots;
        }

        [Fact]
        public void SafeHoldsSingleFiresOnceAPullAutomaticFiresTheMagazineDryAndTheReloadedMagazineFiresOn()
        {
            StartPP19("firing");
            pp19MagazineBullets rounds = pp.pp19MagazineObj.pp19MagazineBulletsObj;
            Assert.Equal(64, rounds.ammo_size);
            Charge();
            Assert.Equal(BulletEmmiter.State.zatvor, pp.pp19BulletEmmiterObj.state);
            Assert.Equal(63, rounds.ammo_size);

            // on safe the slide stops short of the magazine's top round: the chambered round stays, the trigger is blocked
            Select(Safe);
            Pull();
            Assert.Equal(BulletEmmiter.State.zatvor, pp.pp19BulletEmmiterObj.state);
            Assert.Equal(63, rounds.ammo_size);
            // Held for 50 frames on Safe, and not a shot.
            Assert.Equal(0, Hold(50));

            // single: the held trigger fires once, a second pull once more
            Select(Single);
            Assert.Equal(1, Hold(100));
            Assert.Equal(1, Hold(100));

            // automatic: the held trigger fires on until the magazine is dry, each shot loud and its case thrown out
            Select(Automatic);
            // Worked count: 64 in the magazine. Charge chambers one, leaving 63. The two single
            // shots each fire the chambered round and chamber the next, leaving 61 with one
            // chambered. Automatic then fires those 62 and leaves the chamber empty.
            Assert.Equal(62, Hold(400));
            Assert.Equal(0, rounds.ammo_size);
            Assert.Equal(BulletEmmiter.State.emmited, pp.pp19BulletEmmiterObj.state);
            pp19FlameEmmiter flame = (pp19FlameEmmiter)pp.pp19BulletFiredObj.FlameEmmiterObj;
            // With the flash arrestor on, every clip heard is the loud one.
            Assert.All(flame.GetComponent<AudioSource>().played, clip => Assert.Same(flame.NoizeFire, clip));
            BulletShell[] shells = pp.pp19BulletEmmiterObj.bulletPoolObj.shells;
            // The first two things thrown out show the case mesh, not a whole round.
            Assert.Same(shells[0].shellMesh, shells[0].GetComponent<MeshFilter>().mesh);
            Assert.Same(shells[1].shellMesh, shells[1].GetComponent<MeshFilter>().mesh);

            // the empty magazine turned off (let go by the weapon, it stays empty), dropped by a finger on its box of rounds
            // beside the weapon, and put back
            TakeOffMagazine();
            Assert.Equal(0, rounds.ammo_size);
            Down(pp.pp19MagazineObj);
            // Dropped on the box of rounds, the magazine is filled again to 64.
            Move(down * 2);
            Up();
            Assert.Equal(64, rounds.ammo_size);
            PutOnMagazine();
            Assert.Equal(pp19Magazine.State.attached, pp.pp19MagazineObj.state);
            Charge();
            Assert.Equal(63, rounds.ammo_size);
            Assert.True(Shoot());
        }

        [Fact]
        public void OnceUnlockedTheSilencerTakesTheFlashArrestorsPlaceAndFiresSilentAndDark()
        {
            StartPP19("firing");
            // The silencer and optics stay hidden until earned, and are checked again after a
            // fresh start.
            Assert.False(pp.pp19SilencerObj.gameObject.activeSelf);
            Assert.False(pp.pp19OpticsObj.gameObject.activeSelf);
            EarnTheAccessories();
            StartPP19("firing");
            Assert.True(pp.pp19SilencerObj.gameObject.activeSelf);
            Assert.True(pp.pp19OpticsObj.gameObject.activeSelf);

            // the optics turn from the collimator to the magnifier and back at a touch
            Down(pp.pp19OpticsObj);
            Up();
            Assert.Equal(pp19Optics.State.magnifier, pp.pp19OpticsObj.state);
            Down(pp.pp19OpticsObj);
            Up();
            Assert.Equal(pp19Optics.State.collimator, pp.pp19OpticsObj.state);

            // the silencer does not go on over the flash arrestor; once that is off, it does
            Vector3 muzzle = pp.pp19SilencerObj.predetachedBounds.transform.position;
            PutOn(pp.pp19SilencerObj, muzzle, back * 1.5f);
            // Put on over the flash arrestor, the silencer stays detached.
            Assert.Equal(pp19Muzzle.State.detached, pp.pp19SilencerObj.state);
            PullOffMuzzle(pp.pp19MuzzleObj);
            Assert.Equal(pp19Muzzle.State.detached, pp.pp19MuzzleObj.state);
            PutOn(pp.pp19SilencerObj, muzzle, back * 1.5f);
            Assert.Equal(pp19Muzzle.State.attached, pp.pp19SilencerObj.state);
            PutOn(pp.pp19MuzzleObj, pp.pp19MuzzleObj.predetachedBounds.transform.position, back * 1.5f);
            // With the silencer on, the flash arrestor does not go back on.
            Assert.Equal(pp19Muzzle.State.detached, pp.pp19MuzzleObj.state);

            Charge();
            // False means no flash with the silencer on. The single clip played is the silent one.
            Assert.False(Shoot());
            pp19FlameEmmiter flame = (pp19FlameEmmiter)pp.pp19BulletFiredObj.FlameEmmiterObj;
            Assert.Equal(new[] { flame.SilentFire }, flame.GetComponent<AudioSource>().played);
        }

        [Fact]
        public void TheTutorialOfTheStripShowsEachStepsTextToTheEnd()
        {
            StartPP19("tutorial_detach");
            Assert.Equal(i18nController.PP19_Tutor_dis[0], pp.guiCtrl.txtTutorHelp.text);
            Strip();

            // Index 7 is the text still showing at the win.
            Assert.Equal(i18nController.PP19_Tutor_dis[7], pp.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, pp.gameState);
        }

        [Fact]
        public void TheTutorialOfTheAssemblyShowsEachStepsTextToTheEnd()
        {
            StartPP19("tutorial_attach");
            Assert.Equal(i18nController.PP19_Tutor_ass[0], pp.guiCtrl.txtTutorHelp.text);
            Assemble();

            Assert.Equal(i18nController.PP19_Tutor_ass[7], pp.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, pp.gameState);
        }
    }
}
