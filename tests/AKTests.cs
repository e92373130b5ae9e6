using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using GameState = Assets.Scripts.GameController.GameState;
using Weapon = Assets.Scripts.PrefsController.CurrentWeapon;

namespace WeaponFieldStrip.Tests
{
    public class AKTests : GameTest
    {
        // the weapon started in the mode, its clock set running by a finger's click on the weapon's body
        internal static T StartAK<T>(string weapon, string mode) where T : AKGameController
        {
            T ak = (T)Start(weapon, mode);
            ControlsTests.Click(ak.AKDummy.transform.position);
            Assert.Equal(GameState.playing, ak.gameState);
            return ak;
        }

        // each move, then some frames
        internal static void Do(params Action[] moves)
        {
            foreach (Action move in moves)
            {
                move();
                Frames(5);
            }
        }

        // a finger turns the lever by an arc about its pivot, five degrees a frame, the way to the angle (or to the
        // lever's stop short of it), and lets it go; its own update takes the state from there
        internal static Action Turn(DetailController part, Vector3 angle)
        {
            return () =>
            {
                Down(part);
                // localEulerAngles.y lies in [0, 360), so the difference is used as it is rather
                // than the shorter way round; from 350 to 10 the finger turns -340
                Twist(angle.y - part.transform.localEulerAngles.y);
                // no frames of its own here, since Do gives the 5 frames after the move
                Up(0);
            };
        }

        /// <summary>
        /// one finger at a time: Down sets these and every later Move, Twist and Up works on them
        /// </summary>
        static DetailController held;
        static Vector3 touch;
        /// <summary>
        /// the weapon lies along x with its muzzle towards -x; "up" and "down" are along z
        /// </summary>
        internal static readonly Vector3 back = Vector3.right, ahead = Vector3.left, up = Vector3.forward, down = Vector3.back;

        // a finger down on a part that the game lets be touched, a little ahead of its pivot (the part's own touch
        // handlers, as MultiTouchController calls them); moved by a distance, a tenth a frame; turned about the part's
        // pivot, five degrees a frame; let go
        internal static void Down(DetailController part)
        {
            // a part the game would not let a finger reach fails here instead of passing the move
            // silently
            Assert.Equal(LayerMask.NameToLayer("Touching"), part.gameObject.layer);
            held = part;
            // the finger is put one unit along the part's forward axis, so Twist has an arm to
            // turn; a touch on the pivot would turn nothing
            touch = part.transform.position + part.transform.forward;
            part.onTouchDown(touch, touch, 1);
        }

        internal static void Move(Vector3 by)
        {
            // ten steps of a tenth, one frame each, so Move(back * 2) goes 0.2 a frame
            for (int i = 0; i < 10; i++)
            {
                touch += by / 10;
                held.onTouch(touch);
                Frames(1);
            }
        }

        // the finger moved so that the part (if it follows the finger freely) comes to the point
        internal static void MoveTo(Vector3 at)
        {
            // measured from the part rather than the finger, so the finger keeps its offset from
            // the part
            Move(at - held.transform.position);
        }

        internal static void Twist(float angle)
        {
            // the arm is fixed at the finger's position when the twist starts, and each frame
            // turns that same arm by 5·i degrees, so the steps don't drift from summing rotations
            Vector3 pivot = held.getPivot(), arm = touch - pivot;
            // only whole five-degree steps are taken: Twist(-25) is 5 frames, Twist(37) is 7
            // frames (35 degrees), and anything under 5 degrees does not move at all
            for (int i = 1; i <= Mathf.Abs(angle) / 5; i++)
            {
                touch = pivot + Quaternion.Euler(0, Math.Sign(angle) * 5 * i, 0) * arm;
                held.onTouch(touch);
                Frames(1);
            }
        }

        internal static void Up(int frames = 15)
        {
            // the default 15 frames let the released part finish its own snap or return
            held.onTouchUp();
            Frames(frames);
        }

        // a finger drags the part along the weapon by dx and lets it go
        internal static void Drag(DetailController part, float dx)
        {
            Down(part);
            // a positive dx draws the part back, a negative one pushes it ahead towards the muzzle
            Move(back * dx);
            Up();
        }

        // a part on a turning catch (the cover, the gas tube): turned off it and slid back off its way; or set on the way's
        // start, slid forward along it and turned onto the catch
        internal static void TurnAndSlideOff(DetailController part)
        {
            Down(part);
            Twist(-180);
            Move((back + up) * 3);
            Up();
        }

        internal static void SlideOnAndTurn(DetailController part)
        {
            Down(part);
            // back one, then ahead two: the part first meets the start of its way, then travels
            // one unit forward along it
            Move(back);
            Move(ahead * 2);
            Twist(90);
            Up();
        }

