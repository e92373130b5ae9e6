using Assets.Scripts;
using UnityEngine;
using Xunit;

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

        // a finger put on the part at its position + from, moved by each move a frame, then lifted
        static void Touch(DetailController part, Vector3 from, params Vector3[] moves)
        {
            Vector3 t = part.transform.position + from;
            part.onTouchDown(t, part.transform.position, 1);
            foreach (Vector3 m in moves)
            {
                t += m;
                part.onTouch(t);
                Frames(1);
            }
            part.onTouchUp();
        }

        static void Put(DetailController part, Vector3 position, params Vector3[] moves)
        {
            part.transform.position = position;
            Touch(part, Vector3.zero, moves);
        }

        const float Single = 0, Automatic = 20, Safe = 40;

        // the selector turned by a finger to the setting's angle
        void Select(float angle)
        {
            Touch(usm.ak74SelectorObj, Vector3.zero, new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), 0, Mathf.Cos(angle * Mathf.Deg2Rad)), Vector3.zero);
        }

        // the slide pulled back as far as it goes and let go
        void Pull()
        {
            Touch(pp.pp19SliderObj, Vector3.zero, new Vector3(1, 0, 0), new Vector3(1, 0, 0));
            Frames(3);
        }

        // the selector off safety, the slide pulled back and let go: the chambered round thrown out or the next
        // one chambered, the hammer cocked
        void Charge()
        {
            Select(Automatic);
            Pull();
        }

        // PP19_Tutor_dis: the magazine, the chamber check and the control click, the flash arrestor, the cover, the
        // spring, the slide, the hand guard
        void Strip()
        {
            Touch(pp.pp19MagazineObj, new Vector3(1, 0, 0), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            Charge();
            Touch(usm.ak74TriggerObj, new Vector3(1, 0, 0), new Vector3(-1, 0, 1), Vector3.zero);
            Touch(pp.pp19MuzzleObj, Vector3.zero, new Vector3(-1, 0, 0), new Vector3(-1, 0, 0));
            Touch(pp.pp19RecieverCloserObj, new Vector3(0, 0, -1), new Vector3(1, 0, 1));
            Touch(pp.pp19RecoilObj, Vector3.zero, new Vector3(-1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 0));
            Touch(pp.pp19SliderObj, Vector3.zero, new Vector3(1, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 1));
            Touch(pp.pp19HandGuardObj, Vector3.zero, new Vector3(-1, 0, 1), new Vector3(-1, 0, 1));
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

        void Assemble()
        {
            Put(pp.pp19HandGuardObj, pp.pp19HandGuardObj.predetachedBounds.transform.GetChild(0).position, new Vector3(1, 0, -1), new Vector3(1, 0, -1));
            Put(pp.pp19SliderObj, pp.pp19SliderObj.predetachedBounds.transform.GetChild(0).position, new Vector3(-1, 0, -1), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            Touch(pp.pp19RecoilObj, Vector3.zero, new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            Frames(4);
            Put(pp.pp19RecieverCloserObj, pp.pp19RecieverCloserObj.predetachedBounds.transform.position, new Vector3(-1, 0, 0));
            Touch(pp.pp19RecieverCloserObj, new Vector3(0, 0, 1), new Vector3(1, 0, -1));
            Touch(usm.ak74TriggerObj, new Vector3(1, 0, 0), new Vector3(-1, 0, 1), Vector3.zero);
            Frames(3);
            Touch(usm.ak74SelectorObj, Vector3.zero, new Vector3(1, 0, 0), Vector3.zero);
            Put(pp.pp19MuzzleObj, pp.pp19MuzzleObj.predetachedBounds.transform.position, new Vector3(1, 0, 0), new Vector3(1, 0, 0));
            Put(pp.pp19MagazineObj, pp.pp19MagazineObj.predetachedBounds.transform.position, Vector3.zero, Vector3.zero, Vector3.zero, new Vector3(1, 0, 1), new Vector3(1, 0, -2), new Vector3(0, 0, 2));
        }

        [Fact]
        public void AStepOutOfOrderCostsThePenalty()
        {
            StartPP19("detaching");
            Touch(pp.pp19MuzzleObj, Vector3.zero, new Vector3(-1, 0, 0), new Vector3(-1, 0, 0));

            Assert.Equal(pp19Muzzle.State.detached, pp.pp19MuzzleObj.state);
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
            Assert.Equal(GameController.GameMode.detaching_attaching2, pp.gameMode);
            Assemble();

            Assert.Equal(GameController.GameState.win, pp.gameState);
            Assert.Equal(pp.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.pp19).disassembling_assembling);
        }

        // the trigger pulled until the shot is heard, then let go; returns whether the muzzle flashed
        bool Shoot()
        {
            FlameEmmiter flame = pp.pp19BulletFiredObj.FlameEmmiterObj;
            AudioSource sound = flame.GetComponent<AudioSource>();
            int shots = sound.played.Count;
            ak74_trigger trigger = usm.ak74TriggerObj;
            trigger.onTouchDown(trigger.transform.position + new Vector3(1, 0, 0), trigger.transform.position, 1);
            trigger.onTouch(trigger.transform.position + new Vector3(0, 0, 1));
            for (int i = 0; i < 20 && sound.played.Count == shots; i++) Frames(1);
            bool flash = flame.LightObj.activeSelf;
            trigger.onTouchUp();
            Frames(20);
            Assert.Equal(shots + 1, sound.played.Count);
            return flash;
        }

        // the trigger pulled and held for the frames, then let go; returns the shots heard
        int Hold(int frames)
        {
            AudioSource sound = pp.pp19BulletFiredObj.FlameEmmiterObj.GetComponent<AudioSource>();
            int shots = sound.played.Count;
            ak74_trigger trigger = usm.ak74TriggerObj;
            trigger.onTouchDown(trigger.transform.position + new Vector3(1, 0, 0), trigger.transform.position, 1);
            trigger.onTouch(trigger.transform.position + new Vector3(0, 0, 1));
            Frames(frames);
            trigger.onTouchUp();
            Frames(20);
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
            Assert.Equal(0, Hold(50));

            // single: the held trigger fires once, a second pull once more
            Select(Single);
            Assert.Equal(1, Hold(100));
            Assert.Equal(1, Hold(100));

            // automatic: the held trigger fires on until the magazine is dry, each shot loud and its case thrown out
            Select(Automatic);
            Assert.Equal(62, Hold(400));
            Assert.Equal(0, rounds.ammo_size);
            Assert.Equal(BulletEmmiter.State.emmited, pp.pp19BulletEmmiterObj.state);
            pp19FlameEmmiter flame = (pp19FlameEmmiter)pp.pp19BulletFiredObj.FlameEmmiterObj;
            Assert.All(flame.GetComponent<AudioSource>().played, clip => Assert.Same(flame.NoizeFire, clip));
            BulletShell[] shells = pp.pp19BulletEmmiterObj.bulletPoolObj.shells;
            Assert.Same(shells[0].shellMesh, shells[0].GetComponent<MeshFilter>().mesh);
            Assert.Same(shells[1].shellMesh, shells[1].GetComponent<MeshFilter>().mesh);

            // the empty magazine turned off (let go by the weapon, it stays empty), dropped by a finger on its box of rounds
            // beside the weapon, and put back
            Touch(pp.pp19MagazineObj, new Vector3(1, 0, 0), new Vector3(-1, 0, -1), new Vector3(-1, 0, -1));
            Frames(1);
            Assert.Equal(0, rounds.ammo_size);
            Touch(pp.pp19MagazineObj, Vector3.zero, new Vector3(0, 0, -1), new Vector3(0, 0, -1), Vector3.zero);
            Frames(1);
            Assert.Equal(64, rounds.ammo_size);
            Touch(pp.pp19MagazineObj, Vector3.zero, new Vector3(1, 0, 1), new Vector3(1, 0, -2), new Vector3(0, 0, 2));
            Assert.Equal(pp19Magazine.State.attached, pp.pp19MagazineObj.state);
            Charge();
            Assert.Equal(63, rounds.ammo_size);
            Assert.True(Shoot());
        }

        [Fact]
        public void OnceUnlockedTheSilencerTakesTheFlashArrestorsPlaceAndFiresSilentAndDark()
        {
            StartPP19("firing");
            Assert.False(pp.pp19SilencerObj.gameObject.activeSelf);
            Assert.False(pp.pp19OpticsObj.gameObject.activeSelf);
            EarnTheAccessories();
            StartPP19("firing");
            Assert.True(pp.pp19SilencerObj.gameObject.activeSelf);
            Assert.True(pp.pp19OpticsObj.gameObject.activeSelf);

            // the optics turn from the collimator to the magnifier and back at a touch
            Touch(pp.pp19OpticsObj, Vector3.zero);
            Assert.Equal(pp19Optics.State.magnifier, pp.pp19OpticsObj.state);
            Touch(pp.pp19OpticsObj, Vector3.zero);
            Assert.Equal(pp19Optics.State.collimator, pp.pp19OpticsObj.state);

            // the silencer does not go on over the flash arrestor; once that is off, it does
            Vector3 muzzle = pp.pp19SilencerObj.predetachedBounds.transform.position;
            Put(pp.pp19SilencerObj, muzzle, new Vector3(1, 0, 0), new Vector3(1, 0, 0));
            Assert.Equal(pp19Muzzle.State.detached, pp.pp19SilencerObj.state);
            Touch(pp.pp19MuzzleObj, Vector3.zero, new Vector3(-1, 0, 0), new Vector3(-1, 0, 0));
            Assert.Equal(pp19Muzzle.State.detached, pp.pp19MuzzleObj.state);
            Put(pp.pp19SilencerObj, muzzle, new Vector3(1, 0, 0), new Vector3(1, 0, 0));
            Assert.Equal(pp19Muzzle.State.attached, pp.pp19SilencerObj.state);
            Put(pp.pp19MuzzleObj, pp.pp19MuzzleObj.predetachedBounds.transform.position, new Vector3(1, 0, 0), new Vector3(1, 0, 0));
            Assert.Equal(pp19Muzzle.State.detached, pp.pp19MuzzleObj.state);

            Charge();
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
