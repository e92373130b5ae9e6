/*
 * Holds the game's settings in static fields and mirrors them to Unity PlayerPrefs. loadPrefs
 * reads each key if it exists; otherwise it writes the field's current value so the key exists
 * from then on. saveCurrent writes the fields back, but only for keys that already exist, so
 * nothing is persisted until loadPrefs has created them. Booleans are stored as 0/1 ints, the
 * weapon as its enum name and the left panel item as an int from 0 to 4. Both methods end by
 * pushing the camera settings to CameraController.
 */
using UnityEngine;
using System;


namespace Assets.Scripts
{
    public class PrefsController
    {
        /////// --- INGAME PREFS ----/////
        public static CurrentWeapon currentWeapon;
        /// <summary>
        /// Stored and matched by member name, not by number, so renaming a member orphans saved
        /// values while reordering members is harmless.
        /// </summary>
        public enum CurrentWeapon
        {
            ak, 
            vss, 
            aks74, 
            sr3m, 
            aks74u, 
            m4a1, 
            aps, 
            apb, 
            pm, 
            glock17, 
            m1911a1, 
            tt, 
            pp19, 
            aug
        }
        /// <summary>
        /// Starts as prefs, the first member, until a stored index from 0 to 4 is read.
        /// </summary>
        public static CurrentLeftPanelItem currentLeftPanelItem;
        /// <summary>
        /// Persisted as ints 0 to 4 through explicit branches in loadPrefs and saveCurrent that
        /// follow this declaration order; a new member needs a branch in both methods.
        /// </summary>
        public enum CurrentLeftPanelItem
        {
            prefs,
            results,
            info,
            achieves,
            additional
        }
        /// <summary>
        /// Stored and restored as is, with no range check; the default of 0 is what gets written on
        /// first run.
        /// </summary>
        public static int graphicsQualityLevel;
        public static int runCounter;
        public static bool penaltyIsGameOver;
        public static bool showFPS;
        public static bool vibrateOnFire;
        public static bool GPGLoggedIn;
        /// <summary>
        /// These four default to true, so on first run they are written as 1.
        /// </summary>
        public static bool showShadows = true;
        public static bool useAccelCamera = true;
        public static bool invertCameraMove = true;
        public static bool oneFingerCameraMove = true;