        // a finger pulls the trigger back towards its stop, five degrees a frame, until the hammer falls, and lets it go;
        // returns whether the muzzle flashed as it fell
        internal static bool PullTrigger(AKGameController ak)
        {
            // the count before the pull, so the loop stops on the first fall and a second shot is
            // never pulled by the same press
            int falls = ak.KurokObj.FireCount;
            Down(ak.KryuchokObj);
            // at most five steps, 25 degrees in all; each Twist starts from wherever the finger
            // was left
            for (int i = 0; i < 5 && ak.KurokObj.FireCount == falls; i++) Twist(-5);
            // read before the finger lets go, while the flash of this shot is still what the light
            // shows
            bool flash = ak.BulletEmmiterObj.FlameEmmiterObj.LightObj.activeSelf;
            Up(5);
            return flash;
        }

        // safety to single; a finger pulls the bolt carrier back to its stop and lets it go: on the way back it throws
        // out the round in the chamber and takes the next from the magazine, the spring brings it forward and it
        // chambers that round (the carrier's own CheckState); then the trigger
        internal static bool PullCarrierAndTrigger(AKGameController ak)
        {
            // the safety goes to single first; the trigger would stop at its block on safe
            Do(Turn(ak.PredohranitelObj, ak.PredohranitelObj.singleAngle));
            Drag(ak.ZatvornayaRamaObj, 2);
            return PullTrigger(ak);
        }

        // safety to automatic and the trigger held until the magazine's 30 rounds are fired; the magazine taken off (it
        // lies where it came off, empty), dragged onto its box of rounds beside the weapon and put back full; the
        // carrier pulled and the trigger: the new magazine's first round fired
        internal static void FireDryAndReload(AKGameController ak)
        {
            Magazin mag = ak.MagazinObj;
            Do(Turn(ak.PredohranitelObj, ak.PredohranitelObj.multiAngle));
            Down(ak.KryuchokObj);
            // the trigger is held 25 degrees back for 200 frames, long enough to empty the 30
            // rounds on automatic
            Twist(-25);
            Frames(200);
            Up();
            Assert.Equal(30, ak.BulletEmmiterObj.FlameEmmiterObj.GetComponent<AudioSource>().played.Count);
            Assert.Equal(0, mag.ammo_size);
            Assert.Equal(BulletEmmiter.State.emmited, ak.BulletEmmiterObj.state);
            TakeOffMagazine(ak);
            Assert.Equal(0, mag.ammo_size);
            // dragging the empty magazine back 2 brings it onto its box, which refills it to 30
            Drag(mag, 2);
            Assert.Equal(30, mag.ammo_size);
            PutOnMagazine(ak);
            Assert.Equal(Magazin.State.attached, mag.state);
            PullCarrierAndTrigger(ak);
            // one more shot sound on top of the 30, and 28 left: 30 minus the round the carrier
            // chambered, minus the one the recoil chambered after the shot
            Assert.Equal(31, ak.BulletEmmiterObj.FlameEmmiterObj.GetComponent<AudioSource>().played.Count);
            Assert.Equal(28, mag.ammo_size);
        }

        // the magazine turned off its latch and slid off forward; set on its way, slid back and turned onto its latch
        internal static void TakeOffMagazine(AKGameController ak)
        {
            Down(ak.MagazinObj);
            Twist(90);
            Move((ahead + down) * 3);
            Up();
        }

        internal static void PutOnMagazine(AKGameController ak)
        {
            Down(ak.MagazinObj);
            // the magazine has to be brought to where it came off before it can be slid back and
            // turned onto its latch
            MoveTo(ak.MagazinObj.predetachedBounds.transform.position);
            Move((back + up) * 3);
            Twist(-90);
            Up();
        }

        // the ramrod slid out

        internal static void TakeOutRamrod(AKGameController ak)
        {
            Drag(ak.ShompolObj, -2);
        }

        // the return spring's guide pushed forward out of its seat, lifted, turned up and drawn back off its way
        internal static void RemoveSpring(AKGameController ak)
        {
            Down(ak.PrujinaObj);
            Move((ahead + up) * 1.5f);
            Twist(-180);
            Move((back + up) * 4);
            Up();
        }

        // the gas tube comes off once the flag is turned open
        internal static void RemoveGasTube(AKGameController ak)
        {
            // the flag opens first; with it closed the tube's turn is held short of free
            Do(Turn(ak.FlagObj, ak.FlagObj.fromAngle), () => TurnAndSlideOff(ak.GaztubeObj));
        }

