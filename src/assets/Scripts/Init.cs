/*
 * Runs one-time global setup when the startup scene starts, picks an ads or no-ads sprite, then
 * loads the MainMenu scene. Initiate flags low-end hardware, sets the ads mode from the product
 * name, builds the version string and applies saved prefs before initializing results and
 * achievements.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Assets.Scripts
{
	public class Init : MonoBehaviour
	{
		public Image image;
		public Sprite spriteAds;
		public Sprite spriteNoads;

		public static bool isLowEndDevice;
		public static string version = string.Empty;
		public static bool isInited;

		private static string ads_str = string.Empty;

		// Use this for initialization
		void Start()
		{
			Initiate();
			
			if (AdsController.noAds)
			{
				image.sprite = spriteNoads;
			}
			else
			{
				image.sprite = spriteAds;
			}
			
			SceneManager.LoadScene("MainMenu");
		}

		public static void Initiate()
		{
			// Fewer than two cores or under 768 MB of memory marks the device low-end.
			if (SystemInfo.processorCount < 2 || SystemInfo.systemMemorySize<768)
			{
				isLowEndDevice = true;
			}
          
			if (Application.productName.EndsWith("NoAds",StringComparison.OrdinalIgnoreCase) && Application.genuine)
			{
				ads_str = "noAds";
				AdsController.InitiateAds(false);
			}
			else
			{
				AdsController.InitiateAds(true);
			}
         
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			if (!ChooseLang.isStartFromLangChoose)
			{
				i18nController.AutoChooseLang();
			}
          
			version = i18nController.txtVersion + Application.version + ads_str;
			if (isLowEndDevice)
			{
				version += "_le";
			}
			PrefsController.loadPrefs();
			// Prefs load first so the incremented run count builds on the saved value before being
			// written back.
			PrefsController.runCounter++;
			PrefsController.saveCurrent();
			QualitySettings.SetQualityLevel(PrefsController.graphicsQualityLevel);
			ResultsController.Init();
			AchievementsCtrl.Init();
			
			isInited=true;
		}
	}
}
