using Assets.Scripts;
using UnityEngine;
using Xunit;
using static WeaponFieldStrip.Tests.TTTests;
using static WeaponFieldStrip.Tests.AKTests;

namespace WeaponFieldStrip.Tests
{
    public class Glock17Tests : GameTest
    {
        static Glock17GameController Glock(string mode)
        {
            Glock17GameController g = (Glock17GameController)Start("glock17", mode);
            // the first touch (on the frame) starts the clock
            ControlsTests.Click(g.Glock17_rama.transform.position);
            Assert.Equal(GameController.GameState.playing, g.gameState);
            // The frames let the game settle before the first part is moved.
            Frames(25);
            return g;
        }

        // the slide pulled back to its end and let go: its spring takes it forward again
        static void RackSlide(Glock17GameController g)
        {
            Drag(g.slideObj, Steps(20, -1, 0));
            // The spring needs these frames to take the slide forward again; the next step would
            // otherwise find it still back.
            Frames(25);
        }

        // the trigger pulled through by its safety lever, a finger on it a unit ahead of its pivot turned back about the
        // pivot five degrees a frame, and held
        static void PullTrigger(Glock17GameController g)
        {
            Vector3 pivot = g.triggerObj.getPivot();
            // The touch starts one unit right of the pivot, and the pivot itself is passed as the
            // second point.
            g.triggerObj.onTouchDown(pivot + Vector3.right, pivot, 0);
            // Six turns of five degrees each bring the finger thirty degrees round the pivot.
            for (int i = 1; i <= 6; i++)
            {
                g.triggerObj.onTouch(pivot + Quaternion.Euler(0, 5 * i, 0) * Vector3.right);
                Frames(1);
            }
            // The trigger is held pulled for 24 more frames, so the shot and the slide's cycle
            // finish before the next step.
            Frames(24);
        }

        static void ReleaseTrigger(Glock17GameController g)
        {
            g.triggerObj.onTouchUp();
            Frames(5);
        }

        // the magazine out, dropped on the box of rounds beside the weapon, and back in; then the slide stop pressed down
        static void Reload(Glock17GameController g)
        {
            TakeOutMagazine(g);
            Assert.Equal(Glock17_magazine.State.detached, g.magazineObj.state);
            // Dropped on the box of rounds, the magazine is filled to 17.
            Drag(g.magazineObj, Steps(25, 0, -1));
            Assert.Equal(17, g.magazineObj.ammo_size);
            Drag(g.magazineObj, Steps(30, 0, 1));
            Assert.Equal(Glock17_magazine.State.attached, g.magazineObj.state);
            // With the magazine back in, the slide still stays open on its stop until the stop is
            // pressed.
            Assert.Equal(Glock17_slide.State.attached_zaderzka, g.slideObj.state);
            Down(g.slideStoperObj);
            // Turning the stop down by thirty degrees lets the slide go forward and chamber a
            // round.
            Twist(-30);
            Up(25);
        }

        // the magazine catch pressed, and the magazine drawn down out of the grip
        static void TakeOutMagazine(Glock17GameController g)
        {
            Drag(g.magazineLockObj, Steps(2, 0, 1));
            Drag(g.magazineObj, Steps(6, 0, -1));
        }

        // the slide lock pushed down, and the slide drawn off forward
        static void RemoveSlide(Glock17GameController g)
        {
            Drag(g.slideLockObj, Steps(4, 0, -1));
            Drag(g.slideObj, Steps(16, 1, 0));
        }

        // in the order of Glock17_Tutor_dis: magazine, chamber check, striker released, slide, spring, barrel
        static void Strip(Glock17GameController g)
        {
            TakeOutMagazine(g);
            RackSlide(g);
            PullTrigger(g);
            ReleaseTrigger(g);
            RemoveSlide(g);
            // the slide laid aside takes its spring with it
            Drag(g.slideObj, Steps(8, 0, -1));
            // Checked first so that the equality below cannot pass just because both parts sit at
            // the origin.
            Assert.NotEqual(Vector3.zero, g.slideObj.transform.position);
            Assert.Equal(g.slideObj.transform.position, g.recoilSpringObj.transform.position);
            Drag(g.recoilSpringObj, Steps(10, -1, 0));
            Drag(g.barrelObj, Steps(10, 0, -1));
        }

        // in the order of Glock17_Tutor_ass: barrel, spring, slide (back and down onto the frame, then back), magazine
        static void Assemble(Glock17GameController g)
        {
            Drag(g.barrelObj, Steps(20, 1, 1));
            Drag(g.recoilSpringObj, Steps(10, 1, 0));
            // The two step lists are joined into one drag: a short move down and back onto the
            // frame, then the long move back.
            Drag(g.slideObj, [.. Steps(5, -0.2f, -1), .. Steps(20, -1, 0)]);
            Drag(g.magazineObj, Steps(30, 0, 1));
        }

