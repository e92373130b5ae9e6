/*
 * Tests of the program's start, each booting the game or starting a weapon's scene through
 * GameTest. NewProcess between two starts lets the second run see what the first kept in
 * PlayerPrefs: the run counter and the penalty toggle. The locale test sets LC_ALL before each
 * Boot and puts the caller's value back afterwards.
 */
using System;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using WeaponFieldStrip.Player;
using Xunit;

namespace WeaponFieldStrip.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void TwoStartsCountRunsAndReachTheMainMenuInTheLocalesLanguage()
        {
            // the caller's value, possibly null, is put back in finally even when an assertion
            // fails
            string locale = Environment.GetEnvironmentVariable("LC_ALL");
            try
            {
                Environment.SetEnvironmentVariable("LC_ALL", "ru_RU.UTF-8");
                Boot();
                Assert.Equal(1, PrefsController.runCounter);
                Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
                Assert.StartsWith("Разборка оружия 3D v.", Init.version);

                NewProcess();
                Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
                Boot();
                // 2, not 1: the first boot's count outlived NewProcess
                Assert.Equal(2, PrefsController.runCounter);
                Assert.NotNull(Host.Menu);
                Assert.StartsWith("Weapon Field Strip 3D v.", Init.version);
            }
            finally
            {
                Environment.SetEnvironmentVariable("LC_ALL", locale);
            }
        }

        [Fact]
        public void AMistypedCommandIsRefusedBeforeTheStartIsCounted()
        {
            // exit code 2 for an unknown mode and for an extra argument; runCounter stays 0, so
            // both are refused before the start is counted
            Assert.Equal(2, Program.Main(new[] { "pm", "firnig" }));
            Assert.Equal(2, Program.Main(new[] { "pm", "firing", "jump" }));
            Assert.Equal(0, PlayerPrefs.GetInt("runCounter"));
        }

        [Fact]
        public void ThePenaltyToggledOnTheEndMenuIsOnAtTheNextStart()
        {
            PMGameController pm = (PMGameController)Start("pm", "detaching");
            PMTests.Play(pm);
            PMTests.Strip(pm);
            GUIController gui = pm.guiCtrl;
            Assert.True(gui.tglPenaltyIsGameOver.gameObject.activeSelf);
            gui.tglPenaltyIsGameOver.isOn = true;
            gui.changePenaltyIsGameOver();

            NewProcess();
            Assert.True(Start("pm", "detaching").guiCtrl.tglPenaltyIsGameOver.isOn);
        }

        [Fact]
        public void TheMenuStartsTheChosenWeaponsSceneInTheChosenMode()
        {
            Boot();
            Host.Menu.ChooseWeapon((int)PrefsController.CurrentWeapon.tt);
            Host.Menu.StartGame((int)MainMenuCtrl.GameStartMode.tutorial_detach);
            // the chosen scene becomes the active one only after a frame
            Frames(1);

            Assert.Equal("tt", SceneManager.GetActiveScene().name);
            Assert.Equal(MainMenuCtrl.GameStartMode.tutorial_detach, MainMenuCtrl.gameStartMode);
            Assert.Equal("tt", PlayerPrefs.GetString("currentWeapon"));
        }
    }
}
