using Assets.Scripts;
using UnityEngine;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    // Each step as its part makes it: the part's own state methods, then the step report that the part makes on a frame.
    public class Glock17Tests : GameTest
    {
        static Glock17GameController Glock(string mode)
        {
            Glock17GameController g = (Glock17GameController)Start("glock17", mode);
            g.Resume();
            Frames(25);
            return g;
        }

        // in the order of Glock17_Tutor_dis
        static void Strip(Glock17GameController g)
        {
            g.magazineObj.Push();
            g.magazineObj.Detach();
            g.moveDetachingProgress(1);
            Frames(5);
            g.bulletEmmiterObj.Emmit();
            Frames(5);
            g.slideObj.PreAttach();
            g.slideObj.PreDetach();
            g.slideObj.Detach();
            g.moveDetachingProgress(3);
            Frames(5);
            g.recoilSpringObj.Detach();
            g.moveDetachingProgress(4);
            Frames(5);
            g.barrelObj.PreDetach();
            g.barrelObj.Detach();
            g.moveDetachingProgress(5);
            Frames(5);
        }

        // in the order of Glock17_Tutor_ass
        static void Assemble(Glock17GameController g)
        {
            g.barrelObj.PreDetach();
            g.barrelObj.PreAttach();
            g.barrelObj.AttachUnMove();
            Frames(5);
            g.recoilSpringObj.AttachFixed();
            g.moveAttachingProgress(2);
            Frames(5);
            g.slideObj.PreDetach();
            g.slideObj.PreAttach();
            g.slideObj.Attach();
            g.moveAttachingProgress(3);
            Frames(5);
            g.magazineObj.AttachMove();
            g.magazineObj.Attach();
            g.moveAttachingProgress(4);
            Frames(5);
        }

        [Fact]
        public void TheStripInTutorialOrderWinsWithARecord()
        {
            Glock17GameController g = Glock("detaching");
            Strip(g);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.glock17).disassembling);
            Assert.True(g.guiCtrl.txtNewRecord.enabled);
        }

        [Fact]
        public void TheSlideBeforeTheMagazineCostsThePenalty()
        {
            Glock17GameController g = Glock("detaching");
            g.slideObj.PreAttach();
            g.slideObj.PreDetach();
            g.slideObj.Detach();
            g.moveDetachingProgress(3);

            Assert.Equal(0.5f, g.getPenalty());
            Assert.Equal(GameController.GameState.playing, g.gameState);
        }

        [Fact]
        public void AssemblyInTutorialOrderWins()
        {
            Glock17GameController g = Glock("attaching");
            Assemble(g);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(GameController.FieldStripState.all_attached, g.field_strip_state);
            Assert.Equal(0, g.getPenalty());
        }

        [Fact]
        public void StripAndAssembleRecordsTheCombinedResult()
        {
            Glock17GameController g = Glock("detaching_attaching");
            Strip(g);
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Frames(25);
            Assemble(g);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.glock17).disassembling_assembling);
        }

        [Fact]
        public void TheTriggerFiresTheChamberedRoundAndTheMagazineHoldsOneLess()
        {
            Glock17GameController g = Glock("firing");
            Assert.Equal(17, g.magazineObj.ammo_size);
            // the slide racked: the round goes from the magazine into the chamber and the firing pin is caught
            g.bulletEmmiterObj.OnZatvor();
            g.firingPinObj.OnTrigger();
            // the firing pin safety lifted, as the trigger bar lifts it
            g.firingPinSafetyObj.firingPinReleasedPoint.transform.position = g.firingPinSafetyObj.firingPinSafetyPusherPoint.transform.position + Vector3.back;
            Frames(5);
            Assert.Equal(Glock17_trigger.State.blocked, g.triggerObj.state);

            // pulled back by its safety lever
            Vector3 trigger = g.triggerObj.transform.position;
            g.triggerObj.onTouchDown(trigger + Vector3.right * 5, trigger, 0);
            g.triggerObj.onTouch(trigger + Vector3.right * 3);
            Frames(5);

            Assert.True(g.bulletEmmiterObj.isBulletFired());
            Assert.Equal(Glock17_firingPin.State.released, g.firingPinObj.state);
            Assert.Equal(16, g.magazineObj.ammo_size);
        }

        [Fact]
        public void TheDetachTutorialShowsEachStepsText()
        {
            Glock17GameController g = Glock("tutorial_detach");
            Assert.Equal(i18nController.Glock17_Tutor_dis[0], g.guiCtrl.txtTutorHelp.text);
            Assert.True(g.guiCtrl.txtTutorHelp.enabled);

            g.magazineObj.Push();
            g.magazineObj.Detach();
            g.moveDetachingProgress(1);
            Assert.Equal(i18nController.Glock17_Tutor_dis[1], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheAttachTutorialShowsEachStepsText()
        {
            Glock17GameController g = Glock("tutorial_attach");
            Assert.Equal(i18nController.Glock17_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);

            g.barrelObj.PreDetach();
            g.barrelObj.PreAttach();
            g.barrelObj.AttachUnMove();
            Assert.Equal(i18nController.Glock17_Tutor_ass[1], g.guiCtrl.txtTutorHelp.text);
        }
    }
}
