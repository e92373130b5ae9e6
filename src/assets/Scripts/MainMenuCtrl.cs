/*
 * Main-menu script. On Start it runs the one-time Init if Init.isInited is not yet set, then
 * checks achievement rules against saved counters and results, unlocks each rule that is met, and
 * finally asks ResultsController to send the achievements. Weapon buttons store the chosen weapon
 * through PrefsController. Mode buttons put the mode in the static gameStartMode and then load the
 * scene that is named after the current weapon.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts
{
    public class MainMenuCtrl : MonoBehaviour
    {
        public enum GameStartMode
        {
            firing, attaching, detaching, detaching_attaching, tutorial_attach, tutorial_detach
        }
        /// <summary>
        /// Static, so the value that StartGame sets can still be read after SceneManager.LoadScene
        /// has replaced this menu scene.
        /// </summary>
        public static GameStartMode gameStartMode;

        void Start()
        {
            // Guarded so that coming back to the menu does not run Init.Initiate a second time.
            if (!Init.isInited)
            {
                Init.Initiate();
            }
            UnlockAchieves();
        }

        // правила достижений, проверяемые при входе в главное меню
        void UnlockAchieves()
        {
            if (PrefsController.runCounter > 100)
            {
                AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.is100Launches);
            }
            if (AdsController.WasOpened() || AdsController.noAds)
            {
                AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isAds);
            }
            // For every weapon value W, the achievement looked up is the AchieveTypes member named
            // "isAllGold" followed by W's enum name. The match ignores case, and Enum.Parse throws
            // ArgumentException if no such member exists.
            foreach (PrefsController.CurrentWeapon weapon in Enum.GetValues(typeof(PrefsController.CurrentWeapon)))
            {
                if (ResultsController.CheckIfAllGold(weapon))
                {
                    AchievementsCtrl.UnlockAchieve((AchievementsCtrl.AchieveTypes)Enum.Parse(typeof(AchievementsCtrl.AchieveTypes), "isAllGold" + weapon, true));
                }
            }
            if (m4a1GameController.wasJamed)
            {
                AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.JamedM4A1);
            }

            // The thresholds add up rather than exclude one another. For example, a total of 9000
            // passes both the 4000 and 8000 checks, so it unlocks both of those accessories.
            int points = ResultsController.getOverallPtResults() + AchievementsCtrl.getUnlockedPoints();
            if (points > 4000)
            {
                AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isAKS74Acessory);
            }
            if (points > 8000)
            {
                AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isAKS74UAcessory);
            }
            if (points > 12000)
            {
                AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isSR3MAcessory);
            }
            if (points > 16000)
            {
                AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isM4A1Acessory);
            }
            if (points > 36000)
            {
                AchievementsCtrl.UnlockAchieve(AchievementsCtrl.AchieveTypes.isPP19Acessory);
            }
            // Called once, after every unlock check above has run.
            ResultsController.TrySendAchieves();
        }

        // кнопка выбора оружия
        public void ChooseWeapon(int weapon)
        {
            // The button's int is cast without a range check, so it must match a CurrentWeapon
            // value. The new choice is then saved at once.
            PrefsController.currentWeapon = (PrefsController.CurrentWeapon)weapon;
            PrefsController.saveCurrent();
        }

        // кнопки режимов: сцена оружия названа по PrefsController.CurrentWeapon
        public void StartGame(int mode)
        {
            gameStartMode = (GameStartMode)mode;
            // The mode is stored before loading so the new scene can read it. The scene must be
            // named exactly as the CurrentWeapon member's ToString() and must be in the build.
            SceneManager.LoadScene(PrefsController.currentWeapon.ToString());
        }

        // кнопка таблиц рекордов
        public void ShowLeaderBoards()
        {
            ResultsController.showLeaderBoards();
        }
    }
}
