using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using State = Assets.Scripts.GameController.GameState;

namespace WeaponFieldStrip.Tests
{
    public class VSSTests : GameTest
    {
        VSSGameController g;
        DetailController held;
        Vector3 touch;

        /// <summary>
        /// The SR3M's controller is cast to VSSGameController as well, so only the is-check tells
        /// the two weapons apart.
        /// </summary>
        bool VSS { get { return !(g is SR3MGameController); } }

        static PrefsController.CurrentWeapon Weapon(string name)
        {
            // Enum.Parse is case-sensitive here. The names in InlineData must match the enum's
            // members as written, or it throws.
            return (PrefsController.CurrentWeapon)System.Enum.Parse(typeof(PrefsController.CurrentWeapon), name);
        }

        // the weapon started in the mode and left alone for two seconds: nothing moves or counts by itself
        void StartVSS(string weapon, string mode)
        {
            g = (VSSGameController)Start(weapon, mode);
            Host.Press("pause");
            Host.Press("resume");
            Frames(100);
            Assert.Equal(0, g.progress_step);
            Assert.Equal(0, g.getPenalty());
            Assert.Equal(0, g.Udarnik.FireCount);
        }

        // a finger down on a part that the game lets be touched (on the Touching layer), a little ahead of its pivot:
        // the part's own touch handlers, as MultiTouchController calls them on the part that its ray hits (here the
        // parts overlap, so the ray cannot tell them apart)
        void Down(DetailController part)
        {
            // A part the game would not let be touched fails here, instead of being moved anyway.
            Assert.Equal(LayerMask.NameToLayer("Touching"), part.gameObject.layer);
            held = part;
            // The touch starts one unit along the part's forward, giving Turn an arm off the
            // pivot. A touch at the pivot itself would not move as the turn runs.
            touch = part.transform.position + part.transform.forward;
            part.onTouchDown(touch, touch, 1);
        }

        // the finger moved by the distance, a tenth a frame
        void Move(Vector3 by)
        {
            for (int i = 0; i < 10; i++)
            {
                // A tenth a frame for ten frames: back * 2 moves the touch 0.2 a frame.
                touch += by / 10;
                held.onTouch(touch);
                Frames(1);
            }
        }

        // the finger turned about the part's pivot by the angle, five degrees a frame
        void Turn(float angle)
        {
            Vector3 pivot = held.getPivot();
            Vector3 arm = touch - pivot;
            // Only whole five-degree steps, each turning the arm taken at Down by 5i degrees. So
            // -90 takes 18 frames, 10 takes 2, and an angle under 5 takes none.
            for (int i = 1; i <= Mathf.Abs(angle) / 5; i++)
            {
                touch = pivot + Quaternion.Euler(0, System.Math.Sign(angle) * 5 * i, 0) * arm;
                held.onTouch(touch);
                Frames(1);
            }
        }

        void Up()
        {
            held.onTouchUp();
            // Twenty frames for the part to settle after it is let go.
            Frames(20);
        }

        void Drag(DetailController part, Vector3 by)
        {
            Down(part);
            Move(by);
            Up();
        }

        void Twist(DetailController part, float angle)
        {
            Down(part);
            Turn(angle);
            Up();
        }

        /// <summary>
        /// Directions in world axes: back along +x, ahead along -x, up along +z, down along -z.
        /// </summary>
        static readonly Vector3 back = Vector3.right, ahead = Vector3.left, up = Vector3.forward, down = Vector3.back;

        // the carrier drawn back to the end of its travel and let go
        void Charge()
        {
            Drag(g.ZatvornayaRama, back);
        }

        // the trigger pulled, held for the frames, and let go
        void Pull(int frames = 20)
        {
            Down(g.Kryuchok);
            Move(ahead * 0.3f);
            Frames(frames);
            Up();
        }

        // the strip in the order of VSS_Tutor_dis (SR3M_Tutor_dis has no optics or silencer, and keeps its butt)
        void Strip()
        {
            Twist(g.Magazin, 10);
            // The safety goes off before the carrier is drawn. On safe, the carrier and the
            // trigger do nothing, as the firing test shows.
            Twist(g.Predohranitel, -90);
            Charge();
            Pull();
            if (VSS) Drag(g.PSO, back * 2);
            if (VSS) Drag(g.Glushak, ahead * 2);
            Twist(g.Krishka, -10);
            Down(g.PrujinaVozvrat);
            Move(ahead + up);
            Move((back + up) * 2);
            Up();
            Down(g.PrujinaBoevaya);
            Move(ahead + up);
            Move((back + up) * 2);
            Up();
            Drag(g.Udarnik, (back + up) * 2);
            Drag(g.ZatvornayaRama, (back + up) * 2);
            Drag(g.Zatvor, back);
            if (VSS) Drag(g.Cevio, ahead * 2); else Drag(g.Cevio, up * 2);
            Drag(g.GazTube, back * 2);
            if (VSS) Drag(g.Priklad, back * 2);
        }

