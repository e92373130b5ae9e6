/*
 * Holds the game's localized UI text in static fields and arrays, and lets a Text label switch to
 * English or to a per-weapon resource file. AutoChooseLang maps the device language to Russian()
 * or English(). Each of those sets current_lang and then overwrites every static string and every
 * tutorial array slot in place, so other code reads the new language through the same fields and
 * array references. Refresh, run from Start on each instance, reads current_lang to decide what
 * its own Text shows. The static text stays null until one of the two language methods has run,
 * and labels that were already refreshed keep their text until Refresh is called again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// Only Refresh uses the instance fields; the static members are shared by every instance and
    /// outlive scene changes, so one language call serves the whole game.
    /// </summary>
    public class i18nController : MonoBehaviour 
    {
        /// <summary>
        /// When true, Refresh ignores EnglishTranslation and replaces the whole label with a
        /// TextAsset chosen by the current weapon and language. When false, only the English
        /// setting changes the label.
        /// </summary>
        public bool useResource;
        /// <summary>
        /// Shown only when current_lang is english and useResource is false. A literal backslash
        /// followed by n, as typed in the Inspector, becomes a line break, so typing Line1\nLine2
        /// shows two lines.
        /// </summary>
        public string EnglishTranslation = "text";

        /// <summary>
        /// Refresh tests each value with its own equality check. A value added here would leave a
        /// resource-backed label unchanged until Refresh gets a matching branch.
        /// </summary>
        public enum Language
        {
            russian,
            english
        }

        /// <summary>
        /// Because this is static, one setting serves every instance. It starts as russian even
        /// though no string field is filled until Russian() or English() runs. In that state,
        /// Refresh on a non-resource label leaves the text as authored.
        /// </summary>
        public static Language current_lang = Language.russian;

		//account 
		public static string txtVersion;
		public static string txtShare1;
		public static string txtShare2;
		/// <summary>
		/// The two plus-suffixes open with two spaces and carry no number, so a value placed before
		/// them stays separated: 250 followed by achievePlusPoints reads "250  pts.". achieveLocked
		/// opens with " - " in the same suffix shape.
		/// </summary>
		public static string achievePlusPoints;
		public static string achievePlusSeconds;
		public static string achieveLocked;
		public static string achieve100Launches;
		public static string achieveIsAds;
		public static string achieveIsShare;
		public static string achieveIsMarket;
		/// <summary>
		/// Both language methods assign every one of these achievement fields. A field assigned in
		/// only one method would keep the other language's text after a switch, or stay null if
		/// that method never ran.
		/// </summary>
		public static string achieveAKGold;
		public static string achieveVSSGold;
		public static string achieveAKS74Gold;
		public static string achieveSR3MGold;
		public static string achieveAKS74UGold;
		public static string achieveM4A1Gold;
		public static string achieveJamedM4A1;
		public static string achieveAPSGold;
		public static string achieveAPBGold;
		public static string achievePMGold;
		public static string achieveGlock17Gold;
		public static string achieveM1911A1Gold;
		public static string achieveTTGold;
		public static string achievePP19Gold;
		public static string achieveAugGold; 
		/// <summary>
		/// The accessory texts carry their score thresholds inside the string (4000, 8000, 12000,
		/// 16000 and 36000 points). Nothing in this class compares scores against them, so changing
		/// a threshold means editing both languages.
		/// </summary>
		public static string achieveAKS74Acessory; 
		public static string achieveSR3MAcessory; 
		public static string achieveAKS74UAcessory; 
		public static string achieveM4A1Acessory; 
		public static string achievePP19Acessory; 

		// tutor

		// AK
		public static string[] AK_Tutor_dis = new string[10];
		/// <summary>
		/// Each weapon has a _dis and an _ass array, allocated once here with a fixed length. The
		/// language methods write into existing slots and never replace the arrays, so a reference
		/// taken before a switch sees the new text. The length must equal the number of slots
		/// written, and the last slot holds the closing "complete" line. With 10 slots, indices 0-8
		/// hold steps 1 to 9 and index 9 holds the closing line.
		/// </summary>
		public static string[] AK_Tutor_ass = new string[10];
		// VSS
		public static string[] VSS_Tutor_dis = new string[14];
		/// <summary>
		/// 14 slots: 13 numbered steps at indices 0-12 and the closing line at index 13, the
		/// longest sequence here.
		/// </summary>
		public static string[] VSS_Tutor_ass = new string[14];
		// AKS74
		public static string[] AKS74_Tutor_dis = new string[10];
		/// <summary>
		/// Same length as AK: nine numbered steps plus the closing line.
		/// </summary>
		public static string[] AKS74_Tutor_ass = new string[10];
		// SR3M
		public static string[] SR3M_Tutor_dis = new string[11];
		/// <summary>
		/// 11 slots: steps 1-10 and the closing line at index 10.
		/// </summary>
		public static string[] SR3M_Tutor_ass = new string[11];
		// AKS74U
		public static string[] AKS74U_Tutor_dis = new string[9];
		/// <summary>
		/// 9 slots: steps 1-8 and the closing line at index 8.
		/// </summary>
		public static string[] AKS74U_Tutor_ass = new string[9];
		// M4A1
		public static string[] M4A1_Tutor_dis = new string[8];
		/// <summary>
		/// 8 slots: seven steps plus the closing line, the same count for both arrays.
		/// </summary>
		public static string[] M4A1_Tutor_ass = new string[8];
		// APS
		public static string[] APS_Tutor_dis = new string[5];
		/// <summary>
		/// Five slots, but the labels read 1, 2, 3.1, 3.2 because step 3 spans indices 2 and 3. The
		/// printed step number is therefore not always index plus one.
		/// </summary>
		public static string[] APS_Tutor_ass = new string[5];
		// APB
		public static string[] APB_Tutor_dis = new string[8];
		/// <summary>
		/// 8 slots each: seven numbered steps plus the closing line.
		/// </summary>
		public static string[] APB_Tutor_ass = new string[8];
		// PM
		public static string[] PM_Tutor_dis = new string[6];
		/// <summary>
		/// _dis has 6 slots and _ass only 5. The removal list has 1, 2, 3.1, 3.2, 4 and the closing
		/// line, while the assembly list has 1, 2, 3.1, 3.2 and the closing line.
		/// </summary>
		public static string[] PM_Tutor_ass = new string[5];
		// Glock17
		public static string[] Glock17_Tutor_dis = new string[6];
		/// <summary>
		/// 6 against 5 because the removal list has five numbered entries and the assembly list
		/// four. Several sub-steps packed into one string still use a single slot.
		/// </summary>
		public static string[] Glock17_Tutor_ass = new string[5];
		// M1911A1
		public static string[] M1911A1_Tutor_dis = new string[10];
		/// <summary>
		/// 10 against 9: nine removal steps against eight assembly steps. Assembly step 6 keeps its
		/// sub-steps inside one slot.
		/// </summary>
		public static string[] M1911A1_Tutor_ass = new string[9];
		// TT
		public static string[] TT_Tutor_dis = new string[9];
		/// <summary>
		/// 9 against 8: eight removal steps against seven assembly steps, each list followed by its
		/// closing line.
		/// </summary>
		public static string[] TT_Tutor_ass = new string[8];
		// PP19
		public static string[] PP19_Tutor_dis = new string[8];
		/// <summary>
		/// 8 slots each: seven steps plus the closing line.
		/// </summary>
		public static string[] PP19_Tutor_ass = new string[8];
		// AUG
		public static string[] AUG_Tutor_dis = new string[7];
		/// <summary>
		/// 7 against 6: six removal steps against five assembly steps.
		/// </summary>
		public static string[] AUG_Tutor_ass = new string[6];

        /// <summary>
        /// Picks the language once from Application.systemLanguage. Russian, Belarusian and
        /// Ukrainian map to Russian(), and any other value, including SystemLanguage.Unknown, maps
        /// to English(). It fills the static text but refreshes no label, so call it before labels
        /// run Start.
        /// </summary>
        public static void AutoChooseLang()
        {
            if (Application.systemLanguage == SystemLanguage.Russian ||
                Application.systemLanguage == SystemLanguage.Belarusian ||
                Application.systemLanguage == SystemLanguage.Ukrainian
           )
            { Russian(); }
            else
            { English(); }
        }

		/// <summary>
		/// Unity calls Start once per enabled instance before its first Update. It reads
		/// current_lang at that moment, so a language chosen later appears on this label only after
		/// another Refresh call.
		/// </summary>
		void Start ()
		{
            Refresh ();
		}

        /// <summary>
        /// Rewrites this object's Text according to current_lang. In resource mode it loads a whole
        /// TextAsset for the current weapon and language. Otherwise only English replaces the text,
        /// with EnglishTranslation, and Russian leaves the label as it is. After an English
        /// Refresh, a later Russian Refresh therefore does not bring back the earlier text.
        /// </summary>
        public void Refresh()
	    {
            // GetComponent only looks at this GameObject. The non-resource branch tests the result
            // with Unity's object truth check, so a missing Text is skipped there.
            var childText = GetComponent<Text>();
            if (useResource)
            {
                // The resource name is the weapon value's string form, an underscore and a
                // language suffix. A value whose string form is AK yields "AK_info_ru" or
                // "AK_info_en", loaded from a Resources folder by name without a file extension.
                var resPath = PrefsController.currentWeapon.ToString() + "_";
                // These are two independent checks rather than if/else. With the two enum values,
                // exactly one of them matches.
                if (current_lang == Language.russian)
                {
                     // Resources.Load with typeof(TextAsset) returns an Object that the cast
                     // narrows. Its .text is the whole file content with its real line breaks, so
                     // no backslash-n conversion is needed here.
                     childText.text = ((TextAsset)Resources.Load(resPath + "info_ru", typeof(TextAsset))).text;
                }
                if (current_lang == Language.english)
                {
                    childText.text = ((TextAsset)Resources.Load(resPath + "info_en", typeof(TextAsset))).text;
                }
            }
            else if(childText && current_lang == Language.english)
	            childText.text = EnglishTranslation.Replace("\\n", "\n");
        }

        /// <summary>
        /// Sets current_lang, then overwrites every shared string field and every tutorial slot
        /// with Russian text. Repeated calls write the same values again. Labels that already ran
        /// Refresh are not updated by this call.
        /// </summary>
        public static void Russian ()
        {
            current_lang = Language.russian;

			// Users' account
			txtVersion = "Разборка оружия 3D v.";
			// Joined around a score, these two parts form the share message. The "\n" breaks
			// inside txtShare2 split it into three lines.
			txtShare1 = "Я набрал ";
			txtShare2 = " баллов в игре \"Разборка оружия 3D\" \n Зацени игру \n play.google.com/store/apps/details?id=com.tallevo.WeaponFieldStrip";
			achievePlusPoints = "  балл.";
			achievePlusSeconds = "  сек.";
			achieveLocked = " - Достижение не открыто";
			achieve100Launches = "Больше 100 запусков игры ";
			achieveIsAds = "Спонсор (купить игру или кликнуть рекламу) ";
			achieveAKGold = "Получить  три  золота  за  АК ";
			achieveVSSGold = "Получить  три  золота  за  ВСС ";
			achieveAKS74Gold = "Получить  три  золота  за  АКС-74";
			achieveSR3MGold = "Получить  три  золота  за  СР-3М";
			achieveAKS74UGold = "Получить  три  золота  за  АКС-74У";
			achieveM4A1Gold = "Получить  три  золота  за  M4A1";
			achieveJamedM4A1 = "M4A1  заклинило ";
			achieveAPSGold = "Получить  три  золота  за  АПС ";
			achieveAPBGold = "Получить  три  золота  за  АПБ ";
			achievePMGold = "Получить  три  золота  за  ПМ ";
			achieveGlock17Gold = "Получить  три  золота  за  Glock 17 ";
			achieveM1911A1Gold = "Получить  три  золота  за  M1911-A1 ";
			achieveTTGold = "Получить  три  золота  за  ТТ ";
			achievePP19Gold = "Получить  три  золота  за  ПП-19 ";
			achieveAugGold = "Получить  три  золота  за  AUG ";
			achieveIsShare = "Поделиться игрой с друзьями ";
			achieveIsMarket = "Поставить оценку в Маркете ";
			// Each threshold here should equal the one in the matching English line, for example
			// 4000 for AKS-74 in both methods.
			achieveAKS74Acessory = "Набрать больше 4000 баллов:  АКС-74 + оптика, глушитель, штык-нож, подствольник";
			achieveAKS74UAcessory = "Набрать больше 8000 баллов:  АКС-74У + оптика, глушитель";
			achieveSR3MAcessory = "Набрать больше 12000 баллов:  СР-3М + оптика, глушитель";
			achieveM4A1Acessory = "Набрать больше 16000 баллов:  M4A1 + оптика, глушитель";
			achievePP19Acessory = "Набрать больше 36000 баллов:  ПП-19 + оптика, глушитель";

			// AK
			AK_Tutor_ass[0] = "1 - Присоединить газовую трубку";
			// In this method the AK _ass block comes before _dis, while English() fills _dis
			// first. The order of blocks does not matter because each assignment targets its own
			// slot.
			AK_Tutor_ass[1] = "2 - Присоединить затвор к затворной раме"; 
			AK_Tutor_ass[2] = "3 - Присоединить затворную раму";
			AK_Tutor_ass[3] = "4 - Присоединить Возвратный механизм";
			AK_Tutor_ass[4] = "5 - Присоединить крышку ствольной коробки";
			AK_Tutor_ass[5] = "6 - Спустить курок (нажатием на спуск), поставить на предохранитель";
			AK_Tutor_ass[6] = "7 - Вставить шомпол";
			AK_Tutor_ass[7] = "8 - Вставить пенал";
			AK_Tutor_ass[8] = "9 - Присоединить магазин";
			AK_Tutor_ass[9] = "Сборка закончена";

			AK_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			AK_Tutor_dis[1] = "2 - Проверить что оружие разряжено, произвести контрольный спуск";
			AK_Tutor_dis[2] = "3 - Вынуть пенал";
			AK_Tutor_dis[3] = "4 - Вынуть шомпол";
			AK_Tutor_dis[4] = "5 - Снять крышку ствольной коробки";
			AK_Tutor_dis[5] = "6 - Отсоединить возвратный механизм";
			AK_Tutor_dis[6] = "7 - Вынуть затворную раму";
			// One slot holds three lines through its two "\n" breaks. The same hint sits in AKS74
			// index 7, VSS index 9, SR3M index 7 and AKS74U index 6.
			AK_Tutor_dis[7] = "8 - Вынуть затвор из затворной рамы \n (подсказка: потрясите затворную раму влево-вправо, \n либо выньте затвор пальцем)";
			AK_Tutor_dis[8] = "9 - Отсоединить газовую трубку";
			AK_Tutor_dis[9] = "Разборка закончена";

			// AKS74
			AKS74_Tutor_ass[0] = "1 - Присоединить газовую трубку";
			// Matches AK for indices 0-5. Indices 6 and 7 differ: the muzzle step takes index 6
			// and the rod step moves to 7, and there is no case step.
			AKS74_Tutor_ass[1] = "2 - Присоединить затвор к затворной раме"; 
			AKS74_Tutor_ass[2] = "3 - Присоединить затворную раму";
			AKS74_Tutor_ass[3] = "4 - Присоединить Возвратный механизм";
			AKS74_Tutor_ass[4] = "5 - Присоединить крышку ствольной коробки";
			AKS74_Tutor_ass[5] = "6 - Спустить курок (нажатием на спуск), поставить на предохранитель";
			AKS74_Tutor_ass[6] = "7 - Присоединить дульный тормоз-компенсатор";
			AKS74_Tutor_ass[7] = "8 - Вставить шомпол";
			AKS74_Tutor_ass[8] = "9 - Присоединить магазин";
			AKS74_Tutor_ass[9] = "Сборка закончена";

			AKS74_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			AKS74_Tutor_dis[1] = "2 - Проверить что оружие разряжено, произвести контрольный спуск";
			AKS74_Tutor_dis[2] = "3 - Вынуть шомпол";
			// Removal is the reverse of assembly, so the muzzle device comes off at index 3, right
			// after the rod.
			AKS74_Tutor_dis[3] = "4 - Отсоединить дульный тормоз-компенсатор";
			AKS74_Tutor_dis[4] = "5 - Снять крышку ствольной коробки";
			AKS74_Tutor_dis[5] = "6 - Отсоединить возвратный механизм";
			AKS74_Tutor_dis[6] = "7 - Вынуть затворную раму";
			AKS74_Tutor_dis[7] = "8 - Вынуть затвор из затворной рамы \n (подсказка: потрясите затворную раму влево-вправо, \n либо выньте затвор пальцем)";
			AKS74_Tutor_dis[8] = "9 - Отсоединить газовую трубку";
			AKS74_Tutor_dis[9] = "Разборка закончена";

			// VSS
			VSS_Tutor_ass[0] = "1 - Присоединить приклад";
			VSS_Tutor_ass[1] = "2 - Присоединить газовую трубку";
			VSS_Tutor_ass[2] = "3 - Присоединить цевьё";
			VSS_Tutor_ass[3] = "4 - Присоединить затвор к затворной раме";
			VSS_Tutor_ass[4] = "5 - Присоединить затворную раму";
			VSS_Tutor_ass[5] = "6 - Присоединить ударник";
			VSS_Tutor_ass[6] = "7 - Присоединить направляющую с боевой пружиной";
			VSS_Tutor_ass[7] = "8 - Присоединить возвратный механизм";
			VSS_Tutor_ass[8] = "9 - Присоединить крышку ствольной коробки";
			VSS_Tutor_ass[9] = "10 - Поставить на предохранитель";
			VSS_Tutor_ass[10] = "11 - Присоединить глушитель";
			VSS_Tutor_ass[11] = "12 - Присоединить оптический прицел";
			VSS_Tutor_ass[12] = "13 - Присоединить магазин";
			VSS_Tutor_ass[13] = "Сборка закончена";

			VSS_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			VSS_Tutor_dis[1] = "2 - Проверить что оружие разряжено, произвести контрольный спуск";
			VSS_Tutor_dis[2] = "3 - Отсоединить оптический прицел";
			VSS_Tutor_dis[3] = "4 - Отделить глушитель";
			VSS_Tutor_dis[4] = "5 - Отделить крышку ствольной коробки";
			VSS_Tutor_dis[5] = "6 - Отделить возвратный механизм";
			VSS_Tutor_dis[6] = "7 - Отделить направляющую с боевой пружиной";
			VSS_Tutor_dis[7] = "8 - Отделить ударник";
			VSS_Tutor_dis[8] = "9 - Отделить затворную раму";
			VSS_Tutor_dis[9] = "10 - Отделить затвор от затворной рамы \n (подсказка: потрясите затворную раму влево-вправо, \n либо выньте затвор пальцем)";
			VSS_Tutor_dis[10] = "11 - Отделить цевьё";
			VSS_Tutor_dis[11] = "12 - Отделить газовую трубку";
			VSS_Tutor_dis[12] = "13 - Отделить приклад";
			VSS_Tutor_dis[13] = "Разборка закончена";

			// SR3M
			SR3M_Tutor_ass[0] = "1 - Присоединить газовую трубку";
			SR3M_Tutor_ass[1] = "2 - Присоединить цевьё";
			SR3M_Tutor_ass[2] = "3 - Присоединить затвор к затворной раме";
			SR3M_Tutor_ass[3] = "4 - Присоединить затворную раму";
			SR3M_Tutor_ass[4] = "5 - Присоединить ударник";
			SR3M_Tutor_ass[5] = "6 - Присоединить направляющую с боевой пружиной";
			SR3M_Tutor_ass[6] = "7 - Присоединить возвратный механизм";
			SR3M_Tutor_ass[7] = "8 - Присоединить крышку ствольной коробки";
			SR3M_Tutor_ass[8] = "9 - Поставить на предохранитель";
			SR3M_Tutor_ass[9] = "10 - Присоединить магазин";
			SR3M_Tutor_ass[10] = "Сборка закончена";

			SR3M_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			SR3M_Tutor_dis[1] = "2 - Проверить что оружие разряжено, произвести контрольный спуск";
			SR3M_Tutor_dis[2] = "3 - Отделить крышку ствольной коробки";
			SR3M_Tutor_dis[3] = "4 - Отделить возвратный механизм";
			SR3M_Tutor_dis[4] = "5 - Отделить направляющую с боевой пружиной";
			SR3M_Tutor_dis[5] = "6 - Отделить ударник";
			SR3M_Tutor_dis[6] = "7 - Отделить затворную раму";
			SR3M_Tutor_dis[7] = "8 - Отделить затвор от затворной рамы \n (подсказка: потрясите затворную раму влево-вправо, \n либо выньте затвор пальцем)";
			SR3M_Tutor_dis[8] = "9 - Отделить цевьё";
			SR3M_Tutor_dis[9] = "10 - Отделить газовую трубку";
			SR3M_Tutor_dis[10] = "Разборка закончена";

			// AKS74U
			AKS74U_Tutor_ass[0] = "1 - Присоединить газовую трубку";
			AKS74U_Tutor_ass[1] = "2 - Присоединить затвор к затворной раме"; 
			AKS74U_Tutor_ass[2] = "3 - Присоединить затворную раму";
			AKS74U_Tutor_ass[3] = "4 - Присоединить Возвратный механизм";
			AKS74U_Tutor_ass[4] = "5 - Присоединить крышку ствольной коробки";
			AKS74U_Tutor_ass[5] = "6 - Спустить курок (нажатием на спуск), поставить на предохранитель";
			AKS74U_Tutor_ass[6] = "7 - Присоединить пламегаситель";
			AKS74U_Tutor_ass[7] = "8 - Присоединить магазин";
			AKS74U_Tutor_ass[8] = "Сборка закончена";

			AKS74U_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			AKS74U_Tutor_dis[1] = "2 - Проверить что оружие разряжено, произвести контрольный спуск";
			AKS74U_Tutor_dis[2] = "3 - Отсоединить пламегаситель";
			AKS74U_Tutor_dis[3] = "4 - Снять крышку ствольной коробки";
			AKS74U_Tutor_dis[4] = "5 - Отсоединить возвратный механизм";
			AKS74U_Tutor_dis[5] = "6 - Вынуть затворную раму";
			AKS74U_Tutor_dis[6] = "7 - Вынуть затвор из затворной рамы \n (подсказка: потрясите затворную раму влево-вправо, \n либо выньте затвор пальцем)";
			AKS74U_Tutor_dis[7] = "8 - Отсоединить газовую трубку";
			AKS74U_Tutor_dis[8] = "Разборка закончена";

			// M4A1
			M4A1_Tutor_ass[0] = "1 - Присоединить затвор";
			M4A1_Tutor_ass[1] = "2 - Присоединить ударник";
			M4A1_Tutor_ass[2] = "3 - Присоединить рычаг перезарядки и затворную раму";
			M4A1_Tutor_ass[3] = "4 - Присоединить возвратный механизм";
			M4A1_Tutor_ass[4] = "5 - Собрать ствольную коробку";
			M4A1_Tutor_ass[5] = "6 - Задвинуть соединительный штифт";
			M4A1_Tutor_ass[6] = "7 - Присоединить магазин";
			M4A1_Tutor_ass[7] = "Сборка закончена";

			M4A1_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			M4A1_Tutor_dis[1] = "2 - Произвести контрольный спуск";
			// The removal hint after "\n" stays in the same slot, so the step count is unchanged.
			M4A1_Tutor_dis[2] = "3 - Разделить ствольную коробку \n(сначала выдвиньте соединительный штифт)";
			M4A1_Tutor_dis[3] = "4 - Отсоединить возвратный механизм";
			M4A1_Tutor_dis[4] = "5 - Отсоединить затворную раму и рычаг перезарядки";
			M4A1_Tutor_dis[5] = "6 - Отсоединить ударник";
			M4A1_Tutor_dis[6] = "7 - Отсоединить затвор";
			M4A1_Tutor_dis[7] = "Разборка закончена";
            			
			// APS
			APS_Tutor_ass[0] = "1 - Присоединить возвратную пружину";
			APS_Tutor_ass[1] = "2 - Присоединить затвор и поставить спусковую скобу на место";
			APS_Tutor_ass[2] = "3.1 - Поставить на предохранитель";
			APS_Tutor_ass[3] = "3.2 - Присоединить магазин";
			APS_Tutor_ass[4] = "Сборка закончена";

			APS_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			APS_Tutor_dis[1] = "2 - Проверить нет ли патрона в патроннике";
			APS_Tutor_dis[2] = "3 - Отсоединить затвор";
			APS_Tutor_dis[3] = "4 - Отсоединить возвратную пружину";
			APS_Tutor_dis[4] = "Разборка закончена";

			// APB
			APB_Tutor_ass[0] = "1 - Присоединить трубку к стволу";
			APB_Tutor_ass[1] = "2 - Присоединить возвратную пружину";
			APB_Tutor_ass[2] = "3 - Присоединить затвор и поставить спусковую скобу на место";
			APB_Tutor_ass[3] = "4 - Поставить на предохранитель";
			APB_Tutor_ass[4] = "5 - Присоединить приклад";
			APB_Tutor_ass[5] = "6 - Присоединить глушитель (к стволу или к прикладу)";
			APB_Tutor_ass[6] = "7 - Присоединить магазин";
			APB_Tutor_ass[7] = "Сборка закончена";

			APB_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			APB_Tutor_dis[1] = "2 - Проверить нет ли патрона в патроннике";
			APB_Tutor_dis[2] = "3 - Отсоединить глушитель";
			APB_Tutor_dis[3] = "4 - Отсоединить приклад";
			APB_Tutor_dis[4] = "5 - Отсоединить затвор";
			APB_Tutor_dis[5] = "6 - Отсоединить возвратную пружину";
			APB_Tutor_dis[6] = "7 - Отсоединить трубку со ствола";
			APB_Tutor_dis[7] = "Разборка закончена";

			// PM
			PM_Tutor_ass[0] = "1 - Присоединить возвратную пружину";
			PM_Tutor_ass[1] = "2 - Присоединить затвор и поставить спусковую скобу на место";
			PM_Tutor_ass[2] = "3.1 - Поставить на предохранитель";
			PM_Tutor_ass[3] = "3.2 - Присоединить магазин";
			PM_Tutor_ass[4] = "Сборка закончена";

			PM_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			PM_Tutor_dis[1] = "2 - Проверить нет ли патрона в патроннике";
			PM_Tutor_dis[2] = "3.1 - Оттянуть спусковую скобу вниз";
			PM_Tutor_dis[3] = "3.2 - Отсоединить затвор и поставить спусковую скобу на место";
			PM_Tutor_dis[4] = "4 - Отсоединить возвратную пружину";
			PM_Tutor_dis[5] = "Разборка закончена";

			// Glock17
			Glock17_Tutor_ass[0] = "1 - Присоединить ствол";
			Glock17_Tutor_ass[1] = "2 - Присоединить возвратный механизм";
			Glock17_Tutor_ass[2] = "3 - Присоединить затвор";
			Glock17_Tutor_ass[3] = "4 - Присоединить магазин";
			Glock17_Tutor_ass[4] = "Сборка закончена";

			Glock17_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			Glock17_Tutor_dis[1] = "2 - Проверить нет ли патрона в патроннике";
			// The three literals are joined with "\n" into one slot, so index 2 covers sub-steps
			// 3.1-3.3. English uses a single line in the same slot, which keeps both languages at
			// the same count.
			Glock17_Tutor_dis[2] = "3.1 - Cпустить ударник (нажать на спуск)\n" +
				                   "3.2 - опустить блокиратор затвора вниз\n" +
				                   "3.3 - вынуть затвор (по направлению выстрела)";
			Glock17_Tutor_dis[3] = "4 - Отсоединить возвратный механизм";
			Glock17_Tutor_dis[4] = "5 - Отсоединить ствол";
			Glock17_Tutor_dis[5] = "Разборка закончена";

			// M1911A1
			M1911A1_Tutor_ass[0] = "1 - Вставить ствол в затвор";
			M1911A1_Tutor_ass[1] = "2 - Вставить направляющую втулку";
			M1911A1_Tutor_ass[2] = "3 - Присоединить возвратную пружину к направляющей";
			M1911A1_Tutor_ass[3] = "4 - Вставить возвратный механизм";
			M1911A1_Tutor_ass[4] = "5 - Присоединить затвор к рамке";
			// Three sub-steps are concatenated into index 5. English puts two sub-steps in that
			// same slot, so the counts still align.
			M1911A1_Tutor_ass[5] = "6.1 - совместить отверстия на рамке и серьге и вставить рычаг ЗЗ\n" +
				                   "6.2 - совместить выемки на рамке и затворе\n" +
				                   "6.3 - протолкнуть хвост затворной задержки в образовавшийся проём";
			M1911A1_Tutor_ass[6] = "7 - Вставить направляющую трубку и запереть её втулкой ствола";
			M1911A1_Tutor_ass[7] = "8 - Вставить магазин";
			M1911A1_Tutor_ass[8] = "Сборка закончена";

			M1911A1_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			M1911A1_Tutor_dis[1] = "2 - Проверить нет ли патрона в патроннике";
			M1911A1_Tutor_dis[2] = "3 - Провернуть втулку ствола и освободить направляющую трубку пружины";
			// Two lines are concatenated into index 3, giving a step and its hint in one slot.
			M1911A1_Tutor_dis[3] = "4 - Вынуть рычаг затворной задержки:\n" +
				                    "сдвинуть затвор так, чтоб его выемка совпала с выступом на затворной задержке (помечен красным)";
			M1911A1_Tutor_dis[4] = "5 - Отсоединить затвор";
			M1911A1_Tutor_dis[5] = "6 - Вынуть возвратный механизм";
			M1911A1_Tutor_dis[6] = "7 - Снять возвратную пружину с направляющей";
			M1911A1_Tutor_dis[7] = "8 - Вынуть втулку ствола";
			M1911A1_Tutor_dis[8] = "9 - Вынуть ствол";
			M1911A1_Tutor_dis[9] = "Разборка закончена";

			// TT
			TT_Tutor_ass[0] = "1 - Вставить колодку ударно-спускового механизма";
			TT_Tutor_ass[1] = "2 - Вставить ствол";
			TT_Tutor_ass[2] = "3 - Вставить втулку ствола";
			TT_Tutor_ass[3] = "4 - Вставить возвратную пружину";
			TT_Tutor_ass[4] = "5 - Надеть затвор на рамку";
			TT_Tutor_ass[5] = "6.1 - Совместить отверстия на рамке и серьге и вставить рычаг затворной задержки\n" +
				              "6.2 - закрепить пружину затворной задержки (с обратной стороны пистолета)";
			TT_Tutor_ass[6] = "7 - Вставить магазин";
			TT_Tutor_ass[7] = "8 - Сборка закончена";

			TT_Tutor_dis[0] = "1 - Вынуть магазин"; 
			TT_Tutor_dis[1] = "2 - Проверить нет ли патрона в патроннике\n(снять курок с предохранительного взвода и отвести затвор назад)";
			TT_Tutor_dis[2] = "3 - Сдвинуть пружину затворной задержки (с обратной стороны пистолета) и вынуть затвоную задержку";
			TT_Tutor_dis[3] = "4 - Снять затвор с рамки";
			TT_Tutor_dis[4] = "5 - Вынуть возвратную пружину";
			TT_Tutor_dis[5] = "6 - Вынуть втулку ствола";
			TT_Tutor_dis[6] = "7 - Вынуть ствол";
			TT_Tutor_dis[7] = "8 - Снять колодку ударно-спускового механизма";
			TT_Tutor_dis[8] = "9 - Разборка закончена";

			// PP19
			PP19_Tutor_ass[0] = "1 - Присоединить ствольную накладку";
			PP19_Tutor_ass[1] = "2 - Присоединить затвор";
			PP19_Tutor_ass[2] = "3 - Присоединить возвратный механизм";
			PP19_Tutor_ass[3] = "4 - Присоединить крышку ствольной коробки";
			PP19_Tutor_ass[4] = "5 - Спустить курок (нажатием на спуск), поставить на предохранитель";
			PP19_Tutor_ass[5] = "6 - Присоединить пламегаситель";
			PP19_Tutor_ass[6] = "7 - Присоединить магазин";
			PP19_Tutor_ass[7] = "Сборка закончена";

			PP19_Tutor_dis[0] = "1 - Отсоединить магазин"; 
			PP19_Tutor_dis[1] = "2 - Проверить что оружие разряжено, произвести контрольный спуск";
			PP19_Tutor_dis[2] = "3 - Отсоединить пламегаситель";
			PP19_Tutor_dis[3] = "4 - Снять крышку ствольной коробки";
			PP19_Tutor_dis[4] = "5 - Отсоединить возвратный механизм";
			PP19_Tutor_dis[5] = "6 - Вынуть затвор";
			PP19_Tutor_dis[6] = "7 - Отсоединить ствольную накладку";
			PP19_Tutor_dis[7] = "Разборка закончена";

			// AUG
			AUG_Tutor_ass[0] = "1 - Присоединить ударно-спусковой механизм, затыльник приклада и фиксатор";
			AUG_Tutor_ass[1] = "2 - Присоединить затворную раму";
			AUG_Tutor_ass[2] = "3 - Присоединить ствольную коробку";
			AUG_Tutor_ass[3] = "4 - Присоединить ствол";
			AUG_Tutor_ass[4] = "5 - Присоединить магазин";
			AUG_Tutor_ass[5] = "Сборка закончена";

			AUG_Tutor_dis[0] = "1 - Отсоединить магазин";
			AUG_Tutor_dis[1] = "2 - Проверить что оружие разряжено";
			AUG_Tutor_dis[2] = "3 - Сдвинуть фиксатор ствола и отделить ствол";
			AUG_Tutor_dis[3] = "4 - Зафиксировать рычаг перезарядки в крайнем заднем положении\n" +
                               "нажать на фиксатор и отделить ствольную коробку";
			AUG_Tutor_dis[4] = "5 - Отделить затворную раму";
			AUG_Tutor_dis[5] = "6 - Отделить ударно-спусковой механизм";
			AUG_Tutor_dis[6] = "Разборка закончена";
        }

        /// <summary>
        /// Mirrors Russian(): every field and tutorial slot that Russian() writes is also written
        /// here. Switching languages in either direction therefore leaves no text from the other
        /// language behind. Like Russian(), it updates no label.
        /// </summary>
        public static void English()
        {
            current_lang = Language.english;

			//------------------------------------- account ------------------------
			txtVersion = "Weapon Field Strip 3D v.";
			txtShare1 = "I scored ";
			// The "\n" breaks inside txtShare2 again split the share message across lines.
			txtShare2 = " points playing \"Weapon Field Strip 3D\" \n Link to Google Play Market play.google.com/store/apps/details?id=com.tallevo.WeaponFieldStrip";
			achievePlusPoints = "  pts.";
			achievePlusSeconds= "  sec.";
			achieveLocked = " - Achievement locked";
			achieve100Launches = "More than 100 launches ";
			achieveIsAds = "Sponsor (Click ads or buy the game) ";
			achieveAKGold = "Get  3  Gold  medals  for  AK ";
			achieveVSSGold = "Get  3  Gold  medals  for  VSS ";
			achieveAKS74Gold = "Get  3  Gold  medals  for  AKS-74 ";
			achieveSR3MGold = "Get  3  Gold  medals  for  SR-3M ";
			achieveAKS74UGold = "Get  3  Gold  medals  for  AKS-74U ";
			achieveM4A1Gold = "Get  3  Gold  medals  for  M4A1 ";
			achieveJamedM4A1 = "M4A1  jamed ";
			achieveAPSGold = "Get  3  Gold  medals  for  APS";
			achieveAPBGold = "Get  3  Gold  medals  for  APB";
			achievePMGold = "Get  3  Gold  medals  for  PM";
			achieveGlock17Gold = "Get  3  Gold  medals  for  Glock 17 ";
			achieveM1911A1Gold = "Get  3  Gold  medals  for  M1911-A1 ";
			achieveTTGold = "Get  3  Gold  medals  for  TT ";
			achievePP19Gold = "Get  3  Gold  medals  for  PP-19 ";
			achieveAugGold = "Get  3  Gold  medals  for  AUG ";
			achieveIsShare = "Share  game ";
			achieveIsMarket = "Rate  by  Market ";
			// The thresholds 4000 to 36000 must stay equal to the Russian lines.
			achieveAKS74Acessory = "Score more than 4000 points:  AKS-74 + optics, silencer, bayonet, granade launcer";
			achieveAKS74UAcessory = "Score more than 8000 points:  AKS-74U + optics, silencer";
			achieveSR3MAcessory = "Score more than 12000 points:  SR-3M + optics, silencer"; 
			achieveM4A1Acessory = "Score more than 16000 points:  M4A1 + optics, silencer"; 
			achievePP19Acessory = "Score more than 36000 points:  PP-19 + optics, silencer"; 

			//------------------------------ AK ------------------------------------
			AK_Tutor_dis[0] = "1 - Remove  the  magazine";
			AK_Tutor_dis[1] = "2 - Check if gun is loaded, do  the  control_trigger_click";
			AK_Tutor_dis[2] = "3 - Remove the case";
			AK_Tutor_dis[3] = "4 - Remove  the  ramrod";
			AK_Tutor_dis[4] = "5 - Remove  the  cover";
			AK_Tutor_dis[5] = "6 - Remove  the  spring";
			AK_Tutor_dis[6] = "7 - Remove  the  bolt_carrier";
			// Same three-line hint as in the Russian text, at the same index 7.
			AK_Tutor_dis[7] = "8 - Remove  the  bolt \n (tip: just shake the bolt_carrier left-right, \n or remove bolt by your finger)";
			AK_Tutor_dis[8] = "9 - Remove  the  gas_tube";
			AK_Tutor_dis[9] = "Disassembling  complete";

			// Assembly indices 0-9 line up with the Russian entries, with the closing line at 9.
			AK_Tutor_ass[0] = "1 - Attach  the  gaz_tube";
			AK_Tutor_ass[1] = "2 - Attach  the  bolt  to  bolt_carrier";
			AK_Tutor_ass[2] = "3 - Attach  the  bolt_carrier";
			AK_Tutor_ass[3] = "4 - Attach  the  spring";
			AK_Tutor_ass[4] = "5 - Attach  the  cover";
			AK_Tutor_ass[5] = "6 - Pull  the  trigger,  turn  on  the  safety  latch";
			AK_Tutor_ass[6] = "7 - Attach  the  ramrod";
			AK_Tutor_ass[7] = "8 - Attach the case";
			AK_Tutor_ass[8] = "9 - Attach  the  magazine";
			AK_Tutor_ass[9] = "Assembling  complete";

			// AKS74
			AKS74_Tutor_ass[0] = "1 - Attach  the  gaz_tube";
			AKS74_Tutor_ass[1] = "2 - Attach  the  bolt  to  bolt_carrier";
			AKS74_Tutor_ass[2] = "3 - Attach  the  bolt_carrier";
			AKS74_Tutor_ass[3] = "4 - Attach  the  spring";
			AKS74_Tutor_ass[4] = "5 - Attach  the  cover";
			AKS74_Tutor_ass[5] = "6 - Pull  the  trigger,  turn  on  the  safety  latch";
			AKS74_Tutor_ass[6] = "7 - Attach  the  compensator";
			AKS74_Tutor_ass[7] = "8 - Attach  the  ramrod";
			AKS74_Tutor_ass[8] = "9 - Attach  the  magazine";
			AKS74_Tutor_ass[9] = "Assembling  complete";

			AKS74_Tutor_dis[0] = "1 - Remove  the  magazine";
			AKS74_Tutor_dis[1] = "2 - Check if gun is loaded, do  the  control_trigger_click";
			AKS74_Tutor_dis[2] = "3 - Remove  the  ramrod";
			AKS74_Tutor_dis[3] = "4 - Remove  the  compensator";
			AKS74_Tutor_dis[4] = "5 - Remove  the  cover";
			AKS74_Tutor_dis[5] = "6 - Remove  the  spring";
			AKS74_Tutor_dis[6] = "7 - Remove  the  bolt_carrier";
			AKS74_Tutor_dis[7] = "8 - Remove  the  bolt \n (tip: just shake the bolt_carrier left-right, \n or remove bolt by your finger)";
			AKS74_Tutor_dis[8] = "9 - Remove  the  gas_tube";
			AKS74_Tutor_dis[9] = "Disassembling  complete";

			// VSS
			VSS_Tutor_ass[0] = "1 - Attach the butt";
			VSS_Tutor_ass[1] = "2 - Attach the gas_tube";
			VSS_Tutor_ass[2] = "3 - Attach the forearm";
			VSS_Tutor_ass[3] = "4 - Attach the bolt to the bolt_carrier";
			VSS_Tutor_ass[4] = "5 - Attach the bolt_carrier";
			VSS_Tutor_ass[5] = "6 - Attach the hammer";
			VSS_Tutor_ass[6] = "7 - Attach the hammer_spring";
			VSS_Tutor_ass[7] = "8 - Attach the return_spring";
			VSS_Tutor_ass[8] = "9 - Attach the cover";
			VSS_Tutor_ass[9] = "10 - Turn  on  the  safety  latch";
			VSS_Tutor_ass[10] = "11 - Attach the silencer";
			VSS_Tutor_ass[11] = "12 - Attach the optic sight";
			VSS_Tutor_ass[12] = "13 - Attach the magazine";
			VSS_Tutor_ass[13] = "Assembling  complete";

			VSS_Tutor_dis[0] = "1 - Remove the magazine";
			VSS_Tutor_dis[1] = "2 - Check if gun is loaded, do  the  control_trigger_click";
			VSS_Tutor_dis[2] = "3 - Remove the optic sight";
			VSS_Tutor_dis[3] = "4 - Remove the silencer";
			VSS_Tutor_dis[4] = "5 - Remove the cover";
			VSS_Tutor_dis[5] = "6 - Remove the return_spring";
			VSS_Tutor_dis[6] = "7 - Remove the hammer_spring";
			VSS_Tutor_dis[7] = "8 - Remove the hammer";
			VSS_Tutor_dis[8] = "9 - Remove the bolt_carrier";
			VSS_Tutor_dis[9] = "10 - Remove the bolt from the bolt_carrier \n (tip: just shake the bolt_carrier left-right, \n or remove bolt by your finger)";
			VSS_Tutor_dis[10] = "11 - Remove the forearm";
			VSS_Tutor_dis[11] = "12 - Remove the gas_tube";
			VSS_Tutor_dis[12] = "13 - Remove the butt";
			VSS_Tutor_dis[13] = "Disassembling  complete";

			// SR3M
			SR3M_Tutor_ass[0] = "1 - Attach the gas_tube";
			SR3M_Tutor_ass[1] = "2 - Attach the forearm";
			SR3M_Tutor_ass[2] = "3 - Attach the bolt to the bolt_carrier";
			SR3M_Tutor_ass[3] = "4 - Attach the bolt_carrier";
			SR3M_Tutor_ass[4] = "5 - Attach the hammer";
			SR3M_Tutor_ass[5] = "6 - Attach the hammer_spring";
			SR3M_Tutor_ass[6] = "7 - Attach the return_spring";
			SR3M_Tutor_ass[7] = "8 - Attach the cover";
			SR3M_Tutor_ass[8] = "9 - Turn  on  the  safety  latch";
			SR3M_Tutor_ass[9] = "10 - Attach the magazine";
			SR3M_Tutor_ass[10] = "Assembling  complete";

			SR3M_Tutor_dis[0] = "1 - Remove the magazine";
			SR3M_Tutor_dis[1] = "2 - Check if gun is loaded, do  the  control_trigger_click";
			SR3M_Tutor_dis[2] = "3 - Remove the cover";
			SR3M_Tutor_dis[3] = "4 - Remove the return_spring";
			SR3M_Tutor_dis[4] = "5 - Remove the hammer_spring";
			SR3M_Tutor_dis[5] = "6 - Remove the hammer";
			SR3M_Tutor_dis[6] = "7 - Remove the bolt_carrier";
			SR3M_Tutor_dis[7] = "8 - Remove the bolt from the bolt_carrier \n (tip: just shake the bolt_carrier left-right, \n or remove bolt by your finger)";
			SR3M_Tutor_dis[8] = "9 - Remove the forearm";
			SR3M_Tutor_dis[9] = "10 - Remove the gas_tube";
			SR3M_Tutor_dis[10] = "Disassembling  complete";

			// AKS74U
			AKS74U_Tutor_ass[0] = "1 - Attach  the  gaz_tube";
			AKS74U_Tutor_ass[1] = "2 - Attach  the  bolt  to  bolt_carrier";
			AKS74U_Tutor_ass[2] = "3 - Attach  the  bolt_carrier";
			AKS74U_Tutor_ass[3] = "4 - Attach  the  spring";
			AKS74U_Tutor_ass[4] = "5 - Attach  the  cover";
			AKS74U_Tutor_ass[5] = "6 - Pull  the  trigger,  turn  on  the  safety  latch";
			AKS74U_Tutor_ass[6] = "7 - Attach  the  flame_arrestor";
			AKS74U_Tutor_ass[7] = "8 - Attach  the  magazine";
			AKS74U_Tutor_ass[8] = "Assembling  complete";

			AKS74U_Tutor_dis[0] = "1 - Remove  the  magazine";
			AKS74U_Tutor_dis[1] = "2 - Check if gun is loaded, do  the  control_trigger_click";
			AKS74U_Tutor_dis[2] = "3 - Remove  the  flame_arrestor";
			AKS74U_Tutor_dis[3] = "4 - Remove  the  cover";
			AKS74U_Tutor_dis[4] = "5 - Remove  the  spring";
			AKS74U_Tutor_dis[5] = "6 - Remove  the  bolt_carrier";
			AKS74U_Tutor_dis[6] = "7 - Remove  the  bolt \n (tip: just shake the bolt_carrier left-right, \n or remove bolt by your finger)";
			AKS74U_Tutor_dis[7] = "8 - Remove  the  gas_tube";
			AKS74U_Tutor_dis[8] = "Disassembling  complete";

			// M4A1
			M4A1_Tutor_ass[0] = "1 - Attach the bolt";
			M4A1_Tutor_ass[1] = "2 - Attach the hammer";
			M4A1_Tutor_ass[2] = "3 - Attach the charging_handle and bolt_carrier";
			M4A1_Tutor_ass[3] = "4 - Attach the spring";
			M4A1_Tutor_ass[4] = "5 - Connect lower reciever to upper";
			M4A1_Tutor_ass[5] = "6 - Push in the pin";
			M4A1_Tutor_ass[6] = "7 - Attach the magazine";
			M4A1_Tutor_ass[7] = "Assembling  complete";

			M4A1_Tutor_dis[0] = "1 - Remove the magazine";
			M4A1_Tutor_dis[1] = "2 - Do  the  control_trigger_click";
			M4A1_Tutor_dis[2] = "3 - Swing the receivers apart \n(don`t forget to pop out the pin)";
			M4A1_Tutor_dis[3] = "4 - Remove the spring";
			M4A1_Tutor_dis[4] = "5 - Remove bolt_carrier and charging_handle";
			M4A1_Tutor_dis[5] = "6 - Remove the hammer";
			M4A1_Tutor_dis[6] = "7 - Remove the bolt";
			M4A1_Tutor_dis[7] = "Disassembling  complete";
            			
			// APS
			APS_Tutor_ass[0] = "1 - Attach the spring";
			APS_Tutor_ass[1] = "2 - Attach the slide and trigger guard";
			APS_Tutor_ass[2] = "3.1 - Turn ON the safety";
			APS_Tutor_ass[3] = "3.2 - Attach the magazine";
			APS_Tutor_ass[4] = "Assembling  complete";

			APS_Tutor_dis[0] = "1 - Remove  the  magazine";
			APS_Tutor_dis[1] = "2 - Check if pistol is loaded";
			APS_Tutor_dis[2] = "3 - Remove the slide";
			APS_Tutor_dis[3] = "4 - Remove the spring";
			APS_Tutor_dis[4] = "Disassembling  complete";

			// APB
			APB_Tutor_ass[0] = "1 - Attach the tube to the barrel";
			APB_Tutor_ass[1] = "2 - Attach the spring";
			APB_Tutor_ass[2] = "3 - Attach the slide and trigger guard";
			APB_Tutor_ass[3] = "4 - Turn ON the safety";
			APB_Tutor_ass[4] = "5 - Attach the stock";
			APB_Tutor_ass[5] = "6 - Attach the silencer (to the barrel or stock)";
			APB_Tutor_ass[6] = "7 - Attach the magazine";
			APB_Tutor_ass[7] = "Assembling  complete";

			APB_Tutor_dis[0] = "1 - Remove  the  magazine";
			APB_Tutor_dis[1] = "2 - Check if pistol is loaded";
			APB_Tutor_dis[2] = "3 - Remove the silencer";
			APB_Tutor_dis[3] = "4 - Remove the stock";
			APB_Tutor_dis[4] = "5 - Remove the slide";
			APB_Tutor_dis[5] = "6 - Remove the spring";
			APB_Tutor_dis[6] = "7 - Remove the tube";
			APB_Tutor_dis[7] = "Disassembling  complete";

			// PM
			PM_Tutor_ass[0] = "1 - Attach the spring";
			PM_Tutor_ass[1] = "2 - Attach the slide and trigger guard";
			PM_Tutor_ass[2] = "3.1 - Turn ON the safety";
			PM_Tutor_ass[3] = "3.2 - Attach the magazine";
			PM_Tutor_ass[4] = "Assembling  complete";

			PM_Tutor_dis[0] = "1 - Remove  the  magazine";
			PM_Tutor_dis[1] = "2 - Check if pistol is loaded";
			PM_Tutor_dis[2] = "3.1 - Put the trigger guard down";
			PM_Tutor_dis[3] = "3.2 - Remove the slide and put the trigger guard up";
			PM_Tutor_dis[4] = "4 - Remove the spring";
			PM_Tutor_dis[5] = "Disassembling  complete";

			// Glock17
			Glock17_Tutor_ass[0] = "1 - Attach the barrel";
			Glock17_Tutor_ass[1] = "2 - Attach the spring";
			Glock17_Tutor_ass[2] = "3 - Attach the slide";
			Glock17_Tutor_ass[3] = "4 - Attach the magazine";
			Glock17_Tutor_ass[4] = "Assembling  complete";

			Glock17_Tutor_dis[0] = "1 - Remove the magazine"; 
			Glock17_Tutor_dis[1] = "2 - Check if pistol is loaded";
			// One line here stands for the three packed Russian sub-steps at the same index 2.
			Glock17_Tutor_dis[2] = "3 - Release the firing pin and remove the slide";
			Glock17_Tutor_dis[3] = "4 - Remove the spring";
			Glock17_Tutor_dis[4] = "5 - Remove the barrel";
			Glock17_Tutor_dis[5] = "Disassembling  complete";

			// M1911A1
			M1911A1_Tutor_ass[0] = "1 - Attach the barrel";
			M1911A1_Tutor_ass[1] = "2 - Attach the barrel_bushing";
			M1911A1_Tutor_ass[2] = "3 - Attach the recoil spring to the guide";
			M1911A1_Tutor_ass[3] = "4 - Attach the recoil_assembly";
			M1911A1_Tutor_ass[4] = "5 - Attach the slide";
			// Two sub-steps concatenated into index 5, against three in Russian.
			M1911A1_Tutor_ass[5] = "6.1 - Combine holes on the barrel_link and frame, then connect the slide_stop\n" +
				                   "6.2 - combine notches on the frame and slide, then attach the slide_stop";
			M1911A1_Tutor_ass[6] = "7 - Attach the recoil_spring_plug and close the bushing";
			M1911A1_Tutor_ass[7] = "8 - Attach the magazine";
			M1911A1_Tutor_ass[8] = "Assembling  complete";

			M1911A1_Tutor_dis[0] = "1 - Remove the magazine"; 
			M1911A1_Tutor_dis[1] = "2 - Check if pistol is loaded";
			M1911A1_Tutor_dis[2] = "3 - Release the recoil_spring_plug";
			// Step and hint are concatenated into index 3.
			M1911A1_Tutor_dis[3] = "4 - Remove the slide_stop:\n" +
                                    "(combine slide notch with slide_stop ledge (marked red))";
			M1911A1_Tutor_dis[4] = "5 - Remove the slide";
			M1911A1_Tutor_dis[5] = "6 - Remove the recoil_assembly";
			M1911A1_Tutor_dis[6] = "7 - Remove the recoil_spring";
			M1911A1_Tutor_dis[7] = "8 - Remove the barrel_bushing";
			M1911A1_Tutor_dis[8] = "9 - Remove the barrel";
			M1911A1_Tutor_dis[9] = "Disassembling  complete";

			// TT
			TT_Tutor_ass[0] = "1 - Attach the hammer_housing";
			TT_Tutor_ass[1] = "2 - Attach the barrel";
			TT_Tutor_ass[2] = "3 - Attach the barrel_bushing";
			TT_Tutor_ass[3] = "4 - Attach the recoil_assembly";
			TT_Tutor_ass[4] = "5 - Attach the slide";
			TT_Tutor_ass[5] = "6.1 - Combine holes on the barrel_link and frame, then connect the slide_stop\n" +
				              "6.2 - Fix the slide_stop spring (turn the pistol back side)";
			TT_Tutor_ass[6] = "7 - Attach the magazine";
			TT_Tutor_ass[7] = "Assembling  complete";

			TT_Tutor_dis[0] = "1 - Remove the magazine"; 
			TT_Tutor_dis[1] = "2 - Check if pistol is loaded\n(move the hammer out the safety lock before)";
			TT_Tutor_dis[2] = "3 - Unfix the slide_stop spring (turn the pistol back side) and remove the slide_stop";
			TT_Tutor_dis[3] = "4 - Remove the slide";
			TT_Tutor_dis[4] = "5 - Remove the recoil_assembly";
			TT_Tutor_dis[5] = "6 - Remove the barrel_bushing";
			TT_Tutor_dis[6] = "7 - Remove the barrel";
			TT_Tutor_dis[7] = "8 - Remove the hammer_housing";
			TT_Tutor_dis[8] = "Disassembling  complete";

			// PP19
			PP19_Tutor_ass[0] = "1 - Attach the barrel_guard";
			PP19_Tutor_ass[1] = "2 - Attach the slide";
			PP19_Tutor_ass[2] = "3 - Attach the spring";
			PP19_Tutor_ass[3] = "4 - Attach the cover";
			PP19_Tutor_ass[4] = "5 - Pull  the  trigger,  turn  on  the  safety  latch";
			PP19_Tutor_ass[5] = "6 - Attach  the  flame_arrestor";
			PP19_Tutor_ass[6] = "7 - Attach the magazine";
			PP19_Tutor_ass[7] = "Assembling  complete";

			PP19_Tutor_dis[0] = "1 - Remove  the  magazine"; 
			PP19_Tutor_dis[1] = "2 - Check if gun is loaded, do  the  control_trigger_click";
			PP19_Tutor_dis[2] = "3 - Remove  the  flame_arrestor";
			PP19_Tutor_dis[3] = "4 - Remove  the  cover";
			PP19_Tutor_dis[4] = "5 - Remove  the  spring";
			PP19_Tutor_dis[5] = "6 - Remove  the  slide";
			PP19_Tutor_dis[6] = "7 - Remove  the  barrel_guard";
			PP19_Tutor_dis[7] = "Disassembling  complete";

			// AUG
			AUG_Tutor_ass[0] = "1 - Attach the trigger_mechanism, butt_plate and retaining_bolt_lock";
			AUG_Tutor_ass[1] = "2 - Attach the slide group";
			AUG_Tutor_ass[2] = "3 - Attach the receiver";
			AUG_Tutor_ass[3] = "4 - Attach the barrel";
			AUG_Tutor_ass[4] = "5 - Attach the magazine";

			AUG_Tutor_ass[5] = "Assembling  complete";

			// Seven removal slots, closing line at index 6, matching the array length.
			AUG_Tutor_dis[0] = "1 - Remove the magazine";
			AUG_Tutor_dis[1] = "2 - Check if gun is loaded";
			AUG_Tutor_dis[2] = "3 - Unblock and remove the barrel";
			AUG_Tutor_dis[3] = "4 - Unblock and remove the receiver";
			AUG_Tutor_dis[4] = "5 - Remove the slide group";
			AUG_Tutor_dis[5] = "6 - Remove the trigger_mechanism";
			AUG_Tutor_dis[6] = "Disassembling  complete";
        }
    }
}
