using System;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using static WeaponFieldStrip.Tests.AKTests;
using static WeaponFieldStrip.Tests.PMTests;

namespace WeaponFieldStrip.Tests
{
    public class APSTests : GameTest
    {
        APSGameController g;
        /// <summary>
        /// Valid only while g holds an APBGameController; the silencer, stock and tube steps that
        /// use it appear only in the APB lists.
        /// </summary>
        APBGameController apb { get { return (APBGameController)g; } }

        // the first touch (on the frame) starts the clock
        void StartGun(string weapon, string mode)
        {
            g = (APSGameController)Start(weapon, mode);
            ControlsTests.Click(g.APS_rama.transform.position);
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        static Vector3 At(GameObject bounds) { return bounds.transform.position; }

        // a finger turns the fire selector from where it stands toward the angle's stop; past halfway it snaps there and
        // lets go
        void Select(Vector3 angle)
        {
            // The turn is relative: target minus current local y, rounded to whole degrees. So the
            // same call works wherever the selector stands, e.g. from 40 toward a stop at 90 it
            // turns 50.
            Turn(g.objPerevodchik, Mathf.Round(angle.y - g.objPerevodchik.transform.localEulerAngles.y));
        }

        // the trigger pulled until the hammer fires the round, held the frames more, then let go while the slide cycles
        void PullTrigger(int held = 0)
        {
            APS_spusk trigger = g.objSpusk;
            Down(trigger);
            // Twists of five stop at the first that fires the round or once the trigger's travel
            // is covered. With a travel of 22 it twists at 0, 5, 10, 15 and 20, i.e. 25 degrees,
            // up to five past the travel.
            for (float pulled = 0; pulled < trigger.maxAngle.y - trigger.releasedAngle.y && !g.BulletEmmiterObj.isBulletFired(); pulled += 5)
            {
                Twist(5);
            }
            Frames(held);
            Up(10);
        }

        // the magazine drawn down out of the grip (+z is up the grip, along the weapon's height)
        void RemoveMagazine() { Drag(g.objMagazin, Vector3.back * 0.8f); }

        // safety off, the slide pulled back and let go: it throws out the chambered round and cocks the hammer
        void CheckChamber()
        {
            Select(g.objPerevodchik.singleAngle);
            Drag(g.objZatvor, Vector3.left * 1.5f);
        }

        // the guard turned down (the hammer is cocked); the slide pulled back past its hold-open stop to the rear,
        // its rear lifted and turned off the frame, and let go: the spring throws it forward off
        void RemoveSlide()
        {
            // openAngle.y is applied as a relative turn; assembly undoes it with its negative.
            Turn(g.objSkoba, g.objSkoba.openAngle.y);
            Down(g.objZatvor);
            // Back by 2 first, past the hold-open stop; only then is the rear lifted (+z) and
            // turned.
            Move(Vector3.left * 2);
            Move(Vector3.forward * 0.2f);
            Twist(15);
            Up();
        }

        // the spring drawn forward off the barrel
        void RemoveSpring() { Drag(g.objVozvrat, Vector3.right * 1.2f); }

        // the spring taken to the barrel's end and pushed back on along it
        void AttachSpring() { Drag(g.objVozvrat, Vector3.right, Vector3.left * 1.2f); }

        // the slide set on the frame's front (taking the spring), drawn back to the rear and down onto the rails,
        // turned down and let go: its spring pushes it forward past the hold-open stop; then the guard turned up
        void AttachSlideAndGuard()
        {
            Down(g.objZatvor);
            Move(Vector3.left * 0.6f);
            Move(Vector3.left * 1.6f);
            // A tenth back and a tenth down (-z) settles the slide onto the rails before the turn.
            Move(new Vector3(-0.1f, 0, -0.1f));
            Twist(-20);
            Up();
            Turn(g.objSkoba, -g.objSkoba.openAngle.y);
        }

        void SafetyOn() { Select(g.objPerevodchik.fromAngle); }

        // the magazine pushed up into the grip
        void AttachMagazine() { Drag(g.objMagazin, Vector3.forward * 0.8f); }

        // the silencer drawn forward off the barrel
        void RemoveSilencer() { Drag(apb.objGlushak, Vector3.right * 1.2f); }

        // the stock drawn down off the grip's rear
        void RemoveStock() { Drag(apb.objPriklad, Vector3.back * 0.7f); }

        // the tube drawn forward off
        void RemoveTube() { Drag(apb.objTrubka, Vector3.right * 1.2f); }

        // the tube taken to its way's front end and pushed back on along it
        void AttachTube() { Drag(apb.objTrubka, Vector3.right, Vector3.left * 1.2f); }

        // the stock pushed up from below onto the grip's rear
        void AttachStock() { Drag(apb.objPriklad, Vector3.forward * 1.5f); }

        // the silencer taken to the muzzle and pushed back on
        void AttachSilencer() { Drag(apb.objGlushak, Vector3.right, Vector3.left * 1.2f); }

        // the steps in the order of APS_Tutor_dis / APB_Tutor_dis
        Action[] StripSteps()
        {
            // On the APB the silencer has to come off before the stock, and the tube comes off
            // last.
            return g is APBGameController
                ? new Action[] { RemoveMagazine, CheckChamber, RemoveSilencer, RemoveStock, RemoveSlide, RemoveSpring, RemoveTube }
                : new Action[] { RemoveMagazine, CheckChamber, RemoveSlide, RemoveSpring };
        }

        // the steps in the order of APS_Tutor_ass / APB_Tutor_ass
        Action[] AssemblySteps()
        {
            // Not the strip reversed: the tube goes on first, and the stock goes on before the
            // silencer.
            return g is APBGameController
                ? new Action[] { AttachTube, AttachSpring, AttachSlideAndGuard, SafetyOn, AttachStock, AttachSilencer, AttachMagazine }
                : new Action[] { AttachSpring, AttachSlideAndGuard, SafetyOn, AttachMagazine };
        }

        void Strip() { foreach (Action step in StripSteps()) step(); }

        void Assemble() { foreach (Action step in AssemblySteps()) step(); }

        [Theory]
        [InlineData("aps", PrefsController.CurrentWeapon.aps)]
        [InlineData("apb", PrefsController.CurrentWeapon.apb)]
        public void TheStripInTheTutorialsOrderWinsWithARecord(string weapon, PrefsController.CurrentWeapon w)
        {
            StartGun(weapon, "detaching");
            Strip();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_detached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
            // The record read back must equal this round's time, so a finish with no penalty is
            // stored as the record.
            float record = ResultsController.getResult(w).disassembling;
            Assert.True(record > 0);
            Assert.Equal(record, g.getRoundTimer());
        }

        [Fact]
        public void CheckingTheChamberBeforeTakingOutTheMagazineCostsThePenalty()
        {
            StartGun("aps", "detaching");
            CheckChamber();

            // Out of order costs 0.5 and the round goes on.
            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        [Fact]
        public void TakingOffTheApbsStockBeforeItsSilencerCostsThePenalty()
        {
            StartGun("apb", "detaching");
            RemoveMagazine();
            CheckChamber();
            RemoveStock();

            Assert.Equal(GameController.GameState.playing, g.gameState);
            Assert.Equal(0.5f, g.getPenalty());
            // The stock still comes off and counts: three steps are done and one is penalised.
            Assert.Equal(3, g.progress_step);
        }

        [Theory]
        [InlineData("aps", PrefsController.CurrentWeapon.aps)]
        [InlineData("apb", PrefsController.CurrentWeapon.apb)]
        public void TheAssemblyInOrderWins(string weapon, PrefsController.CurrentWeapon w)
        {
            StartGun(weapon, "attaching");
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_attached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
            Assert.True(ResultsController.getResult(w).assembling > 0);
        }

        [Theory]
        [InlineData("aps", PrefsController.CurrentWeapon.aps)]
        [InlineData("apb", PrefsController.CurrentWeapon.apb)]
        public void StripAndAssemblyRecordTheCombinedTime(string weapon, PrefsController.CurrentWeapon w)
        {
            StartGun(weapon, "detaching_attaching");
            Strip();
            // The same round switches to its assembly half without a new start.
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Assemble();

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(w).disassembling_assembling);
            // The combined round records only the combined time; 0 here holds only while the test
            // starts with no stored strip record.
            Assert.Equal(0, ResultsController.getResult(w).disassembling);
        }

        [Theory]
        [InlineData("aps")]
        [InlineData("apb")]
        public void SingleFiresAShotAPullAutomaticFiresTheMagazineDryAndAReloadFiresOn(string weapon)
        {
            StartGun(weapon, "firing");
            APS_BulletEmmiter round = g.BulletEmmiterObj;
            APS_magazin magazine = g.objMagazin;
            AudioSource flame = g.objBullet.FlameEmmiterObj.GetComponent<AudioSource>();
            CheckChamber();
            // Pulling the slide chambered one of the 20 rounds, leaving 19.
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.Equal(19, magazine.ammo_size);

            // on single the trigger held fires one shot, and the next pull one more
            PullTrigger(60);
            Assert.Single(flame.played);
            PullTrigger();

            // each shot's recoil threw out its case and chambered the next round, which waits for the trigger
            Assert.Equal(2, flame.played.Count);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            Assert.False(round.isBulletFired());
            Assert.Equal(17, magazine.ammo_size);
            // The first two shells show their case mesh: both cases were thrown out.
            Assert.All(round.bulletPoolObj.shells[..2], s => Assert.Same(s.shellMesh, s.GetComponent<MeshFilter>().mesh));
            Assert.Equal(APS_kurok.State.boevoy_vzvod, g.objKurok.state);
            // the APB's silencer made both shots the quiet ones
            if (g is APBGameController) Assert.All(flame.played, c => Assert.Same(((APBFlameEmmiter)g.objBullet.FlameEmmiterObj).SilentFire, c));

            // on automatic the trigger held fires on until the magazine is dry: the slide stop holds the slide back
            Select(g.objPerevodchik.toAngle);
            // Rounds left: 17 in the magazine plus the chambered one, so 18 more shots; 2 + 18 =
            // 20.
            PullTrigger(150);
            Assert.Equal(20, flame.played.Count);
            Assert.Equal(0, magazine.ammo_size);
            Assert.Equal(BulletEmmiter.State.emmited, round.state);
            Assert.Equal(APS_zatvor.State.attached_zaderzka, g.objZatvor.state);
            Assert.Equal(At(g.objZatvor.attachedZaderzkaBounds), g.objZatvor.transform.position);

            // the magazine out (let go under the grip it stays empty), dropped on the box of rounds and back in: the slide
            // stays held
            RemoveMagazine();
            Assert.Equal(0, magazine.ammo_size);
            // Drawn on down onto the box of rounds, the magazine refills to 20.
            Drag(magazine, Vector3.back);
            Assert.Equal(20, magazine.ammo_size);
            AttachMagazine();
            Assert.Equal(APS_magazin.State.attached, magazine.state);
            Assert.Equal(APS_zatvor.State.attached_zaderzka, g.objZatvor.state);

            // the slide stop pressed down lets the slide go: it chambers a round, which the trigger fires
            Turn(g.objZaderjka, g.objZaderjka.toAngle.y);
            Assert.True(g.objZatvor.onFirePosition);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            // The released slide chambered one round, 20 → 19; the shot then takes it to 18, with
            // 21 sounds in all.
            Assert.Equal(19, magazine.ammo_size);
            PullTrigger();
            Assert.Equal(21, flame.played.Count);
            Assert.Equal(18, magazine.ammo_size);
        }

        [Fact]
        public void OnSafeTheSlideDoesNotComeBackAndTheTriggerDoesNotFire()
        {
            StartGun("aps", "firing");
            Drag(g.objZatvor, Vector3.left * 1.5f);
            // On safe the slide does not come back, so nothing is chambered: the magazine keeps 20
            // and the hammer is blocked.
            PullTrigger();

            Assert.Equal(BulletEmmiter.State.emmited, g.BulletEmmiterObj.state);
            Assert.Equal(20, g.objMagazin.ammo_size);
            Assert.Equal(APS_kurok.State.blocked, g.objKurok.state);
        }

        [Theory]
        [InlineData("aps")]
        [InlineData("apb")]
        public void EachTutorialShowsItsStepsTextsToTheClosingOne(string weapon)
        {
            StartGun(weapon, "tutorial_detach");
            // texts needs one more entry than there are steps; the last is the closing text
            // checked after the final step.
            Steps(StripSteps(), weapon == "aps" ? i18nController.APS_Tutor_dis : i18nController.APB_Tutor_dis);

            // A fresh process so the assembly tutorial starts from its own scene, not the won
            // strip.
            NewProcess();
            StartGun(weapon, "tutorial_attach");
            Steps(AssemblySteps(), weapon == "aps" ? i18nController.APS_Tutor_ass : i18nController.APB_Tutor_ass);
        }

        void Steps(Action[] steps, string[] texts)
        {
            for (int i = 0; i < steps.Length; i++)
            {
                Assert.Equal(texts[i], g.guiCtrl.txtTutorHelp.text);
                steps[i]();
            }
            Assert.Equal(texts[steps.Length], g.guiCtrl.txtTutorHelp.text);
            Assert.Equal(GameController.GameState.win, g.gameState);
        }
    }
}