        // the strip's steps from the cover on (AK_Tutor_dis 5-9): cover, spring, bolt carrier, bolt, gas tube
        internal static Action[] CoverToGasTube(AKGameController ak)
        {
            ZatvornayaRama carrier = ak.ZatvornayaRamaObj;
            // kept in the tutorial's order; the tutorial tests step through them one text and one
            // clip at a time
            return new Action[] {
                () => TurnAndSlideOff(ak.KrishkaObj),
                () => RemoveSpring(ak),
                () => { Down(carrier); Move((back + up) * 1.5f); Twist(-180); Move((back + up) * 3); Up(); },
                () => { Down(ak.ZatvorObj); Move((ahead + down) * 3); Up(); },
                () => RemoveGasTube(ak) };
        }

        // the assembly's first six steps (AK_Tutor_ass): gas tube (flag closed), bolt, bolt carrier, spring, cover,
        // trigger pulled and safety on
        internal static Action[] GasTubeToSafety(AKGameController ak)
        {
            ZatvornayaRama carrier = ak.ZatvornayaRamaObj;
            // each part is set down a little short of its bounds (0.4 ahead, 0.3 back), so the
            // move after it carries the part into place
            return new Action[] {
                () => Do(() => SlideOnAndTurn(ak.GaztubeObj), Turn(ak.FlagObj, ak.FlagObj.toAngle)),
                () => { Down(ak.ZatvorObj); MoveTo(ak.ZatvorObj.attachedBounds.transform.position + ahead * 0.4f); Move(back * 2); Up(); },
                () => { Down(carrier); MoveTo(carrier.preattachedBounds.transform.position + back * 0.3f); Move((ahead + down) * 3); Up(); },
                () => { Down(ak.PrujinaObj); MoveTo(ak.PrujinaObj.preattachedBounds.transform.position + back * 0.3f); Move((ahead + down) * 4); Up(); },
                () => SlideOnAndTurn(ak.KrishkaObj),
                () => { PullTrigger(ak); Do(Turn(ak.PredohranitelObj, ak.PredohranitelObj.holdAngle)); } };
        }

        // the ramrod slid in
        internal static void PutInRamrod(AKGameController ak)
        {
            Drag(ak.ShompolObj, 2);
        }

        static void TakeOutCase(AKGameController ak)
        {
            Drag(ak.PenalObj, 3);
        }

        static Action[] StripSteps(AKGameController ak)
        {
            // the magazine comes off first; taking out the case before it costs the 0.5 penalty
            return new Action[] { () => TakeOffMagazine(ak), () => PullCarrierAndTrigger(ak), () => TakeOutCase(ak), () => TakeOutRamrod(ak) }
                .Concat(CoverToGasTube(ak)).ToArray();
        }

        static Action[] AssemblySteps(AKGameController ak)
        {
            // the strip undone in reverse: ramrod, case, and magazine last
            return GasTubeToSafety(ak).Concat(new Action[] { () => PutInRamrod(ak), () => Drag(ak.PenalObj, -3),
                () => PutOnMagazine(ak) }).ToArray();
        }

        // the tutorial through its steps: each step's text and clip, to the closing text with no clip
        internal static void RunTutorial(AKGameController ak, Action[] steps, string[] texts, string clipPrefix, string clips)
        {
            string[] clip = clips.Split(' ');
            // text i is checked before step i runs; at i == steps.Length the closing text is
            // checked and the loop ends
            for (int i = 0; ; i++)
            {
                Assert.Equal(texts[i], ak.guiCtrl.txtTutorHelp.text);
                // clips and steps are as many as each other, so the closing text has an empty
                // queue; the AK strip has 9 steps, 9 clips and 10 texts
                Assert.Equal(i < clip.Length ? new[] { clipPrefix + clip[i] } : new string[0], ak.tutor_animation.GetComponent<Animation>().queue);
                if (i == steps.Length) break;
                Do(steps[i]);
            }
            // exactly one more text than steps, the last being the closing text
            Assert.Equal(texts.Length - 1, steps.Length);
            Assert.Equal(GameState.win, ak.gameState);
        }

        // the end menu of a strip won without penalty: the record, its points and the medal
        internal static void AssertStripRecord(AKGameController ak, Weapon weapon)
        {
            Assert.Equal(GameState.win, ak.gameState);
            Assert.Equal(0, ak.getPenalty());
            // a zero time would make the record check below pass trivially
            Assert.True(ak.getRoundTimer() > 0);
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(weapon).disassembling);
            Assert.True(ak.guiCtrl.txtNewRecord.enabled);
            // the big points text is the computed points followed by the bonus-points suffix
            Assert.Equal(ResultsController.calcPtResult(ak.getRoundTimer(), weapon, ResultsController.ResultType.disassembling)
                + i18nController.achievePlusPoints, ak.guiCtrl.textPointsBig.text);
            Assert.Same(ak.guiCtrl.medalGoldBig, ak.guiCtrl.imgMedal.sprite);
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecordPointsAndAMedal()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "detaching");
            Do(StripSteps(ak));