        // the assembly in the order of VSS_Tutor_ass (SR3M_Tutor_ass)
        void Assemble()
        {
            if (VSS) Drag(g.Priklad, ahead * 2);
            Drag(g.GazTube, ahead * 2);
            if (VSS) Drag(g.Cevio, back * 2); else Drag(g.Cevio, down * 2);
            Down(g.Zatvor);
            Move(back * 0.5f);
            Move(ahead * 2);
            Up();
            Down(g.ZatvornayaRama);
            Move(back);
            Move((ahead + down) * 3);
            Up();
            Drag(g.Udarnik, ahead + down);
            Down(g.PrujinaBoevaya);
            Move(back);
            Move((ahead + down) * 2);
            Up();
            Down(g.PrujinaVozvrat);
            Move(back);
            Move((ahead + down) * 2);
            Up();
            Down(g.Krishka);
            Move(ahead * 2);
            Turn(30);
            Up();
            Twist(g.Predohranitel, 90);
            if (VSS) Drag(g.Glushak, back * 2);
            if (VSS) Drag(g.PSO, ahead * 2);
            Down(g.Magazin);
            Move(ahead);
            Move((back + up) * 2);
            Turn(-30);
            Up();
        }

        [Theory]
        [InlineData("vss", "detaching")]
        [InlineData("sr3m", "detaching")]
        [InlineData("vss", "tutorial_detach")]
        [InlineData("sr3m", "tutorial_detach")]
        public void TheStripInTheTutorialsOrderWins(string weapon, string mode)
        {
            StartVSS(weapon, mode);
            Strip();

            Assert.Equal(State.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            // Only the timed strip writes a result; the tutorial leaves it at 0.
            Assert.Equal(mode == "detaching" ? g.getRoundTimer() : 0, ResultsController.getResult(Weapon(weapon)).disassembling);
            // a step reported again by the part let go on the win neither wins again nor hides the notice
            Assert.Equal(mode == "detaching", g.guiCtrl.txtNewRecord.enabled && g.guiCtrl.txtNewRecord.gameObject.activeInHierarchy);
            if (mode == "tutorial_detach")
            {
                // The last text is index 13 for the VSS and 10 for the SR3M, which has fewer
                // steps.
                Assert.Equal(VSS ? i18nController.VSS_Tutor_dis[13] : i18nController.SR3M_Tutor_dis[10], g.guiCtrl.txtTutorHelp.text);
            }
        }

        [Theory]
        [InlineData("vss", "attaching")]
        [InlineData("sr3m", "attaching")]
        [InlineData("vss", "tutorial_attach")]
        [InlineData("sr3m", "tutorial_attach")]
        public void TheAssemblyInTheTutorialsOrderWins(string weapon, string mode)
        {
            StartVSS(weapon, mode);
            Assemble();

            Assert.Equal(State.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            if (mode == "tutorial_attach")
            {
                Assert.Equal(VSS ? i18nController.VSS_Tutor_ass[13] : i18nController.SR3M_Tutor_ass[10], g.guiCtrl.txtTutorHelp.text);
            }
        }

        [Theory]
        [InlineData("vss")]
        [InlineData("sr3m")]
        public void StripAndAssemblyRecordTheCombinedTime(string weapon)
        {
            StartVSS(weapon, "detaching_attaching");
            Strip();
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Assemble();

            Assert.Equal(State.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(Weapon(weapon)).disassembling_assembling);
        }

        [Fact]
        public void TakingOffTheOpticsBeforeTheMagazineCostsThePenalty()
        {
            StartVSS("vss", "detaching");
            Drag(g.PSO, back * 2);

            Assert.Equal(VSSPSO.State.detached, g.PSO.state);
            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(State.playing, g.gameState);
        }

        // the trigger and the carrier do nothing with the safety on; then safety off, the carrier drawn, and the trigger pulled twice on single fire:
        // each shot throws out its case and chambers the next round
        [Fact]
        public void FiringThroughTheTriggerChambersAndFiresTheNextRound()
        {
            StartVSS("vss", "firing");
            // The firing scene starts with an empty chamber and 20 rounds in the magazine.
            Assert.Equal(BulletEmmiter.State.emmited, g.BulletEmmiter.state);
            Assert.Equal(20, g.Magazin.ammo_size);

            // On safe, pulling the trigger and drawing the carrier fire nothing and chamber
            // nothing.
            Pull();
            Charge();
            Assert.Equal(0, g.Udarnik.FireCount);
            Assert.Equal(BulletEmmiter.State.emmited, g.BulletEmmiter.state);

            Twist(g.Predohranitel, -90);
            Charge();
            Assert.Equal(VSSUdarnik.State.vzvod, g.Udarnik.state);
            Assert.Equal(BulletEmmiter.State.zatvor, g.BulletEmmiter.state);
            Assert.Equal(19, g.Magazin.ammo_size);
            // A hundred frames cocked, and nothing fires by itself.
            Frames(100);
            Assert.Equal(0, g.Udarnik.FireCount);

            Down(g.Perevodchik);
            Up();
            Pull();
            Assert.Equal(1, g.Udarnik.FireCount);
            Pull();
            Assert.Equal(2, g.Udarnik.FireCount);
            // Two shots from 19 leave 17, with one more chambered.
            Assert.Equal(17, g.Magazin.ammo_size);
            Assert.Equal(BulletEmmiter.State.zatvor, g.BulletEmmiter.state);
            Assert.Equal(VSSUdarnik.State.vzvod, g.Udarnik.state);
            BulletShell[] cases = g.BulletEmmiter.bulletPoolObj.shells;
            Assert.Same(cases[1].shellMesh, cases[1].GetComponent<MeshFilter>().mesh);

            // fired dry, the magazine off (let go by its seat, it lies there empty) and dropped on the box of rounds,
            // back on: charged, it fires again
            for (int i = 0; i < 18; i++) Pull();
            Assert.Equal(20, g.Udarnik.FireCount);
            Assert.Equal(0, g.Magazin.ammo_size);
            Assert.Equal(BulletEmmiter.State.emmited, g.BulletEmmiter.state);
            Twist(g.Magazin, 10);
            Assert.Equal(VSSMagazin.State.detached, g.Magazin.state);
            Assert.Equal(0, g.Magazin.ammo_size);
            // Drawn back onto the box of rounds, the magazine is filled to 20.
            Drag(g.Magazin, back);
            Assert.Equal(20, g.Magazin.ammo_size);
            Down(g.Magazin);
            Move(ahead);
            Move((back + up) * 2);
            Turn(-30);
            Up();
            Charge();
            Assert.Equal(BulletEmmiter.State.zatvor, g.BulletEmmiter.state);
            Pull();
            // Charge chambers one, leaving 19; the shot chambers the next, leaving 18. That makes
            // 21 fired in all.
            Assert.Equal(21, g.Udarnik.FireCount);
            Assert.Equal(18, g.Magazin.ammo_size);
        }

        [Fact]
        public void TheSR3MOpticsAndSilencerComeWithTheirAchievementToFiringAndTheSilencerComesOff()
        {
            StartVSS("sr3m", "firing");
            Assert.False(g.PSO.gameObject.activeSelf);
            Assert.False(g.Glushak.gameObject.activeSelf);

            EarnTheAccessories();
            StartVSS("sr3m", "firing");
            Assert.True(g.PSO.gameObject.activeSelf);
            Assert.True(g.Glushak.gameObject.activeSelf);
            SR3MFlameEmmiter flame = (SR3MFlameEmmiter)g.BulletEmmiter.FlameEmmiterObj;
            Down(g.Perevodchik);
            Up();
            Twist(g.Predohranitel, -90);
            Charge();
            Pull();
            // With the silencer on, the clip is the silent one. Once it is off, the next shot is
            // loud.
            Assert.Same(flame.SilentFire, flame.GetComponent<AudioSource>().clip);

            Drag(g.Glushak, ahead * 2);
            Assert.Equal(VSSGlushak.State.detached, g.Glushak.state);
            Pull();
            Assert.Equal(2, g.Udarnik.FireCount);
            Assert.Same(flame.NoizeFire, flame.GetComponent<AudioSource>().clip);

            NewProcess();
            StartVSS("sr3m", "detaching");
            Assert.False(g.PSO.gameObject.activeSelf);
        }
    }
}
