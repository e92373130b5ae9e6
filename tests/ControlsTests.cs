/*
 * Tests of the controls shared by the weapons: the HUD's buttons, picking and shaking a part with
 * the mouse, and moving and zooming the camera. Mouse drives the input through the main camera's
 * projection and advances one frame, and Click pairs a press with a release. Each test starts a
 * weapon in a mode through GameTest's Start and reads the controller, GUI and camera it leaves.
 * The still-pose test calls NewProcess before each weapon and mode, so no earlier run's statics
 * carry into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;
using State = Assets.Scripts.GameController.GameState;

namespace WeaponFieldStrip.Tests
{
    public class ControlsTests : GameTest
    {
        /// <summary>
        /// The world point becomes a screen point through the main camera, the button is set, and
        /// one frame runs so the game reads it; a press and a release at one point thus take two
        /// frames.
        /// </summary>
        static void Mouse(Vector3 world, bool down, int button = 0)
        {
            Input.mousePosition = Host.MainCamera.WorldToScreenPoint(world);
            Input.SetMouseButton(button, down);
            Frames(1);
        }

        /// <summary>
        /// The AUG and Glock tests use this on the weapon's body to start the clock.
        /// </summary>
        internal static void Click(Vector3 world)
        {
            Mouse(world, true);
            Mouse(world, false);
        }

        // every object of the weapon where it stands and how often it has sounded
        static string Pose()
        {
            // Transform enumerates its children, so All yields a transform, then each descendant
            // depth first; where there is no AudioSource, the null count adds nothing to the line.
            IEnumerable<Transform> All(Transform t) => new[] { t }.Concat(t.Cast<Transform>().SelectMany(All));
            return string.Join("\n", All(GameObject.Find("Weapon").transform).Select(t => t.name + t.position + t.rotation
                + t.GetComponent<AudioSource>()?.played.Count));
        }

        [Fact]
        public void UntouchedEveryWeaponStandsStillInEveryModeAndNothingFiresOrCounts()
        {
            foreach (string weapon in Host.Weapons.Keys)
            {
                foreach (string mode in Enum.GetNames(typeof(MainMenuCtrl.GameStartMode)))
                {
                    // Each weapon and mode starts from fresh statics, so one run's counters or
                    // results cannot show in the next.
                    NewProcess();
                    GameController game = Start(weapon, mode);
                    // Ten frames let the scene settle before the pose is taken; the next 150 must
                    // change no position, rotation or sound count.
                    Frames(10);
                    string pose = weapon + " " + mode + "\n" + Pose();
                    Frames(150);
                    Assert.Equal(pose, weapon + " " + mode + "\n" + Pose());
                    Assert.Equal(0, game.progress_step + game.getPenalty());
                }
            }
        }

        [Fact]
        public void TheHudPausesResumesAndCountsTheTimeAndTheStripState()
        {
            PMGameController pm = (PMGameController)Start("pm", "detaching");
            GUIController gui = pm.guiCtrl;
            // resume is not shown before a pause: the player refuses it and the clock waits
            Assert.False(Host.Press("resume"));
            Assert.Equal(State.waiting_start, pm.gameState);
            Host.Press("escape");
            Assert.Equal(State.paused, pm.gameState);
            Assert.True(gui.inGameBlackMenu.activeSelf && gui.txtPause.enabled && gui.btnResume.activeSelf);

            // After ten frames the shown timer must read at least 0.1 and no more than the round
            // timer.
            gui.actionResume();
            Frames(10);
            Assert.Equal(State.playing, pm.gameState);
            Assert.False(gui.inGameBlackMenu.activeSelf);
            Assert.True(pm.getRoundTimer() > 0);
            Assert.InRange(float.Parse(gui.textTimer.text), 0.1f, pm.getRoundTimer());
            Assert.True(gui.objAssembledIndicator.activeSelf);

            // Paused, the round timer does not move over ten frames, and escape then resumes play.
            gui.actionPause();
            float timer = pm.getRoundTimer();
            Frames(10);
            Assert.Equal(timer, pm.getRoundTimer());
            Host.Press("escape");
            Assert.Equal(State.playing, pm.gameState);
            // a finger draws the magazine out: the weapon is no longer whole
            PMTests.Drag(pm.objMagazin, Vector3.back * 0.2f);
            Assert.False(gui.objAssembledIndicator.activeSelf);
        }

        [Fact]
        public void TheHudFlipsSwitchesTransparencyAndTimeScaleAndGoesBackToTheMenu()
        {
            PMGameController pm = (PMGameController)Start("pm", "firing");
            GUIController gui = pm.guiCtrl;
            Assert.True(gui.btnTransparent.activeSelf && gui.btnTimeScale.activeSelf);
            gui.actionFlip();
            Assert.True(pm.PM_rama.isFlipped);

            // The first step makes the slide transparent and leaves the frame solid; the second
            // makes the frame transparent too and shows level sprite 2.
            gui.actionToggleTransparentLevel();
            Assert.Same(pm.transparentPMmaterial, pm.objZatvor.GetComponent<Renderer>().material);
            Assert.Same(pm.solidPMmaterial, pm.PM_rama.GetComponent<Renderer>().material);
            gui.actionToggleTransparentLevel();
            Assert.Same(pm.transparentPMmaterial, pm.PM_rama.GetComponent<Renderer>().material);
            Assert.Same(gui.spriteLevel[2], gui.imgTransparentLevel.sprite);

            // The first time-scale step halves the scale and shows level sprite 1.
            gui.actionToggleTimeScaleLevel();
            Assert.Equal(0.5f, pm.TimeScale);
            Assert.Same(gui.spriteLevel[1], gui.imgTimeScaleLevel.sprite);
            // slower, the weapon still fires and its slide cycles: the case out, the next round chambered
            PMTests.Turn(pm.objPredohr, 30);
            PMTests.PullSlide(pm.objZatvor);
            PMTests.PullTrigger(pm.objSpusk, 120);
            BulletShell shell = pm.BulletEmmiterObj.bulletPoolObj.shells[0];
            Assert.Same(shell.shellMesh, shell.GetComponent<MeshFilter>().mesh);
            Assert.Equal(6, pm.objMagazin.ammo_size);

            gui.actionGoToMainMenu();
            Frames(1);
            // NewProcess set the counter to zero, so leaving for the menu shows here as exactly
            // one interstitial.
            Assert.Equal(1, AdsController.InterstitialCounter);
            Assert.NotNull(Host.Menu);
        }

        [Fact]
        public void TheMousePicksAPartOnTheTouchingLayerDragsAndShakesIt()
        {
            PMGameController pm = (PMGameController)Start("pm", "attaching");
            MultiTouchController touch = pm.mtCtrl;
            PM_magazin magazine = pm.objMagazin;
            Vector3 apart = magazine.transform.position;

            Mouse(apart, true);
            Assert.Same(magazine.gameObject, touch.touchedDetail_1);
            Assert.True(magazine.touchedDown);
            Assert.Equal(State.playing, pm.gameState);

            // With the button held, the pointer swings half a unit left and right in turn (i = 1
            // left, 2 right, and so on) over six frames.
            for (int i = 1; i <= 6; i++) Mouse(apart + new Vector3(i % 2 == 0 ? 0.5f : -0.5f, 0, 0), true);
            Assert.True(touch.isShaking(magazine.gameObject));
            Assert.NotEqual(apart, magazine.transform.position);

            Mouse(apart, false);
            Assert.Null(touch.touchedDetail_1);
            Assert.False(magazine.touchedDown);

            // A click at (8, 0, 0) leaves nothing touched.
            Click(new Vector3(8, 0, 0));
            Assert.Null(touch.touchedDetail_1);
        }

        [Fact]
        public void TheCameraMovesAndZoomsAndReplayResetsIt()
        {
            PMGameController pm = (PMGameController)Start("pm", "detaching");
            Transform camera = Host.MainCamera.transform;
            Vector3 start = camera.position;

            // Button 1 held from (8, 0, 0) to (7, 0, 1) pans the camera: its x changes and its
            // height does not.
            Mouse(new Vector3(8, 0, 0), true, 1);
            Mouse(new Vector3(7, 0, 1), true, 1);
            Mouse(new Vector3(7, 0, 1), false, 1);
            Assert.NotEqual(start.x, camera.position.x);
            Assert.Equal(start.y, camera.position.y);

            Vector3 moved = camera.position;
            // A scroll of 2 for one frame lowers the camera; the delta goes back to zero so later
            // frames do not keep zooming.
            Input.mouseScrollDelta = new Vector2(0, 2);
            Frames(1);
            Input.mouseScrollDelta = Vector2.zero;
            Assert.True(camera.position.y < moved.y);

            pm.guiCtrl.actionReplay();
            Assert.Equal(start, camera.position);
            Assert.Equal(State.waiting_start, pm.gameState);
        }
    }
}
