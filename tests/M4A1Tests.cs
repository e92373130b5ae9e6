using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class M4A1Tests : GameTest
    {
        // each step of M4A1_Tutor_dis, as a finger does it
        static readonly Action<m4a1GameController>[] StripSteps =
        {
            // the magazine catch pressed, the magazine drawn out
            g => { Press(g.ZashyolkaMagObj); Drag(g.MagazinObj, Vector3.right); },
            // the charging handle pulled and let go (the round thrown out), the trigger pulled and let go
            g => { Drag(g.RychagObj, Vector3.right); Frames(10); PullTrigger(g.KryuchokObj); g.KryuchokObj.onTouchUp(); Frames(5); },
            // the rear pin pushed out, the lower swung open
            g => { Press(g.BackPin); Drag(g.LowerObj, Vector3.back, 10, Vector3.right); Frames(10); },
            // the spring drawn out
            g => Drag(g.SpringDampferObj, Vector3.back * 1.2f),
            // the handle draws the carrier back out of its way, the carrier is turned, the handle draws it out
            g =>
            {
                // The handle draws the carrier back, out of the way of its turn.
                Drag(g.RychagObj, new Vector3(2.5f, 0, -0.5f));
                // Turned with the finger one unit right of the carrier; it must reach the
                // predetached state before the handle can draw it out.
                Drag(g.ZatvornayaRamaObj, new Vector3(0.2f, 0, -1), 10, Vector3.right);
                Assert.Equal(m4a1ZatvornayaRama.State.predetached, g.ZatvornayaRamaObj.state);
                Drag(g.RychagObj, new Vector3(1.5f, 0, -0.3f));
            },
            // the firing pin drawn out
            g => Drag(g.UdarnikObj, Vector3.right),
            // the cam pin drawn out, then the bolt
            g => { Drag(g.ZatvorPinObj, Vector3.forward * 0.6f); Drag(g.ZatvorObj, Vector3.left * 1.5f); },
        };

        // each step of M4A1_Tutor_ass
        static readonly Action<m4a1GameController>[] AssembleSteps =
        {
            // the bolt into its place, the cam pin into the bolt
            g => { Drag(g.ZatvorObj, Vector3.right * 1.5f); Drag(g.ZatvorPinObj, Vector3.back * 0.6f); },
            // the firing pin in
            g => Drag(g.UdarnikObj, Vector3.left),
            // the handle in along its way, then the carrier, turned on the way
            g =>
            {
                // The handle is run right and then further back left, so it ends 0.2 left of where
                // it started.
                Drag(g.RychagObj, Vector3.right * 3.4f);
                Drag(g.RychagObj, Vector3.left * 3.6f);
                Drag(g.ZatvornayaRamaObj, Vector3.right * 3.4f);
                // The carrier goes in, back part way, is turned, and then pushed the rest of the
                // way.
                Drag(g.ZatvornayaRamaObj, Vector3.left * 1.5f);
                Drag(g.ZatvornayaRamaObj, new Vector3(-0.2f, 0, 1), 10, Vector3.right);
                Drag(g.ZatvornayaRamaObj, Vector3.left * 2.2f);
            },
            // the spring in, over its way in
            g => Drag(g.SpringDampferObj, new Vector3(0.3f, 0, 1.2f)),
            // the lower swung shut
            g => Drag(g.LowerObj, Vector3.forward, 10, Vector3.right),
            // the rear pin pushed in
            g => Press(g.BackPin),
            // a magazine in, up into its well
            g => { Drag(g.MagazinObj, Vector3.forward * 2); Drag(g.MagazinObj, Vector3.left); },
        };

        public M4A1Tests()
        {
            m4a1GameController.wasJamed = false;
        }

        static m4a1GameController Play(string mode)
        {
            m4a1GameController g = (m4a1GameController)Start("m4a1", mode);
            // Paused and resumed through the host's buttons by name before any step.
            Host.Press("pause");
            Host.Press("resume");
            Frames(25);
            return g;
        }

        static void Run(m4a1GameController g, Action<m4a1GameController>[] steps)
        {
            for (int i = 0; i < steps.Length; i++)
            {
                // Every step must advance progress by exactly one, so a step that does nothing
                // fails at the next step instead of at the end.
                Assert.Equal(i, g.progress_step);
                steps[i](g);
                Frames(5);
            }
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecord()
        {
            m4a1GameController g = Play("detaching");
            Run(g, StripSteps);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.True(g.guiCtrl.txtNewRecord.enabled);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.m4a1).disassembling);
            Assert.True(g.getRoundTimer() > 0);
        }

        [Fact]
        public void AStepOutOfOrderCostsThePenalty()
        {
            m4a1GameController g = Play("detaching");
            // The third strip step done first is out of order: it costs 0.5, and play goes on.
            StripSteps[2](g);

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        [Fact]
        public void AssemblyInTheTutorialsOrderWins()
        {
            m4a1GameController g = Play("attaching");
            Run(g, AssembleSteps);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_attached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedResult()
        {
            m4a1GameController g = Play("detaching_attaching");
            Run(g, StripSteps);
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Run(g, AssembleSteps);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.m4a1).disassembling_assembling);
            // The combined mode saves only the combined time; the strip time in this test's fresh
            // prefs file stays zero.
            Assert.Equal(0, ResultsController.getResult(PrefsController.CurrentWeapon.m4a1).disassembling);
        }

        // a finger on the part: down where the part is, moved by `by` over `steps` frames, then lifted
        // (or, to turn it, at `grip` from it)
        static void Drag(DetailController part, Vector3 by, int steps = 10, Vector3 grip = default)
        {
            // With no grip given, the touch is at the part's own position.
            Vector3 at = part.transform.position + grip;
            part.onTouchDown(at, at, 1);
            for (int i = 1; i <= steps; i++)
            {
                // Straight-line steps: a move of one unit right over 10 frames adds 0.1 a frame,
                // and the last frame reaches the full offset.
                part.onTouch(at + by * i / steps);
                Frames(1);
            }
            part.onTouchUp();
            Frames(1);
        }

        // a finger pressing a button part and letting it go
        static void Press(DetailController part)
        {
            part.onTouchDown(part.transform.position, part.transform.position, 1);
            Frames(1);
            part.onTouchUp();
            Frames(1);
        }

        // the finger on the trigger's face pulls it back along its arc as far as it goes, and holds it
        static void PullTrigger(m4a1Kryuchok trigger)
        {
            AKTests.Down(trigger);
            // Turns by the difference between the trigger's unblocked angle and its current local
            // angle, so it stops at the unblocked angle.
            AKTests.Twist(trigger.unBlockedAngle.y - trigger.transform.localEulerAngles.y);
            Frames(5);
        }

        // the empty magazine out, a full one (the magazine's own reload) in, and the bolt catch released
        static void Reload(m4a1GameController g)
        {
            m4a1Magazin magazine = g.MagazinObj;
            Press(g.ZashyolkaMagObj);
            Drag(magazine, Vector3.right);
            Assert.Equal(m4a1Magazin.State.detached, magazine.state);
            // dropped on the box of rounds beside the weapon
            Drag(magazine, Vector3.back * 2);
            Assert.Equal(30, magazine.ammo_size);
            Drag(magazine, Vector3.forward * 2);
            Drag(magazine, Vector3.left);
            Assert.Equal(m4a1Magazin.State.attached, magazine.state);
            // With the magazine back in, the next round counts as in the magazine again.
            Assert.Equal(BulletEmmiter.State.magazin, g.BulletEmmiterObj.state);
            // Pressing the bolt catch lets the carrier go forward off it.
            Press(g.ZaderjkaObj);
        }

        [Fact]
        public void TheHandleChambersARoundTheTriggerFiresItOffSafeAndTheCycleChambersTheNextForASecondShot()
        {
            m4a1GameController g = Play("firing");
            BulletEmmiter round = g.BulletEmmiterObj;
            m4a1ZatvornayaRama rama = g.ZatvornayaRamaObj;
            Vector3 rest = rama.transform.position;
            // The selector starts on automatic, so the test turns it to safe and then to single.
            Assert.Equal(m4a1Perevodchic.State.multi, g.PerevodchicObj.state);

            // the charging handle pulled and let go: a round chambered, the hammer cocked
            Drag(g.RychagObj, Vector3.right);
            Frames(20);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            // The handle takes one round: 30 becomes 29.
            Assert.Equal(29, g.MagazinObj.ammo_size);
            Assert.Equal(rest, rama.transform.position);
            Assert.Equal(m4a1Kurok.State.trigged, g.KurokObj.state);

            // a finger turns the selector to safe: the trigger stops short of firing; then on to single
            AKTests.Do(AKTests.Turn(g.PerevodchicObj, g.PerevodchicObj.holdAngle));
            PullTrigger(g.KryuchokObj);
            g.KryuchokObj.onTouchUp();
            Frames(30);
            // On safe, a full pull and release fires nothing.
            Assert.Equal(0, rama.firecounter);
            AKTests.Do(AKTests.Turn(g.PerevodchicObj, g.PerevodchicObj.singleAngle));
            Assert.Equal(m4a1Perevodchic.State.single, g.PerevodchicObj.state);

            // single, held: one shot; the case thrown out, the next round chambered, the carrier closed
            PullTrigger(g.KryuchokObj);
            Frames(30);
            // Held for 30 frames on single, the trigger still fires only once.
            Assert.Equal(1, rama.firecounter);
            BulletShell thrown = round.bulletPoolObj.shells[0];
            Assert.Same(thrown.shellMesh, thrown.GetComponent<MeshFilter>().mesh);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.False(round.isBulletFired());
            Assert.Equal(28, g.MagazinObj.ammo_size);
            Assert.Equal(rest, rama.transform.position);

            // let go and pulled again: the second shot
            g.KryuchokObj.onTouchUp();
            Frames(5);
            PullTrigger(g.KryuchokObj);
            Frames(30);
            Assert.Equal(2, rama.firecounter);
            Assert.Equal(27, g.MagazinObj.ammo_size);
        }

        [Fact]
        public void AutomaticFireEmptiesMagazinesUntilItJamsTheForwardAssistClearsItAndTheMenuUnlocksJamedM4A1()
        {
            m4a1GameController g = Play("firing");
            m4a1ZatvornayaRama rama = g.ZatvornayaRamaObj;
            Drag(g.RychagObj, Vector3.right);
            Frames(20);
            PullTrigger(g.KryuchokObj);
            int magazines = 1;
            // Capped at 2000 frames, so a carrier that never jams ends the loop and the jam
            // assertion below fails.
            for (int i = 0; i < 2000 && !rama.isJam; i++)
            {
                Frames(1);
                // the carrier held open on the bolt catch: the magazine is empty
                if (g.ZaderjkaObj.state == m4a1Zaderjka.State.set_on && !rama.isFireBack && rama.transform.position == rama.attachedPoint2Zaderjka.position)
                {
                    Assert.Equal(0, g.MagazinObj.ammo_size);
                    Reload(g);
                    magazines++;
                }
            }
            Assert.True(rama.isJam);
            Assert.Equal(rama.FIRES_TO_JAM, rama.firecounter);
            // The first magazine counts too.
            Assert.InRange(magazines, 3, 6);
            // A static flag, which stays set for the menu below.
            Assert.True(m4a1GameController.wasJamed);

            // stuck short of closing: the trigger does nothing until the forward assist pushes the carrier home
            g.KryuchokObj.onTouchUp();
            Frames(20);
            // jammed on a magazine's last round, the carrier first rests on the bolt catch until a reload
            if (g.ZaderjkaObj.state == m4a1Zaderjka.State.set_on) Reload(g);
            // The jam leaves the carrier short of its closed position.
            Assert.NotEqual(rama.attachedPoint2Attached.position, rama.transform.position);
            // each push of the forward assist by a finger carries the carrier on by the finger's step, until it closes
            for (int i = 0; i < 10 && rama.isJam; i++)
            {
                Drag(g.ForwardAssistObj, Vector3.left);
                Frames(10);
            }
            Assert.False(rama.isJam);
            Assert.Equal(rama.attachedPoint2Attached.position, rama.transform.position);

            Host.Press("menu");
            Frames(2);
            // Opening the menu after the jam unlocks the achievement, and its text appears in the
            // menu.
            Assert.True(AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.JamedM4A1).isUnlocked);
            Assert.Contains(i18nController.achieveJamedM4A1, Host.DescribeMenu());
        }

        [Fact]
        public void OpticsAndSilencerShowInFiringOnlyWhenTheAccessoryIsUnlocked()
        {
            m4a1GameController g = Play("firing");
            // With a fresh prefs file, no accessories have been earned yet.
            Assert.False(g.OpticsObj.gameObject.activeSelf);
            Assert.False(g.SilencerObj.gameObject.activeSelf);

            // This resets the statics, so the first controller is left behind and a new start
            // follows.
            EarnTheAccessories();
            g = Play("firing");
            Assert.True(g.OpticsObj.gameObject.activeSelf);
            Assert.True(g.SilencerObj.gameObject.activeSelf);
        }

        [Theory]
        [InlineData("tutorial_detach")]
        [InlineData("tutorial_attach")]
        public void EachTutorialShowsItsStepsTextsToItsClosingText(string mode)
        {
            m4a1GameController g = Play(mode);
            bool detach = mode == "tutorial_detach";
            string[] texts = detach ? i18nController.M4A1_Tutor_dis : i18nController.M4A1_Tutor_ass;
            Action<m4a1GameController>[] steps = detach ? StripSteps : AssembleSteps;
            for (int i = 0; i < steps.Length; i++)
            {
                // The host's description must show each step's text before that step is done.
                Assert.Contains("tutorial: " + texts[i], Host.Describe());
                steps[i](g);
                Frames(5);
            }
            // the closing text is the last one set; the end menu shows the tutorial's success over it
            Assert.Equal(texts[steps.Length], g.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.True(g.guiCtrl.txtTutorSuccess.enabled);
        }
    }
}
