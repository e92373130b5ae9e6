/*
 * Plays the AKS74 through its game modes. Each test starts the weapon by mode name through the AK
 * helpers shared with AKTests, then feeds it drags, presses and frames. It then checks the game
 * state, the penalty, the stored results, which accessories are active and which clips were
 * played. The accessories depend on a result saved in an earlier run, so those tests boot, record
 * a result and start a new process first. Each tutorial reuses the step lists of the timed strip
 * and assembly.
 */
using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using static WeaponFieldStrip.Tests.AKTests;
using GameState = Assets.Scripts.GameController.GameState;
using Weapon = Assets.Scripts.PrefsController.CurrentWeapon;

namespace WeaponFieldStrip.Tests
{
    public class AKS74Tests : GameTest
    {
        AKS74GameController g;

        void StartAKS74(string mode)
        {
            g = StartAK<AKS74GameController>("aks74", mode);
        }

        // AKS74_Tutor_dis: the ramrod before the compensator
        Action[] StripSteps()
        {
            // The compensator comes off with a drag of -2 here and goes back on with +2 in
            // AssemblySteps.
            return new Action[] { () => TakeOffMagazine(g), () => PullCarrierAndTrigger(g), () => TakeOutRamrod(g), () => Drag(g.DTKObj, -2) }
                .Concat(CoverToGasTube(g)).ToArray();
        }

        // AKS74_Tutor_ass: the compensator before the ramrod
        Action[] AssemblySteps()
        {
            return GasTubeToSafety(g).Concat(new Action[] { () => Drag(g.DTKObj, 2), () => PutInRamrod(g),
                () => PutOnMagazine(g) }).ToArray();
        }

        // a record past 4000 points, and the main menu entered on the next start of the program
        void StartWithAccessories(string mode)
        {
            // The result is saved between two NewProcess calls, so the next start sees it only
            // through stored results. It is filed under the AK's assembling time, not under the
            // AKS74.
            NewProcess();
            Boot();
            ResultsController.trySetResult(1.4f, Weapon.ak, ResultsController.ResultType.assembling);
            NewProcess();
            StartAKS74(mode);
        }

        bool AccessoriesShown()
        {
            // True only when all five accessories are active at once.
            return g.PsoObj.gameObject.activeSelf && g.SilencerObj.gameObject.activeSelf && g.BayonetObj.gameObject.activeSelf
                && g.GP30Obj.gameObject.activeSelf && g.VOG25Obj.gameObject.activeSelf;
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecordPointsAndAMedal()
        {
            StartAKS74("detaching");
            Do(StripSteps());

            AssertStripRecord(g, Weapon.aks74);
        }

        [Fact]
        public void TakingOffTheCompensatorBeforeTheMagazineCostsThePenalty()
        {
            StartAKS74("detaching");
            // With the magazine still on, taking the compensator off first costs 0.5 in penalty
            // but leaves the round in play.
            Drag(g.DTKObj, -2);

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameState.playing, g.gameState);
        }

