using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Assets.Scripts;
using UnityEngine;
using WeaponFieldStrip.Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeaponFieldStrip.Tests
{
    /// <summary>Each test gets its own prefs file and the game's statics as a fresh process has them.</summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// A fresh file name per test instance, so no test reads results or settings saved by
        /// another.
        /// </summary>
        protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "wfs-tests", Guid.NewGuid() + ".txt");

        protected GameTest()
        {
            // Set before NewProcess and before any boot in the test, so every start within this
            // test uses this test's prefs file.
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile);
            NewProcess();
        }

        /// <summary>The statics as a new start of the program has them (the prefs file stays).</summary>
        protected static void NewProcess()
        {
            Init.isInited = false;
            // The field is non-public, so it is reset through reflection.
            typeof(Init).GetField("ads_str", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, string.Empty);
            ChooseLang.isStartFromLangChoose = false;
            foreach (Type t in new[] { typeof(ResultsController), typeof(AchievementsCtrl) })
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                {
                    // Every static dictionary on these two classes is emptied, whatever its name,
                    // so entries from an earlier test never carry over.
                    if (f.GetValue(null) is IDictionary d) d.Clear();
                }
            }
            PrefsController.currentWeapon = PrefsController.CurrentWeapon.ak;
            PrefsController.graphicsQualityLevel = 0;
            PrefsController.runCounter = 0;
            // A chained assignment: all four become false.
            PrefsController.penaltyIsGameOver = PrefsController.showFPS = PrefsController.vibrateOnFire = PrefsController.GPGLoggedIn = false;
            PrefsController.showShadows = PrefsController.useAccelCamera = PrefsController.invertCameraMove = PrefsController.oneFingerCameraMove = true;
            m4a1GameController.wasJamed = false;
            AdsController.InterstitialCounter = 0;
            GoogleMobileAdsController.wasOpened = GoogleMobileAdsController.initiated = false;
            GoogleMobileAdsController.interstitialsShown = 0;
            Application.productName = "Weapon Field Strip 3D";
            Social.Reset();
        }

        protected static void Boot() { Host.Boot(); }

        /// <summary>Starts the program and the weapon in the mode through the main menu.</summary>
        protected static GameController Start(string weapon, string mode)
        {
            Host.Boot();
            return Host.StartWeapon(weapon, mode);
        }

        protected static void Frames(int count) { Host.Frames(count); }

        /// <summary>Records past every points threshold, then a new start of the program, whose main menu unlocks the
        /// accessories that the points earn.</summary>
        protected static void EarnTheAccessories()
        {
            NewProcess();
            Boot();
            foreach (PrefsController.CurrentWeapon w in Enum.GetValues(typeof(PrefsController.CurrentWeapon)))
            {
                // A combined time of 0.1 for every weapon, meant to pass every points threshold.
                ResultsController.trySetResult(0.1f, w, ResultsController.ResultType.disassembling_assembling);
            }
            // The unlock happens only in the next boot's main menu, so the statics are reset again
            // while the prefs file with these results stays.
            NewProcess();
        }

        public void Dispose()
        {
            // Removes only this test's file.
            File.Delete(prefsFile);
        }
    }
}
