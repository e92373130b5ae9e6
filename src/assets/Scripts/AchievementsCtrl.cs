/*
 * Keeps a static registry of achievements keyed by an enum, with each one's unlocked flag stored
 * in PlayerPrefs as 0 or 1 under the enum member's name. Init must run once before any lookup,
 * unlock or summary call, because those read the shared dictionary and throw on a missing key. A
 * second Init call throws on the duplicate Add. Unlocking writes the flag and updates the
 * in-memory state. The summary methods walk every entry to total the points or build Unity rich
 * text for display.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts;

namespace Assets.Scripts
{
    public class AchievementsCtrl
    {
        /// <summary>
        /// Shared by every static method and filled only by Init, so it stays empty until Init
        /// runs.
        /// </summary>
        private static Dictionary<AchieveTypes, Achievement> achieves_dict = new Dictionary<AchieveTypes, Achievement>();

        /// <summary>
        /// Each member's ToString() is used as its PlayerPrefs key, so renaming a member makes
        /// earlier saved progress for it unreachable.
        /// </summary>
        public enum AchieveTypes { isShared, isMarket, isAds, is100Launches, isAllGoldAK, isAllGoldVSS, isAllGoldAKS74, isAllGoldSR3M, isAllGoldAKS74U, isAllGoldM4A1, JamedM4A1, isAllGoldAPS, isAllGoldAPB, isAllGoldPM, isAllGoldGlock17, isAllGoldM1911A1, isAllGoldTT, isAllGoldPP19, isAllGoldAug, isAKS74Acessory, isAKS74UAcessory, isSR3MAcessory, isM4A1Acessory, isPP19Acessory }

        public static void Init()
        {   
            // Each Achievement constructor also reads or creates its PlayerPrefs key, so Init
            // doubles as the load step for saved state. The accessory entries carry 0 points: they
            // add nothing to the total and show no "+points" suffix.
            achieves_dict.Add(AchieveTypes.isAKS74Acessory, new Achievement(AchieveTypes.isAKS74Acessory, 0, i18nController.achieveAKS74Acessory));
            achieves_dict.Add(AchieveTypes.isAKS74UAcessory,new Achievement(AchieveTypes.isAKS74UAcessory, 0, i18nController.achieveAKS74UAcessory));
            achieves_dict.Add(AchieveTypes.isSR3MAcessory,new Achievement(AchieveTypes.isSR3MAcessory, 0, i18nController.achieveSR3MAcessory));
            achieves_dict.Add(AchieveTypes.isM4A1Acessory, new Achievement(AchieveTypes.isM4A1Acessory, 0, i18nController.achieveM4A1Acessory));
            achieves_dict.Add(AchieveTypes.isPP19Acessory, new Achievement(AchieveTypes.isPP19Acessory, 0, i18nController.achievePP19Acessory));
            achieves_dict.Add(AchieveTypes.isAllGoldAK, new Achievement(AchieveTypes.isAllGoldAK, 150, i18nController.achieveAKGold));
            achieves_dict.Add(AchieveTypes.isAllGoldVSS,new Achievement(AchieveTypes.isAllGoldVSS, 200, i18nController.achieveVSSGold));
            achieves_dict.Add(AchieveTypes.isAllGoldAKS74, new Achievement(AchieveTypes.isAllGoldAKS74, 150, i18nController.achieveAKS74Gold));
            achieves_dict.Add(AchieveTypes.isAllGoldSR3M, new Achievement(AchieveTypes.isAllGoldSR3M, 150, i18nController.achieveSR3MGold));
            achieves_dict.Add(AchieveTypes.isAllGoldAKS74U, new Achievement(AchieveTypes.isAllGoldAKS74U, 100, i18nController.achieveAKS74UGold));
            achieves_dict.Add(AchieveTypes.isAllGoldM4A1, new Achievement(AchieveTypes.isAllGoldM4A1, 150, i18nController.achieveM4A1Gold));
            achieves_dict.Add(AchieveTypes.JamedM4A1, new Achievement(AchieveTypes.JamedM4A1, 100, i18nController.achieveJamedM4A1));
            achieves_dict.Add(AchieveTypes.isAllGoldAPS, new Achievement(AchieveTypes.isAllGoldAPS, 100, i18nController.achieveAPSGold));
            achieves_dict.Add(AchieveTypes.isAllGoldAPB, new Achievement(AchieveTypes.isAllGoldAPB, 150, i18nController.achieveAPBGold));
            achieves_dict.Add(AchieveTypes.isAllGoldPM, new Achievement(AchieveTypes.isAllGoldPM, 100, i18nController.achievePMGold));
            achieves_dict.Add(AchieveTypes.isAllGoldGlock17, new Achievement(AchieveTypes.isAllGoldGlock17, 150, i18nController.achieveGlock17Gold));
            achieves_dict.Add(AchieveTypes.isAllGoldM1911A1,new Achievement(AchieveTypes.isAllGoldM1911A1, 150, i18nController.achieveM1911A1Gold));
            achieves_dict.Add(AchieveTypes.isAllGoldTT, new Achievement(AchieveTypes.isAllGoldTT,150, i18nController.achieveTTGold));
            achieves_dict.Add(AchieveTypes.isAllGoldPP19, new Achievement(AchieveTypes.isAllGoldPP19, 100, i18nController.achievePP19Gold));
            achieves_dict.Add(AchieveTypes.isAllGoldAug, new Achievement(AchieveTypes.isAllGoldAug, 100, i18nController.achieveAugGold));
            achieves_dict.Add(AchieveTypes.is100Launches, new Achievement(AchieveTypes.is100Launches, 100, i18nController.achieve100Launches));
            achieves_dict.Add(AchieveTypes.isAds, new Achievement(AchieveTypes.isAds, 100, i18nController.achieveIsAds));
            achieves_dict.Add(AchieveTypes.isMarket, new Achievement(AchieveTypes.isMarket, 100, i18nController.achieveIsMarket));
            achieves_dict.Add(AchieveTypes.isShared, new Achievement(AchieveTypes.isShared, 100, i18nController.achieveIsShare));

        }

        /// <summary>
        /// Returns true only on the first unlock of a type and false if it was already unlocked. A
        /// type that Init did not add raises KeyNotFoundException.
        /// </summary>
        public static bool UnlockAchieve(AchieveTypes type)
        {
          return achieves_dict[type].Unlock();
        }

        public static Achievement getAchieve(AchieveTypes type)
        {
            return achieves_dict[type];
        }

        /// <summary>
        /// Hands out the live dictionary rather than a copy, so changes made by the caller affect
        /// every other method here.
        /// </summary>
        public static Dictionary<AchieveTypes, Achievement> getAchieves()
        {
            return achieves_dict;
        }

        /// <summary>
        /// Sums points over unlocked entries only. For example, with isAllGoldVSS (200) and isAds
        /// (100) unlocked and the rest locked, the result is 300.
        /// </summary>
        public static int getUnlockedPoints()
        {
            int points = 0;
            foreach (var achiev in achieves_dict.Values)
			{
                if (achiev.isUnlocked)
                {
                    points+=achiev.points;
                }
			}
            return points;
        }

        /// <summary>
        /// Builds one string by concatenating every entry, locked or not, and ends each entry with
        /// two newlines.
        /// </summary>
        public static string getUnlockedRichText()
        {
            string r = string.Empty;
            foreach (var achiev in achieves_dict.Values)
            {
                if (achiev.isUnlocked)
                {
                    // Unlocked entries show the description in yellow bold. A point suffix in
                    // larger yellow text follows only when points are above zero. Locked entries
                    // are drawn in grey italics with the locked label.
                    r+="<color=yellow> <b>"+achiev.description+"</b> </color>";
                    if (achiev.points > 0)
                        r+=" <size=26><color=yellow>+"+achiev.points+i18nController.achievePlusPoints+"</color></size> \n\n";
                    else
                        r+="\n\n";
                }else
                    r+="<i><color=#888888>" + achiev.description + "</color> <color=#dddddd>"+i18nController.achieveLocked+"</color></i> \n\n";
            }
            return r;
        }

        #region Classe Achievement

        public class Achievement
        {
            
            public bool isUnlocked;
            public AchieveTypes type;
            public int points;
            public string description;
            
            /// <summary>
            /// If the key already exists, any nonzero stored value counts as unlocked. If it is
            /// missing, 0 is written and isUnlocked keeps its default of false.
            /// </summary>
            public Achievement(AchieveTypes t, int p, string d)
            {
                type = t;
                points = p;
                description = d;
                if (PlayerPrefs.HasKey(t.ToString()))
                {
                    isUnlocked = (PlayerPrefs.GetInt(t.ToString()) == 0) ? false : true;
                }
                else
                {
                    PlayerPrefs.SetInt(t.ToString(), 0);
                }
            }

            /// <summary>
            /// Writes 1 under the type's name and sets the in-memory flag, keeping the stored and
            /// live values in step.
            /// </summary>
            public bool Unlock()
            {
                // This guard makes repeat calls leave the stored value untouched and return false.
                // Callers can therefore grant a reward only once.
                if (!isUnlocked)
                {   
                    PlayerPrefs.SetInt(type.ToString(), 1);
                    isUnlocked = true;
                    return true;
                }
                return false;
            }
        }

        #endregion
    }
}