        [Fact]
        public void TheAssemblyInOrderWins()
        {
            StartAKS74("attaching");
            Do(AssemblySteps());

            Assert.Equal(GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            // The penalty is checked to be 0 first, so the stored assembly time is compared with
            // the bare round timer.
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(Weapon.aks74).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedTime()
        {
            StartAKS74("detaching_attaching");
            Do(StripSteps());
            // The strip switches the mode to detaching_attaching2. The same round then takes the
            // assembly, and a single time covering both is stored under disassembling_assembling.
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Do(AssemblySteps());

            Assert.Equal(GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(Weapon.aks74).disassembling_assembling);
        }

        [Fact]
        public void FiringFiresARoundAndTheNextThatTheRecoilChambers()
        {
            StartAKS74("firing");
            Assert.True(PullCarrierAndTrigger(g));
            PullTrigger(g);

            // One carrier pull and one trigger pull give a FireCount of 2 and leave 27 rounds in
            // the magazine.
            Assert.Equal(2, g.KurokObj.FireCount);
            Assert.Equal(27, g.MagazinObj.ammo_size);
            FireDryAndReload(g);
        }

        [Fact]
        public void TheAccessoriesComeOnlyPast4000PointsAndOnlyToFiring()
        {
            StartAKS74("firing");
            // With no saved result, none of the five accessories is active in firing mode.
            Assert.False(g.PsoObj.gameObject.activeSelf || g.SilencerObj.gameObject.activeSelf || g.BayonetObj.gameObject.activeSelf
                || g.GP30Obj.gameObject.activeSelf || g.VOG25Obj.gameObject.activeSelf);

            StartWithAccessories("firing");
            Assert.True(AccessoriesShown());

            // With the result still stored, a fresh process started for stripping keeps the GP-30
            // hidden.
            NewProcess();
            StartAKS74("detaching");
            Assert.False(g.GP30Obj.gameObject.activeSelf);
        }

        // the weapon comes with the GP-30 on, beside which the bayonet does not go on; with the GP-30 off it does
        [Fact]
        public void TheBayonetGoesOnAndOffTheMuzzleButNotBesideTheGP30()
        {
            StartWithAccessories("firing");
            Assert.Equal(AKS74GP30.State.attached, g.GP30Obj.state);
            // A drag of -3 takes an accessory off and a drag of 3 puts it on, as the state checked
            // after each drag shows.
            Drag(g.GP30Obj, -3);
            Assert.Equal(AKS74GP30.State.detached, g.GP30Obj.state);
            Drag(g.BayonetObj, 3);
            Assert.Equal(AKS74Bayonet.State.attached, g.BayonetObj.state);
            Drag(g.BayonetObj, -3);
            Assert.Equal(AKS74Bayonet.State.detached, g.BayonetObj.state);

            Drag(g.GP30Obj, 3);
            Assert.Equal(AKS74GP30.State.attached, g.GP30Obj.state);
            Drag(g.BayonetObj, 3);
            Assert.Equal(AKS74Bayonet.State.detached, g.BayonetObj.state);
        }

        // each grenade loaded, fired by a finger's pull of the GP-30's trigger, flies out of the sky, bursts and comes
        // back to be loaded again
        [Fact]
        public void TheGP30FiresItsGrenadeThatBurstsOutOfSightAndComesBackForTheNext()
        {
            StartWithAccessories("firing");
            AKS74GP30VOG25 grenade = g.VOG25Obj;
            for (int shot = 1; shot <= 2; shot++)
            {
                // The same grenade is loaded on each pass, so the second shot works only if the
                // first left it detached at RestartPos.
                Drag(grenade, 3);
                Assert.Equal(AKS74GP30VOG25.State.attached, grenade.state);
                Down(g.GP30SpuskObj);
                Twist(-30);
                Up();
                Assert.Equal(AKS74GP30VOG25.State.firing, grenade.state);
                Frames(150);
                Assert.Equal(AKS74GP30VOG25.State.detached, grenade.state);
                Assert.Equal(grenade.RestartPos.position, grenade.transform.position);
                // Explosion clips add up over the loop: 1 after the first shot, 2 after the
                // second.
                Assert.Equal(shot, grenade.GetComponent<AudioSource>().played.Count(clip => clip == grenade.soundExplosion));
            }
        }

        // the silencer goes on in place of the compensator; the shot through it is silent and without flash
        [Fact]
        public void TheSilencerGoesOnInPlaceOfTheCompensatorAndSilencesTheShot()
        {
            StartWithAccessories("firing");
            Drag(g.DTKObj, -2);
            Drag(g.SilencerObj, 2);
            Assert.Equal(AKS74DTK.State.attached, g.SilencerObj.state);

            AKS74FlameEmmiter flame = (AKS74FlameEmmiter)g.BulletEmmiterObj.FlameEmmiterObj;
            // The carrier-and-trigger helper returns false here, where it returned true without
            // the silencer.
            Assert.False(PullCarrierAndTrigger(g));
            // Exact list equality: the silent clip is the only sound the flame emitter's source
            // played.
            Assert.Equal(new[] { flame.SilentFire }, flame.GetComponent<AudioSource>().played);
        }

        // the stock (seen from its folding side) stays open under the optics, and folds once a finger takes them off
        [Fact]
        public void TheStockFoldsOnlyOnceTheOpticsAreOff()
        {
            StartWithAccessories("firing");
            // The view is flipped to the stock's folding side before the drag ahead.
            Host.Press("flip");
            Down(g.PrikladObj);
            Move(ahead * 2);
            Up();
            Assert.Equal(AKS74Priklad.State.opened, g.PrikladObj.state);

            // A drag of 2 takes the optics off, and the same fold gesture is then repeated.
            Drag(g.PsoObj, 2);
            Assert.Equal(AKS74PSO.State.detached, g.PsoObj.state);
            Down(g.PrikladObj);
            Move(ahead * 2);
            Up();
            Assert.Equal(AKS74Priklad.State.closed, g.PrikladObj.state);
        }

        [Fact]
        public void EachTutorialShowsItsStepsTextAndClipToTheClosingText()
        {
            StartAKS74("tutorial_detach");
            // The names list the parts in step order. The assembly list is the strip list
            // reversed, with KontrolSpusk given as Spusk.
            RunTutorial(g, StripSteps(), i18nController.AKS74_Tutor_dis, "AKS74_dis",
                "Magazin KontrolSpusk Shompol DTK Krishka Prujina ZatvornayaRama Zatvor GasTube");

            NewProcess();
            StartAKS74("tutorial_attach");
            RunTutorial(g, AssemblySteps(), i18nController.AKS74_Tutor_ass, "AKS74_ass",
                "GasTube Zatvor ZatvornayaRama Prujina Krishka Spusk DTK Shompol Magazin");
        }
    }
}