        /// <summary>
        /// Each key is handled independently: read it if present, otherwise seed it from the field
        /// so that saveCurrent will later update it.
        /// </summary>
        public static void loadPrefs()
        {
            if (PlayerPrefs.HasKey("currentWeapon"))
            {
                // A stored string that matches no member leaves the loop without assigning, so
                // currentWeapon keeps whatever value it had.
                String value = PlayerPrefs.GetString("currentWeapon");
                foreach (CurrentWeapon current in Enum.GetValues(typeof(CurrentWeapon)))
                {
                    if (value == current.ToString())
                    {
                        currentWeapon = current;
                        break;
                    }
                }
            }
            else
            {
                // Seeds the key with "ak" whatever currentWeapon holds at this moment, and the
                // field itself is not changed here.
                PlayerPrefs.SetString("currentWeapon", CurrentWeapon.ak.ToString());
            }

            if (PlayerPrefs.HasKey("currentLeftPanelItem"))
            {
                // The five checks are independent; a stored value outside 0 to 4, for example 7,
                // matches none of them and leaves currentLeftPanelItem unchanged.
                if (PlayerPrefs.GetInt("currentLeftPanelItem") == 0)
                {
                    currentLeftPanelItem = CurrentLeftPanelItem.prefs;

                }
                if (PlayerPrefs.GetInt("currentLeftPanelItem") == 1)
                {
                    currentLeftPanelItem = CurrentLeftPanelItem.results;
                }
                if (PlayerPrefs.GetInt("currentLeftPanelItem") == 2)
                {
                    currentLeftPanelItem = CurrentLeftPanelItem.info;
                }
                if (PlayerPrefs.GetInt("currentLeftPanelItem") == 3)
                {
                    currentLeftPanelItem = CurrentLeftPanelItem.achieves;
                }
                if (PlayerPrefs.GetInt("currentLeftPanelItem") == 4)
                {
                    currentLeftPanelItem = CurrentLeftPanelItem.additional;
                }
            }
            else
            {
                // Seeds the key with 0, the int for prefs.
                PlayerPrefs.SetInt("currentLeftPanelItem", (int)CurrentLeftPanelItem.prefs);
            }

            if (PlayerPrefs.HasKey("graphicsQualityLevel"))
            {
                graphicsQualityLevel = PlayerPrefs.GetInt("graphicsQualityLevel");
            }
            else
            {
                // First run only: writes the field's current value so the key exists for
                // saveCurrent.
                PlayerPrefs.SetInt("graphicsQualityLevel", graphicsQualityLevel);
            }

            if (PlayerPrefs.HasKey("runCounter"))
            {
                runCounter = PlayerPrefs.GetInt("runCounter");
            }
            else
            {
                // Seeds the counter with the field's current value, 0 unless it was set before
                // this call.
                PlayerPrefs.SetInt("runCounter", runCounter);
            }

            if (PlayerPrefs.HasKey("penaltyIsGameOver"))
            {
                // Any nonzero int reads as true, so a stored 2 gives true just as 1 does.
                int value = PlayerPrefs.GetInt("penaltyIsGameOver");
                penaltyIsGameOver = (value != 0);
            }
            else
            {
                PlayerPrefs.SetInt("penaltyIsGameOver", (penaltyIsGameOver ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("showFPS"))
            {
                int value = PlayerPrefs.GetInt("showFPS");
                showFPS = (value != 0);
            }
            else
            {
                PlayerPrefs.SetInt("showFPS", (showFPS ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("vibrateOnFire"))
            {
                int value = PlayerPrefs.GetInt("vibrateOnFire");
                vibrateOnFire = (value != 0);
            }
            else
            {
                PlayerPrefs.SetInt("vibrateOnFire", (vibrateOnFire ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("showShadows"))
            {
                int value = PlayerPrefs.GetInt("showShadows");
                showShadows = (value != 0);
            }
            else
            {
                PlayerPrefs.SetInt("showShadows", (showShadows ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("useAccelCamera"))
            {
                int value = PlayerPrefs.GetInt("useAccelCamera");
                useAccelCamera = (value != 0);
            }
            else
            {
                PlayerPrefs.SetInt("useAccelCamera", (useAccelCamera ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("invertCameraMove"))
            {
                int value = PlayerPrefs.GetInt("invertCameraMove");
                invertCameraMove = (value != 0);
            }
            else
            {
                PlayerPrefs.SetInt("invertCameraMove", (invertCameraMove ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("oneFingerCameraMove"))
            {
                int value = PlayerPrefs.GetInt("oneFingerCameraMove");
                oneFingerCameraMove = (value != 0);
            }
            else
            {
                PlayerPrefs.SetInt("oneFingerCameraMove", (oneFingerCameraMove ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("GPGLoggedIn"))
            {
                int value = PlayerPrefs.GetInt("GPGLoggedIn");
                GPGLoggedIn = (value != 0);
            }
            else
            {
                // Seeds the key from the field, which is false unless it was set before loading.
                PlayerPrefs.SetInt("GPGLoggedIn", (GPGLoggedIn ? 1 : 0));
            }

            // Runs after every field is loaded so the camera receives the restored values rather
            // than the defaults.
            refreshControllers();
        }

        /// <summary>
        /// Writes each field only when its key already exists; a key never created by loadPrefs, or
        /// deleted since, is skipped without any error.
        /// </summary>
        public static void saveCurrent()
        {
            if (PlayerPrefs.HasKey("currentWeapon"))
            {
                // Saved by name, matching the name comparison that loadPrefs uses when reading.
                PlayerPrefs.SetString("currentWeapon", currentWeapon.ToString());
            }

            if(PlayerPrefs.HasKey("currentLeftPanelItem"))
            {
                // Exactly one branch matches the current value and writes its index; the same 0 to
                // 4 mapping as in loadPrefs.
                if (currentLeftPanelItem == CurrentLeftPanelItem.prefs)
                {
                    PlayerPrefs.SetInt("currentLeftPanelItem", 0);
                }
                if (currentLeftPanelItem == CurrentLeftPanelItem.results)
                {
                    PlayerPrefs.SetInt("currentLeftPanelItem", 1);
                }
                if (currentLeftPanelItem == CurrentLeftPanelItem.info)
                {
                    PlayerPrefs.SetInt("currentLeftPanelItem", 2);
                }
                if (currentLeftPanelItem == CurrentLeftPanelItem.achieves)
                {
                    PlayerPrefs.SetInt("currentLeftPanelItem", 3);
                }
                if (currentLeftPanelItem == CurrentLeftPanelItem.additional)
                {
                    PlayerPrefs.SetInt("currentLeftPanelItem", 4);
                }
            }
            
            if (PlayerPrefs.HasKey("graphicsQualityLevel"))
            {
                // Written without a range check, so whatever value the field holds is stored.
                PlayerPrefs.SetInt("graphicsQualityLevel", graphicsQualityLevel);
            }

            if (PlayerPrefs.HasKey("runCounter"))
            {
                PlayerPrefs.SetInt("runCounter", runCounter);
            }

            if (PlayerPrefs.HasKey("penaltyIsGameOver"))
            {
                // true is stored as 1 and false as 0, which loadPrefs reads back through its
                // nonzero test.
                PlayerPrefs.SetInt("penaltyIsGameOver", (penaltyIsGameOver ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("showFPS"))
            {
                PlayerPrefs.SetInt("showFPS", (showFPS ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("vibrateOnFire"))
            {
                PlayerPrefs.SetInt("vibrateOnFire", (vibrateOnFire ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("showShadows"))
            {
                PlayerPrefs.SetInt("showShadows", (showShadows ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("useAccelCamera"))
            {
                PlayerPrefs.SetInt("useAccelCamera", (useAccelCamera ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("invertCameraMove"))
            {
                PlayerPrefs.SetInt("invertCameraMove", (invertCameraMove ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("oneFingerCameraMove"))
            {
                PlayerPrefs.SetInt("oneFingerCameraMove", (oneFingerCameraMove ? 1 : 0));
            }

            if (PlayerPrefs.HasKey("GPGLoggedIn"))
            {
                // Persisted like the other flags, so after a restart GPGLoggedIn shows the last
                // saved value.
                PlayerPrefs.SetInt("GPGLoggedIn", (GPGLoggedIn ? 1 : 0));
            }
            // Re-applies the camera settings so a change made before saving takes effect at once.
            refreshControllers();
        }

        /// <summary>
        /// Forwards only the accelerometer and invert settings; the other fields are not pushed
        /// anywhere by this class.
        /// </summary>
        private static void refreshControllers()
        {
            CameraController.setUseAccel(useAccelCamera);
            CameraController.setInvertMove(invertCameraMove);
        }
    }
}