        [Fact]
        public void TheStripInTutorialOrderWinsWithARecord()
        {
            Glock17GameController g = Glock("detaching");
            Strip(g);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(0, g.getPenalty());
            // The record saved is exactly this round's time.
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.glock17).disassembling);
            Assert.True(g.guiCtrl.txtNewRecord.enabled);
        }

        [Fact]
        public void TheSlideStaysOnWhileTheStrikerIsHeldAndComesOffBeforeTheMagazineWithThePenalty()
        {
            Glock17GameController g = Glock("detaching");
            TakeOutMagazine(g);
            RackSlide(g);
            // The trigger is never pulled here, so the striker is still held.
            RemoveSlide(g);
            Frames(25);
            Assert.Equal(Glock17_slide.State.attached, g.slideObj.state);
            // The magazine and the chamber check count as steps, but the striker is not released,
            // so the slide is not removed.
            Assert.Equal(2, g.progress_step);

            // A second start in the same test; the prefs file and its results stay.
            NewProcess();
            g = Glock("detaching");
            RemoveSlide(g);
            Assert.Equal(Glock17_slide.State.detached, g.slideObj.state);
            // Taking the slide off with the magazine still in is out of order: it still comes off,
            // at a cost of 0.5, and play goes on.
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
            // After the strip the mode moves to its second half, so the same round goes on into
            // assembly.
            Assert.Equal(GameController.GameMode.detaching_attaching2, g.gameMode);
            Frames(25);
            Assemble(g);

            Assert.Equal(GameController.GameState.win, g.gameState);
            Assert.Equal(g.getRoundTimer(), ResultsController.getResult(PrefsController.CurrentWeapon.glock17).disassembling_assembling);
        }

        // the slide racked chambers a round; each pull of the trigger fires once, the slide's recoil throws the case out and
        // chambers the next, and the trigger fires again only once let go; the last shot leaves the slide held open on its
        // stop, until a reloaded magazine is in and the stop is pressed down
        [Fact]
        public void TheTriggerFiresShotAfterShotAsTheSlideCycles()
        {
            Glock17GameController g = Glock("firing");
            Glock17_bulletEmmiter round = g.bulletEmmiterObj;
            PullTrigger(g);
            ReleaseTrigger(g);
            // A trigger pull before racking fires nothing.
            Assert.False(round.isBulletFired());
            RackSlide(g);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            // Racking takes one round from the magazine: 17 becomes 16.
            Assert.Equal(16, g.magazineObj.ammo_size);
            Assert.Equal(Glock17_firingPin.State.onTrigger, g.firingPinObj.state);

            PullTrigger(g);
            // The first case thrown out shows its shell mesh.
            Assert.Same(round.bulletPoolObj.shells[0].shellMesh, round.bulletPoolObj.shells[0].GetComponent<MeshFilter>().mesh);
            Assert.Equal(BulletEmmiter.State.zatvor, round.state);
            // The round fired is gone, and the next one sits chambered.
            Assert.False(round.isBulletFired());
            Assert.Equal(15, g.magazineObj.ammo_size);
            Assert.True(g.slideObj.isSlideOnFirePosition());

            ReleaseTrigger(g);
            PullTrigger(g);
            Assert.Same(round.bulletPoolObj.shells[1].shellMesh, round.bulletPoolObj.shells[1].GetComponent<MeshFilter>().mesh);
            Assert.Equal(14, g.magazineObj.ammo_size);
            // each shot's bullet passed the muzzle: two flashes and shots heard
            Assert.Equal(2, g.bulletFiredObj.FlameEmmiterObj.GetComponent<AudioSource>().played.Count);

            // Shots 3 to 17 make seventeen in all: the sixteen rounds left in the magazine plus
            // the one chambered by racking.
            for (int shot = 3; shot <= 17; shot++)
            {
                ReleaseTrigger(g);
                Assert.Equal(Glock17_slide.State.attached, g.slideObj.state);
                PullTrigger(g);
            }
            Assert.Equal(17, g.bulletFiredObj.FlameEmmiterObj.GetComponent<AudioSource>().played.Count);
            Assert.Equal(Glock17_slide.State.attached_zaderzka, g.slideObj.state);
            Assert.Equal(g.slideObj.attachedZaderzkaBounds.transform.position, g.slideObj.transform.position);
            ReleaseTrigger(g);
            // held open, the slide keeps the trigger bar uncoupled from the let go trigger
            Assert.Equal(Glock17_trigger.State.blocked, g.triggerObj.state);
            Assert.Equal(Glock17_uncoupler.State.uncoupled, g.uncouplerObj.state);
            Reload(g);
            Assert.True(g.slideObj.isSlideOnFirePosition());
            // The refilled 17 less the round chambered when the stop was pressed: 16; after the
            // next shot, 15, with the 18th sound.
            Assert.Equal(16, g.magazineObj.ammo_size);
            PullTrigger(g);
            Assert.Equal(18, g.bulletFiredObj.FlameEmmiterObj.GetComponent<AudioSource>().played.Count);
            Assert.Equal(15, g.magazineObj.ammo_size);
        }

        [Fact]
        public void TheDetachTutorialRunsToItsClosingText()
        {
            Glock17GameController g = Glock("tutorial_detach");
            Assert.Equal(i18nController.Glock17_Tutor_dis[0], g.guiCtrl.txtTutorHelp.text);
            Assert.True(g.guiCtrl.txtTutorHelp.enabled);

            Strip(g);
            // Index 5 is the text left showing once the strip is done.
            Assert.Equal(i18nController.Glock17_Tutor_dis[5], g.guiCtrl.txtTutorHelp.text);
        }

        [Fact]
        public void TheAttachTutorialRunsToItsClosingText()
        {
            Glock17GameController g = Glock("tutorial_attach");
            Assert.Equal(i18nController.Glock17_Tutor_ass[0], g.guiCtrl.txtTutorHelp.text);

            Assemble(g);
            // Index 4 is the text left showing once the assembly is done.
            Assert.Equal(i18nController.Glock17_Tutor_ass[4], g.guiCtrl.txtTutorHelp.text);
        }
    }
}