            AssertStripRecord(ak, Weapon.ak);
        }

        [Fact]
        public void TakingOutTheCaseBeforeTheMagazineCostsThePenalty()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "detaching");
            Do(() => TakeOutCase(ak));

            Assert.Equal(0.5f, ak.getPenalty());
            Assert.Equal(GameState.playing, ak.gameState);
        }

        // the carrier in (and the flag closed) holds the gas tube's turn short of free: a finger cannot take it off
        [Fact]
        public void TheGasTubeStaysOnWhileTheCarrierIsIn()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "detaching");
            // the carrier is still in and the flag closed, so the tube stays on, and the attempt
            // costs no penalty
            TurnAndSlideOff(ak.GaztubeObj);

            Assert.Equal(Gaztube.State.attached, ak.GaztubeObj.state);
            Assert.Equal(0, ak.getPenalty());
        }

        [Fact]
        public void TheAssemblyInOrderWins()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "attaching");
            Do(AssemblySteps(ak));

            Assert.Equal(GameState.win, ak.gameState);
            Assert.Equal(0, ak.getPenalty());
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.ak).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedTime()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "detaching_attaching");
            Do(StripSteps(ak));
            Assert.Equal(GameController.GameMode.detaching_attaching2, ak.gameMode);
            Do(AssemblySteps(ak));

            Assert.Equal(GameState.win, ak.gameState);
            Assert.True(ak.guiCtrl.txtNewRecord.enabled);
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.ak).disassembling_assembling);
            Assert.Equal(0, ResultsController.getResult(Weapon.ak).disassembling);
        }

        [Fact]
        public void FiringFiresARoundTheRecoilChambersTheNextAndTheTriggerFiresThatOnlyOnceLetGo()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "firing");
            Assert.Equal(30, ak.MagazinObj.ammo_size);
            // on safe the pull stops at the trigger's block, with the one click of it
            Kryuchok trigger = ak.KryuchokObj;
            // on safe the pull cannot pass the block; 25 degrees of pull ends at blockedAngle
            Down(trigger);
            Twist(-25);
            Assert.Equal(trigger.blockedAngle.y, trigger.transform.localEulerAngles.y, 3);
            Up();
            Assert.Single(trigger.GetComponent<AudioSource>().played);
            Assert.Equal(0, ak.KurokObj.FireCount);

            // off safe, charged: the shot, with its flash
            Assert.True(PullCarrierAndTrigger(ak));
            Assert.Equal(1, ak.KurokObj.FireCount);
            Assert.Equal(28, ak.MagazinObj.ammo_size);
            // the emitter has stopped at the bolt stage, no bullet is reported fired, and the
            // carrier is back home
            Assert.Equal(BulletEmmiter.State.zatvor, ak.BulletEmmiterObj.state);
            Assert.False(ak.BulletEmmiterObj.isBulletFired());
            Assert.Equal(ZatvornayaRama.State.attached, ak.ZatvornayaRamaObj.state);

            // 20 frames with the trigger let go bring no second shot on single; only a new pull
            // fires
            Frames(20);
            Assert.Equal(1, ak.KurokObj.FireCount);
            PullTrigger(ak);
            Assert.Equal(2, ak.KurokObj.FireCount);
            Assert.Equal(27, ak.MagazinObj.ammo_size);
            FireDryAndReload(ak);
        }

        [Fact]
        public void EachTutorialShowsItsStepsTextAndClipToTheClosingText()
        {
            AKGameController ak = StartAK<AKGameController>("ak", "tutorial_detach");
            RunTutorial(ak, StripSteps(ak), i18nController.AK_Tutor_dis, "AK_dis",
                "Magazin KontrolSpusk Penal Shompol Krishka Prujina ZatvornayaRama Zatvor GasTube");

            // a fresh process, so the assembly tutorial starts from its own first text
            NewProcess();
            ak = StartAK<AKGameController>("ak", "tutorial_attach");
            RunTutorial(ak, AssemblySteps(ak), i18nController.AK_Tutor_ass, "AK_ass",
                "GasTube Zatvor ZatvornayaRama Prujina Krishka Spusk Shompol Penal Magazin");
        }
    }
}
