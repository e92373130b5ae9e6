/*
 * tests for what the main menu and its controllers do between games: achievements unlocked at
 * boot, records and the points and medals drawn from them, when interstitials are shown, the
 * language, the map, panel animation and leaderboard reporting. Most tests write something (prefs,
 * a record, a flag), call Restart and then check what the new boot made of it. The prefs file is
 * the shared state between these steps, so the order of write, restart and check matters. One test
 * moves the ads build onto a prefs file of its own and deletes that file when done.
 */
using System;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WeaponFieldStrip.Player;
using Xunit;
using Weapon = Assets.Scripts.PrefsController.CurrentWeapon;
using Achieve = Assets.Scripts.AchievementsCtrl.AchieveTypes;
using ResultType = Assets.Scripts.ResultsController.ResultType;

namespace WeaponFieldStrip.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// reads the achievement's unlocked flag as AchievementsCtrl holds it now, so it reflects
        /// the last boot.
        /// </summary>
        static bool Unlocked(Achieve type) { return AchievementsCtrl.getAchieve(type).isUnlocked; }

        /// <summary>
        /// a fresh process and a new boot on the same prefs: what a test stored before this is read
        /// back as if the game were started again.
        /// </summary>
        static void Restart()
        {
            NewProcess();
            Boot();
        }

        [Fact]
        public void TheMenuUnlocksTheLaunchAchievementPastOneHundredStarts()
        {
            // with 99 stored, this boot makes the count 100 (asserted next), which is not yet past
            // one hundred; the restart makes it 101 and unlocks the achievement.
            PlayerPrefs.SetInt("runCounter", 99);
            Boot();
            Assert.Equal(100, PrefsController.runCounter);
            Assert.False(Unlocked(Achieve.is100Launches));

            Restart();
            Assert.True(Unlocked(Achieve.is100Launches));
            // the unlock is written to the prefs under the achievement's own name as 1.
            Assert.Equal(1, PlayerPrefs.GetInt(Achieve.is100Launches.ToString()));
        }

        [Fact]
        public void TheMenuUnlocksGoldAndAccessoriesFromTheRecordsPoints()
        {
            Boot();
            // AK assembling: gold at 12 s, 1000 * 12 / 3 = 4000 points, not past 4000
            ResultsController.trySetResult(3.0f, Weapon.ak, ResultType.assembling);
            Restart();
            Assert.Equal(4000, ResultsController.getOverallPtResults());
            Assert.False(Unlocked(Achieve.isAKS74Acessory));
            Assert.False(Unlocked(Achieve.isAllGoldAK));

            // 2.999 s gives 1000 * 12 / 2.999 = 4001.3, cut to 4001, just past 4000. The expected
            // total counts 4001 for it, and the two other results and the unlocked achievements'
            // points make up the rest.
            ResultsController.trySetResult(2.999f, Weapon.ak, ResultType.assembling);
            ResultsController.trySetResult(11f, Weapon.ak, ResultType.disassembling);
            ResultsController.trySetResult(24f, Weapon.ak, ResultType.disassembling_assembling);
            Restart();
            Assert.True(Unlocked(Achieve.isAllGoldAK));
            Assert.True(Unlocked(Achieve.isAKS74Acessory));
            // the next accessory stays locked at these points.
            Assert.False(Unlocked(Achieve.isAKS74UAcessory));
            Assert.Equal(4001 + 1000 + 1000 + 150, ResultsController.getOverallPtResults() + AchievementsCtrl.getUnlockedPoints());
        }

        [Fact]
        public void AClickedAdOrThePaidBuildUnlocksTheAdsAchievement()
        {
            // the paid build, first on fresh prefs: the achievement, and no interstitial however often a firing game is left
            Application.productName = "Weapon Field Strip 3D NoAds";
            Boot();
            Assert.True(AdsController.noAds);
            Assert.EndsWith("noAds", Init.version);
            Assert.True(Unlocked(Achieve.isAds));
            // six firing games left is one more than the ads build takes before its first
            // interstitial (see the next test). Zero shown here is therefore due to the paid
            // build.
            for (int i = 0; i < 6; i++)
            {
                Host.StartWeapon("pm", "firing");
                Host.Press("menu");
                Frames(1);
            }
            Assert.Equal(0, GoogleMobileAdsController.interstitialsShown);

            // the ads build on prefs of its own
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefsFile + ".ads");
            Restart();
            Assert.False(AdsController.noAds);
            Assert.False(Init.version.EndsWith("noAds"));
            Assert.False(Unlocked(Achieve.isAds));

            NewProcess();
            // set between the new process and the boot, so this boot sees the clicked ad and
            // unlocks the achievement.
            GoogleMobileAdsController.wasOpened = true;
            Boot();
            Assert.True(Unlocked(Achieve.isAds));
            // the ads build's prefs file is deleted so that it does not carry over into later
            // tests.
            System.IO.File.Delete(prefsFile + ".ads");
        }

        [Fact]
        public void LeavingAFiringGameShowsAnInterstitialOnlyAfterFiveTimes()
        {
            // a detaching game left first leaves the counter at zero: only firing games count
            // toward an interstitial.
            Start("pm", "detaching");
            Host.Press("menu");
            Frames(1);
            Assert.Equal(0, AdsController.InterstitialCounter);
            for (int i = 0; i < 5; i++)
            {
                Host.StartWeapon("pm", "firing");
                Host.Press("menu");
                Frames(1);
            }
            // five firing games left show none; the sixth, below, shows the first.
            Assert.Equal(0, GoogleMobileAdsController.interstitialsShown);
            Host.StartWeapon("pm", "firing");
            Host.Press("menu");
            Frames(1);
            Assert.Equal(1, GoogleMobileAdsController.interstitialsShown);
            Assert.NotNull(Host.Menu);
            // back on the menu the HUD's buttons are gone
            Assert.False(Host.Press("timescale"));
        }

        [Fact]
        public void TheChosenLanguageHoldsOverTheLocaleAndTheMenuDescribesTheChosenWeapon()
        {
            // LC_ALL is kept and put back in the finally block, because the test changes it for
            // the whole process.
            string locale = Environment.GetEnvironmentVariable("LC_ALL");
            try
            {
                Environment.SetEnvironmentVariable("LC_ALL", "ru_RU.UTF-8");
                // the locale says Russian but the chosen language is English, and the chosen one
                // wins.
                Host.Boot("english");
                Assert.Equal(i18nController.Language.english, i18nController.current_lang);
                Assert.StartsWith("Weapon Field Strip 3D v.", Init.version);
                Assert.Equal("AK", Host.Info.text.Trim());
                // the chosen weapon outlives the new process: the Russian boot below describes it,
                // not the AK.
                Host.Menu.ChooseWeapon((int)Weapon.pp19);

                NewProcess();
                Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
                Host.Boot("russian");
                Assert.StartsWith("Разборка оружия 3D v.", Init.version);
                Assert.Equal("ПП-19 «Бизон»", Host.Info.text.Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("LC_ALL", locale);
            }
        }

        [Fact]
        public void TheMapZoomsWithinItsLimitsAndClosesToTheMainMenu()
        {
            Boot();
            SceneManager.LoadScene("Map");
            Frames(2);
            zoomMaps zoom = GameObject.Find("Map").GetComponent<zoomMaps>();
            // one notch of scroll down doubles the width from 1 to 2.
            Input.mouseScrollDelta = new Vector2(0, -1);
            Frames(1);
            Assert.Equal(2, zoom.transform.localScale.x);
            // it zooms from its own scale: its depth stays as it was
            Assert.Equal(1, zoom.transform.localScale.z);
            // five more notches would go past the limit: the scale stops at maxScale.
            Input.mouseScrollDelta = new Vector2(0, -5);
            Frames(1);
            // the scroll is cleared so that later frames do not keep zooming.
            Input.mouseScrollDelta = Vector2.zero;
            Assert.Equal(zoom.maxScale.y, zoom.transform.localScale.y);

            zoom.CloseMap();
            Frames(1);
            Assert.NotNull(Host.Menu);
        }

        [Fact]
        public void APanelWakesWhenShownAndHidesOnceItsHideAnimationHasPlayed()
        {
            GameObject panel = new GameObject("Panel", typeof(RectTransform));
            panel.SetActive(false);
            GUIPanelAniCtrl ctrl = panel.AddComponent<GUIPanelAniCtrl>();
            ctrl.ShowAnimName = "show";
            ctrl.HideAnimName = "hide";
            // the hide clip is 0.5 s long. The controller has to find its length through the
            // animator's clips by the hide name.
            ctrl.aniCtrl = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "hide", length = 0.5f } } };
            ctrl.ShowPanel();
            Assert.True(panel.activeSelf);
            Assert.Equal(Animator.StringToHash("show"), panel.GetComponent<Animator>().playing);
            ctrl.HidePanel();
            Assert.Equal(Animator.StringToHash("hide"), panel.GetComponent<Animator>().playing);
            // after 20 frames the panel is still up and after 40 it is off: it waits for the hide
            // clip to play out instead of hiding at once.
            Frames(20);
            Assert.True(panel.activeSelf);
            Frames(20);
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void ARecordIsKeptAcrossStartsAndASlowerResultIsNone()
        {
            Boot();
            Assert.True(ResultsController.trySetResult(6.5f, Weapon.pm, ResultType.disassembling));
            // a slower time is not a record: it returns false and leaves 6.5 s in place.
            Assert.False(ResultsController.trySetResult(7f, Weapon.pm, ResultType.disassembling));
            Restart();
            Assert.Equal(6.5f, ResultsController.getResult(Weapon.pm).disassembling);
            // after the restart 6.5 s is still the record to beat, so a faster 6 s replaces it.
            Assert.True(ResultsController.trySetResult(6f, Weapon.pm, ResultType.disassembling));
        }

        [Fact]
        public void PointsAndMedalsFollowTheNormatives()
        {
            Boot();
            ResultsController.Normative norm = ResultsController.getNormative(Weapon.tt);
            // TT disassembling: gold 14 s, silver 17 s, bronze 20 s
            Assert.Equal(1000, ResultsController.calcPtResult(14f, Weapon.tt, ResultType.disassembling));
            Assert.Equal(14000, ResultsController.calcPtResult(0.5f, Weapon.tt, ResultType.disassembling));
            // a zero time gives no points, not a division by zero.
            Assert.Equal(0, ResultsController.calcPtResult(0f, Weapon.tt, ResultType.disassembling));
            // points exactly at a medal's threshold earn that medal; one point below drops to the
            // next tier, and below bronze there is none.
            Assert.Equal(ResultsController.MedalType.gold, ResultsController.calcMedalResult(norm.disToGoldPts, Weapon.tt, ResultType.disassembling));
            Assert.Equal(ResultsController.MedalType.silver, ResultsController.calcMedalResult(norm.disToGoldPts - 1, Weapon.tt, ResultType.disassembling));
            Assert.Equal(ResultsController.MedalType.silver, ResultsController.calcMedalResult(norm.disToSilverPts, Weapon.tt, ResultType.disassembling));
            Assert.Equal(ResultsController.MedalType.bronze, ResultsController.calcMedalResult(norm.disToSilverPts - 1, Weapon.tt, ResultType.disassembling));
            Assert.Equal(ResultsController.MedalType.no_medal, ResultsController.calcMedalResult(norm.disToBronzePts - 1, Weapon.tt, ResultType.disassembling));
        }

        [Fact]
        public void LeaderboardsReportTheRecordsOnlyWhenSignInIsAccepted()
        {
            Boot();
            ResultsController.trySetResult(6.5f, Weapon.pm, ResultType.disassembling);
            NewProcess();
            // without accepted sign-in the command still returns 0, but it reports nothing and
            // leaves the player logged out.
            Assert.Equal(0, Program.Main(new[] { "leaderboards" }));
            Assert.False(PrefsController.GPGLoggedIn);
            Assert.Empty(Social.reportedScores);

            NewProcess();
            Social.signInAccepted = true;
            Program.Main(new[] { "leaderboards" });
            Assert.True(PrefsController.GPGLoggedIn);
            // the 6.5 s record is reported as 6500, in milliseconds.
            Assert.Equal(6500, Social.reportedScores["LEADERBOARD_ID_PM_DISASSEMBLING"]);
            Assert.Equal(ResultsController.getOverallPtResults() + AchievementsCtrl.getUnlockedPoints(), Social.reportedScores["LEADERBOARD_ID_TOTAL_POINTS"]);
            // only two scores go out, the PM disassembling record and the total points:
            // leaderboards with no record are not reported.
            Assert.Equal(2, Social.reportedScores.Count);
        }
    }
}
