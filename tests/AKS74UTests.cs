/*
 * Drives the AKS-74U through its strip, assembly, combined, firing and tutorial modes with
 * simulated finger moves, reusing the AK tests' helpers and their shared step lists. The local
 * step lists wrap the weapon's own steps (magazine, carrier and trigger, flame arrestor) around
 * AKTests' cover-to-gas-tube and gas-tube-to-safety sequences. Each test starts a fresh controller
 * by mode string, and tests spanning two runs call NewProcess between them. Times and records are
 * read back from ResultsController.
 */
using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using Xunit;
using static WeaponFieldStrip.Tests.AKTests;
using GameState = Assets.Scripts.GameController.GameState;
using Weapon = Assets.Scripts.PrefsController.CurrentWeapon;

namespace WeaponFieldStrip.Tests
{
    public class AKS74UTests : GameTest
    {
        static AKS74UGameController StartAKS74U(string mode)
        {
            return StartAK<AKS74UGameController>("aks74u", mode);
        }

        // AKS74U_Tutor_dis: no case, no ramrod; the flame arrestor after the control pull
        static Action[] StripSteps(AKS74UGameController ak)
        {
            // Drag moves by back times dx and back is Vector3.right, so -2 slides the arrestor
            // forward off the muzzle; the assembly's +2 slides it back on.
            return new Action[] { () => TakeOffMagazine(ak), () => PullCarrierAndTrigger(ak), () => Drag(ak.ArrestorObj, -2) }
                .Concat(CoverToGasTube(ak)).ToArray();
        }

        static Action[] AssemblySteps(AKS74UGameController ak)
        {
            // The shared six steps end with the safety on, so the arrestor goes on only after the
            // trigger pull and safety.
            return GasTubeToSafety(ak).Concat(new Action[] { () => Drag(ak.ArrestorObj, 2), () => PutOnMagazine(ak) })
                .ToArray();
        }

        [Fact]
        public void TheStripInTheTutorialsOrderWinsWithARecordPointsAndAMedal()
        {
            AKS74UGameController ak = StartAKS74U("detaching");
            Do(StripSteps(ak));

            AssertStripRecord(ak, Weapon.aks74u);
        }

        [Fact]
        public void TakingOffTheCoverBeforeTheFlameArrestorCostsThePenalty()
        {
            AKS74UGameController ak = StartAKS74U("detaching");
            Do(() => TakeOffMagazine(ak));
            PullCarrierAndTrigger(ak);
            // Index 0 is the cover's turn-and-slide, taken while the flame arrestor is still on,
            // one step ahead of the tutorial's order.
            Do(CoverToGasTube(ak)[0]);

            Assert.Equal(0.5f, ak.getPenalty());
        }

        [Fact]
        public void TheAssemblyInOrderWins()
        {
            AKS74UGameController ak = StartAKS74U("attaching");
            Do(AssemblySteps(ak));

            Assert.Equal(GameState.win, ak.gameState);
            Assert.Equal(0, ak.getPenalty());
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.aks74u).assembling);
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedTime()
        {
            AKS74UGameController ak = StartAKS74U("detaching_attaching");
            Do(StripSteps(ak));
            Do(AssemblySteps(ak));

            Assert.Equal(GameState.win, ak.gameState);
            Assert.Equal(ak.getRoundTimer(), ResultsController.getResult(Weapon.aks74u).disassembling_assembling);
            // Combined mode stores only the combined time, so the strip-only record stays 0.
            Assert.Equal(0, ResultsController.getResult(Weapon.aks74u).disassembling);
        }

        [Fact]
        public void FiringFiresTheMagazineDryAndShowsTheAccessoriesOnlyPast8000Points()
        {
            AKS74UGameController ak = StartAKS74U("firing");
            Assert.False(ak.KobraObj.gameObject.activeSelf);
            Assert.False(ak.SilencerObj.gameObject.activeSelf);
            Assert.True(PullCarrierAndTrigger(ak));
            PullTrigger(ak);
            // Two hammer falls, one from PullCarrierAndTrigger and one from the extra pull; each
            // pull's recoil took a round, leaving 27 of 30.
            Assert.Equal(2, ak.KurokObj.FireCount);
            Assert.Equal(27, ak.MagazinObj.ammo_size);
            FireDryAndReload(ak);

            // past 8000 points the menu unlocks them
            ResultsController.trySetResult(1.4f, Weapon.ak, ResultsController.ResultType.assembling);
            // The stored AK assembly result lifts the points, and the restart lets the new start
            // see it.
            NewProcess();
            ak = StartAKS74U("firing");
            Assert.True(ak.KobraObj.gameObject.activeSelf);
            Assert.True(ak.SilencerObj.gameObject.activeSelf);
            // Detached because the flame arrestor still holds the muzzle.
            Assert.Equal(AKS74UDulnik.State.detached, ak.SilencerObj.state);

            // a finger turns the Kobra sight up, where it stays, and down again
            AKS74UKobraSights kobra = ak.KobraObj;
            // Turn twists from the sight's current angle toward toAngle in five-degree steps, then
            // lets go.
            Do(Turn(kobra, kobra.toAngle));
            Assert.Equal(AKS74UKobraSights.State.opened, kobra.state);
            // The last argument is the precision in decimal places.
            Assert.Equal(kobra.toAngle.y, kobra.transform.localEulerAngles.y, 3);
            Do(Turn(kobra, kobra.fromAngle));
            Assert.Equal(AKS74UKobraSights.State.closed, kobra.state);

            // the silencer goes on in place of the flame arrestor; the shot through it is silent and without flash
            Drag(ak.ArrestorObj, -2);
            Drag(ak.SilencerObj, 2);
            Assert.Equal(AKS74UDulnik.State.attached, ak.SilencerObj.state);
            AKS74UFlameEmmiter flame = (AKS74UFlameEmmiter)ak.BulletEmmiterObj.FlameEmmiterObj;
            // False means no muzzle flash, since the silencer is on.
            Assert.False(PullCarrierAndTrigger(ak));
            // The flame's audio source holds exactly one clip, the silent one.
            Assert.Equal(new[] { flame.SilentFire }, flame.GetComponent<AudioSource>().played);
        }

        [Fact]
        public void EachTutorialShowsItsStepsTextAndClipToTheClosingText()
        {
            AKS74UGameController ak = StartAKS74U("tutorial_detach");
            // The clip names follow the strip order; RunTutorial expects one closing text beyond
            // the steps, shown with no clip.
            RunTutorial(ak, StripSteps(ak), i18nController.AKS74U_Tutor_dis, "AKS74U_dis",
                "Magazin KontrolSpusk Dulnik Krishka Prujina ZatvornayaRama Zatvor GasTube");

            NewProcess();
            ak = StartAKS74U("tutorial_attach");
            RunTutorial(ak, AssemblySteps(ak), i18nController.AKS74U_Tutor_ass, "AKS74U_ass",
                "GasTube Zatvor ZatvornayaRama Prujina Krishka Spusk Dulnik Magazin");
        }
    }
}
