/*
 * Keeps each weapon's best assembling, disassembling and combined times, converts them to points
 * and medals against per-weapon time standards, stores the times in PlayerPrefs and reports them
 * to Google Play Games. Init must run first: it sets the screen-size coefficient, builds the
 * Normative table, loads or seeds saved times, and computes points and medals for every weapon.
 * trySetResult records a new best time, writes it when Init seeded its key, and recomputes that
 * weapon's points and medals through refreshPtResults. The four static dictionaries keyed by
 * weapon are the shared state every getter reads. showLeaderBoards and TrySendAchieves send scores
 * and unlocked achievements through the Social API once the user is signed in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

namespace Assets.Scripts {
    /// <summary>
    /// Every field and method here is static, so all callers share one set of tables and no
    /// instance is needed.
    /// </summary>
    public class ResultsController {
        /// <summary>
        /// calcMedalResult returns these, and no_medal is the starting value of each MedalResult
        /// field until refreshPtResults runs.
        /// </summary>
        public enum MedalType {
            gold,
            silver,
            bronze,
            no_medal
        };
        /// <summary>
        /// The member names become part of each PlayerPrefs key (weapon name, a dot, then this
        /// name), so renaming one would leave times saved under the old key unread.
        /// </summary>
        public enum ResultType {
            assembling,
            disassembling,
            disassembling_assembling
        };
        /// <summary>
        /// Holds one weapon's bronze, silver and gold time limits for each of the three modes,
        /// already divided by ScreenSizeCoeff, plus the point thresholds that calcMedalResult
        /// compares scores against.
        /// </summary>
        public class Normative {
            /// <summary>
            /// Limits are in seconds and a longer time is an easier tier, so in the table Init
            /// builds bronze &gt; silver &gt; gold for each mode.
            /// </summary>
            public float assToBronzeTime;
            public float assToSilverTime;
            public float assToGoldTime;
            public float disToBronzeTime;
            public float disToSilverTime;
            public float disToGoldTime;
            public float dis_assToBronzeTime;
            public float dis_assToSilverTime;
            public float dis_assToGoldTime;
            /// <summary>
            /// Shared by every Normative and by calcPtResult; the constructor reads it when it
            /// runs, so recalcScreenCoeff has to run before the table is built. After recalculation
            /// it is 0.8, 0.9 or 1.0.
            /// </summary>
            public static float ScreenSizeCoeff = 1.0f;
            /// <summary>
            /// Point thresholds: a mode earns a tier when its calcPtResult score is at least that
            /// tier's value.
            /// </summary>
            public int assToBronzePts;
            public int assToSilverPts;
            public int assToGoldPts;
            public int disToBronzePts;
            public int disToSilverPts;
            public int disToGoldPts;
            public int dis_assToBronzePts;
            public int dis_assToSilverPts;
            public int dis_assToGoldPts;
            /// <summary>
            /// Arguments come in triples of bronze, silver and gold seconds for assembling (a),
            /// disassembling (d) and the combined run (da). Dividing by a coefficient below 1
            /// lengthens every limit; for example 12 s at 0.8 becomes 15.0 s.
            /// </summary>
            public Normative(float a1, float a2, float a3, float d1, float d2, float d3, float da1, float da2, float da3) {
                assToBronzeTime = (float)Math.Round(a1 / ScreenSizeCoeff, 1);      //из нормативов - урезаем точность
                assToSilverTime = (float)Math.Round(a2 / ScreenSizeCoeff, 1);       //до одного знака после запятой, что бы дать 
                assToGoldTime = (float)Math.Round(a3 / ScreenSizeCoeff, 1);         //фору при сборкке и разборке
                disToBronzeTime = (float)Math.Round(d1 / ScreenSizeCoeff, 1);
                disToSilverTime = (float)Math.Round(d2 / ScreenSizeCoeff, 1);
                disToGoldTime = (float)Math.Round(d3 / ScreenSizeCoeff, 1);
                dis_assToBronzeTime = (float)Math.Round(da1 / ScreenSizeCoeff, 1);
                dis_assToSilverTime = (float)Math.Round(da2 / ScreenSizeCoeff, 1);
                dis_assToGoldTime = (float)Math.Round(da3 / ScreenSizeCoeff, 1);
                // Точные баллы по нормативам
                assToBronzePts = (int)Math.Round((assToGoldTime / assToBronzeTime) * 1000.0f * ScreenSizeCoeff, 0);
                // Each threshold is gold limit / tier limit * 1000 * coeff, the same shape of
                // formula calcPtResult applies to a measured time, so a run finishing on a tier's
                // limit scores about that tier's threshold. With the ak row at coeff 0.8 the
                // limits are 25.0, 20.0 and 15.0 s, giving bronze 15/25*800 = 480 and silver
                // 15/20*800 = 600.
                assToSilverPts = (int)Math.Round((assToGoldTime / assToSilverTime) * 1000.0f * ScreenSizeCoeff, 0);
                // The gold ratio is 1, so every gold threshold reduces to 1000 * coeff, for
                // example 800 at 0.8.
                assToGoldPts = (int)Math.Round((assToGoldTime / assToGoldTime) * 1000.0f * ScreenSizeCoeff, 0);
                disToBronzePts = (int)Math.Round((disToGoldTime / disToBronzeTime) * 1000.0f * ScreenSizeCoeff, 0);
                disToSilverPts = (int)Math.Round((disToGoldTime / disToSilverTime) * 1000.0f * ScreenSizeCoeff, 0);
                disToGoldPts = (int)Math.Round((disToGoldTime / disToGoldTime) * 1000.0f * ScreenSizeCoeff, 0);
                dis_assToBronzePts = (int)Math.Round((dis_assToGoldTime / dis_assToBronzeTime) * 1000.0f * ScreenSizeCoeff, 0);
                dis_assToSilverPts = (int)Math.Round((dis_assToGoldTime / dis_assToSilverTime) * 1000.0f * ScreenSizeCoeff, 0);
                dis_assToGoldPts = (int)Math.Round((dis_assToGoldTime / dis_assToGoldTime) * 1000.0f * ScreenSizeCoeff, 0);
            }

            /// <summary>
            /// Estimates the physical screen diagonal in inches and picks the coefficient from it;
            /// it only changes the static field, so Normatives built earlier keep the scaling they
            /// were built with.
            /// </summary>
            public static void recalcScreenCoeff() {
                // Diagonal in pixels, by Pythagoras over the current resolution.
                float screen_diag = Mathf.Sqrt(Screen.height * Screen.height + Screen.width * Screen.width);
                float calc_size;
                // Unity reports dpi as 0 when it cannot determine it; that case is treated like a
                // small screen, which also keeps the division below from dividing by zero.
                if (Screen.dpi == 0) {
                    ScreenSizeCoeff = 0.8f;
                    return;
                }
                // Pixels divided by pixels per inch gives inches: 720x1280 at 320 dpi is about
                // 1468.6 / 320, roughly 4.6 in, which lands in the first branch.
                calc_size = screen_diag / Screen.dpi;
                // Up to 5.5 inches inclusive gets the strongest scaling: dividing by 0.8 makes
                // every limit 25% longer.
                if (calc_size <= 5.5f) {
                    ScreenSizeCoeff = 0.8f;
                    return;
                } else if (calc_size > 5.5f && calc_size <= 8) {
                    ScreenSizeCoeff = 0.9f;
                    return;
                } else {
                    ScreenSizeCoeff = 1.0f;
                    return;
                }
            }
        };
        /// <summary>
        /// Best times in seconds per mode. A value of 0 means nothing is recorded yet: trySetResult
        /// lets any time replace it and calcPtResult scores it as 0.
        /// </summary>
        public class Result {
            public float assembling;
            public float disassembling;
            public float disassembling_assembling;
            public Result() {
            }
        };
        /// <summary>
        /// Scores derived from Result by calcPtResult; refreshPtResults overwrites all three fields
        /// together.
        /// </summary>
        public class PtResult {
            public int assembling;
            public int disassembling;
            public int disassembling_assembling;
            public PtResult() {
            }
        };
        /// <summary>
        /// Medals derived from PtResult by calcMedalResult, one per mode.
        /// </summary>
        public class MedalResult {
            public MedalType assembling = MedalType.no_medal;
            public MedalType disassembling = MedalType.no_medal;
            public MedalType disassembling_assembling = MedalType.no_medal;
            public MedalResult() { }
        }
        /// <summary>
        /// Per-weapon standards filled by Init. calcMedalResult and getNormative index it directly,
        /// so a weapon with no entry makes them throw KeyNotFoundException.
        /// </summary>
        static Dictionary<PrefsController.CurrentWeapon, Normative> normatives = new Dictionary<PrefsController.CurrentWeapon, Normative>();
        /// <summary>
        /// Best times. getResult hands out the stored Result object itself, so changes made by
        /// trySetResult are visible to anyone holding it.
        /// </summary>
        static Dictionary<PrefsController.CurrentWeapon, Result> results = new Dictionary<PrefsController.CurrentWeapon, Result>();
        /// <summary>
        /// Points and medals are cached in these two maps and change only when refreshPtResults
        /// runs, from Init or from trySetResult.
        /// </summary>
        static Dictionary<PrefsController.CurrentWeapon, PtResult> pt_results = new Dictionary<PrefsController.CurrentWeapon, PtResult>();
        static Dictionary<PrefsController.CurrentWeapon, MedalResult> medal_results = new Dictionary<PrefsController.CurrentWeapon, MedalResult>();
        /// <summary>
        /// Must run once, before any getter: later lookups assume the dictionaries are filled, and
        /// a second call would throw on the first duplicate Add.
        /// </summary>
        public static void Init() {
            // Must come before the Normative constructors below, because they read
            // ScreenSizeCoeff.
            Normative.recalcScreenCoeff();
            // Makes Google Play Games the active Social platform, so later Social.localUser,
            // ReportScore and ReportProgress calls go to it.
            GooglePlayGames.PlayGamesPlatform.Activate();
            // Sign-in is tried at startup only when the saved flag says the user signed in before;
            // otherwise it waits until showLeaderBoards is called.
            if (PrefsController.GPGLoggedIn) {
                Social.localUser.Authenticate((bool success) => {
                    if (success) {
                        Debug.Log("Authentication successful");
                        string userInfo = "Username: " + Social.localUser.userName +
                            "\nUser ID: " + Social.localUser.id +
                            "\nIsUnderage: " + Social.localUser.underage;
                        Debug.Log(userInfo);
                    } else {
                        // Clearing and saving the flag stops the next startup from trying sign-in
                        // again until the user opens the leaderboards.
                        Debug.Log("Authentication failed");
                        PrefsController.GPGLoggedIn = false;
                        PrefsController.saveCurrent();
                    }
                });
            }
            //NORMATIVS
            normatives.Add(PrefsController.CurrentWeapon.ak       , new Normative(20, 16, 12, 19, 15, 11, 40.00f, 32.00f, 24.00f));
            // Each row has the same layout as the ak row above: assembling, disassembling and
            // combined limits, each as bronze, silver and gold seconds before scaling.
            normatives.Add(PrefsController.CurrentWeapon.vss      , new Normative(25, 21, 16, 25, 21, 16, 52.00f, 44.00f, 34.00f));
            normatives.Add(PrefsController.CurrentWeapon.aks74    , new Normative(20, 16, 12, 19, 15, 11, 40.00f, 32.00f, 24.00f));
            normatives.Add(PrefsController.CurrentWeapon.sr3m     , new Normative(23, 19, 14, 23, 19, 14, 48.00f, 40.00f, 30.00f));
            normatives.Add(PrefsController.CurrentWeapon.aks74u   , new Normative(17, 13,  9, 17, 13,  9, 35.00f, 27.00f, 19.00f));
            normatives.Add(PrefsController.CurrentWeapon.m4a1     , new Normative(21, 17, 12, 23, 19, 14, 46.00f, 38.00f, 26.00f));
            normatives.Add(PrefsController.CurrentWeapon.aps      , new Normative( 7,  6,  5,  7,  6,  5, 13.00f, 11.00f,  9.00f));
            normatives.Add(PrefsController.CurrentWeapon.apb      , new Normative(12, 11, 10, 11,  9,  8, 22.00f, 19.00f, 17.00f));
            normatives.Add(PrefsController.CurrentWeapon.pm       , new Normative( 7,  6,  5,  8,  7,  6, 13.00f, 11.00f,  9.00f));
            normatives.Add(PrefsController.CurrentWeapon.glock17  , new Normative( 7,  6,  5,  8,  7,  6, 13.00f, 11.00f,  9.00f));
            normatives.Add(PrefsController.CurrentWeapon.m1911a1  , new Normative(22, 19, 16, 20, 17, 14, 42.00f, 36.00f, 30.00f));
            normatives.Add(PrefsController.CurrentWeapon.tt       , new Normative(18, 15, 12, 20, 17, 14, 38.00f, 32.00f, 26.00f));
            normatives.Add(PrefsController.CurrentWeapon.pp19     , new Normative(16, 12,  8, 16, 12,  8, 33.00f, 25.00f, 17.00f));
            normatives.Add(PrefsController.CurrentWeapon.aug      , new Normative(16, 12,  8, 17, 13,  9, 34.00f, 26.00f, 18.00f));

            //RESULTS
            foreach(PrefsController.CurrentWeapon weapon in Enum.GetValues(typeof(PrefsController.CurrentWeapon))) {
                // Entries are created for every enum value, not only the weapons in the table
                // above. Add throws if the key already exists, which is why Init cannot run twice.
                results.Add(weapon, new Result());
                pt_results.Add(weapon, new PtResult());
                medal_results.Add(weapon, new MedalResult());
                Result result;
                // Always succeeds right after the Add. result is the same object as
                // results[weapon], so the else branches below still read its default 0.
                if (results.TryGetValue(weapon, out result)) {
                    // Keys look like "ak.assembling", built from the weapon and mode enum names.
                    if (PlayerPrefs.HasKey(weapon.ToString() + "." + ResultType.assembling.ToString())) {
                        result.assembling = PlayerPrefs.GetFloat(weapon.ToString() + "." + ResultType.assembling.ToString());
                    } else {
                        // With no saved time, the default 0 is written so the key exists, because
                        // trySetResult writes only to keys that are already present.
                        PlayerPrefs.SetFloat(weapon.ToString() + "." + ResultType.assembling.ToString(), results[weapon].assembling);
                    }
                    if (PlayerPrefs.HasKey(weapon.ToString() + "." + ResultType.disassembling.ToString())) {
                        result.disassembling = PlayerPrefs.GetFloat(weapon.ToString() + "." + ResultType.disassembling.ToString());
                    } else {
                        PlayerPrefs.SetFloat(weapon.ToString() + "." + ResultType.disassembling.ToString(), results[weapon].disassembling);
                    }
                    if (PlayerPrefs.HasKey(weapon.ToString() + "." + ResultType.disassembling_assembling.ToString())) {
                        result.disassembling_assembling = PlayerPrefs.GetFloat(weapon.ToString() + "." + ResultType.disassembling_assembling.ToString());
                    } else {
                        PlayerPrefs.SetFloat(weapon.ToString() + "." + ResultType.disassembling_assembling.ToString(), results[weapon].disassembling_assembling);
                    }
                }
                // Computes points and medals from the loaded times. calcMedalResult indexes
                // normatives even for a score of 0, so every enum value needs a table row by this
                // point.
                refreshPtResults(weapon);
            }
        }
        /// <summary>
        /// Points are stored first because each medal is computed from the points just written.
        /// </summary>
        static void refreshPtResults(PrefsController.CurrentWeapon weapon) {
            pt_results[weapon].assembling               = calcPtResult(results[weapon].assembling, weapon, ResultType.assembling);
            pt_results[weapon].disassembling            = calcPtResult(results[weapon].disassembling, weapon, ResultType.disassembling);
            pt_results[weapon].disassembling_assembling = calcPtResult(results[weapon].disassembling_assembling, weapon, ResultType.disassembling_assembling);
            medal_results[weapon].assembling                = calcMedalResult(pt_results[weapon].assembling, weapon, ResultType.assembling);
            medal_results[weapon].disassembling             = calcMedalResult(pt_results[weapon].disassembling, weapon, ResultType.disassembling);
            medal_results[weapon].disassembling_assembling  = calcMedalResult(pt_results[weapon].disassembling_assembling, weapon, ResultType.disassembling_assembling);
        }
        /// <summary>
        /// Scores a time as 1000 * gold limit / time * coeff, so a time at the gold limit scores
        /// exactly 1000 * coeff and slower times score less. Example: ak assembling at coeff 0.8
        /// has a 15.0 s gold limit, and a 20 s run gives 1000*15/20*0.8 = 600, which is silver.
        /// </summary>
        public static int calcPtResult(float result, PrefsController.CurrentWeapon weapon, ResultType resultType) {
            int ret = 0;
            // Zero or negative times score 0, which is below every threshold in the table, so they
            // earn no medal.
            if (result > 0) {
                if (resultType == ResultType.assembling) {
                    ret = (int)Math.Round(1000.0f * normatives[weapon].assToGoldTime / result * Normative.ScreenSizeCoeff, 0);
                    // Caps the score at 1000 times the gold limit's whole seconds, since the (int)
                    // cast drops the fraction. With a 15.0 s limit at coeff 0.8 the cap is 15000,
                    // reached by times under 0.8 s.
                    ret = Mathf.Min(ret, 1000 * (int)normatives[weapon].assToGoldTime);
                }
                if (resultType == ResultType.disassembling) {
                    ret = (int)Math.Round(1000.0f * normatives[weapon].disToGoldTime / result * Normative.ScreenSizeCoeff, 0);
                    ret = Mathf.Min(ret, 1000 * (int)normatives[weapon].disToGoldTime);
                }
                if (resultType == ResultType.disassembling_assembling) {
                    ret = (int)Math.Round(1000.0f * normatives[weapon].dis_assToGoldTime / result * Normative.ScreenSizeCoeff, 0);
                    ret = Mathf.Min(ret, 1000 * (int)normatives[weapon].dis_assToGoldTime);
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns the cached object, which refreshPtResults updates in place.
        /// </summary>
        public static PtResult getPtResult(PrefsController.CurrentWeapon weapon) {
            return pt_results[weapon];
        }
        /// <summary>
        /// Adds the three mode scores over every enum value, and unrecorded modes add 0. Scores of
        /// 600 and 480 for one weapon and nothing anywhere else give 1080.
        /// </summary>
        public static int getOverallPtResults() {
            int pts = 0;
            foreach (PrefsController.CurrentWeapon weapon in Enum.GetValues(typeof(PrefsController.CurrentWeapon))) {
                pts += pt_results[weapon].assembling + pt_results[weapon].disassembling + pt_results[weapon].disassembling_assembling;
            }
            return pts;
        }
        /// <summary>
        /// Checks tiers from gold down using &gt;=, so the highest threshold reached wins and a
        /// score equal to a threshold earns that tier. With ak assembling at coeff 0.8 the
        /// thresholds are 800, 600 and 480: a score of 600 is silver and 479 gets no medal.
        /// </summary>
        public static MedalType calcMedalResult(int pt_result, PrefsController.CurrentWeapon weapon, ResultType resultType) {
            if (resultType == ResultType.assembling) {
                if (pt_result >= normatives[weapon].assToGoldPts) {
                    return MedalType.gold;
                }
                if (pt_result >= normatives[weapon].assToSilverPts) {
                    return MedalType.silver;
                }
                if (pt_result >= normatives[weapon].assToBronzePts) {
                    return MedalType.bronze;
                }
            }
            if (resultType == ResultType.disassembling) {
                if (pt_result >= normatives[weapon].disToGoldPts) {
                    return MedalType.gold;
                }
                if (pt_result >= normatives[weapon].disToSilverPts) {
                    return MedalType.silver;
                }
                if (pt_result >= normatives[weapon].disToBronzePts) {
                    return MedalType.bronze;
                }
            }
            if (resultType == ResultType.disassembling_assembling) {
                if (pt_result >= normatives[weapon].dis_assToGoldPts) {
                    return MedalType.gold;
                }
                if (pt_result >= normatives[weapon].dis_assToSilverPts) {
                    return MedalType.silver;
                }
                if (pt_result >= normatives[weapon].dis_assToBronzePts) {
                    return MedalType.bronze;
                }
            }
            // Reached when the score is below bronze for the requested mode.
            return MedalType.no_medal;
        }
        /// <summary>
        /// Cached medals for the weapon, as last computed by refreshPtResults.
        /// </summary>
        public static MedalResult getMedalResult(PrefsController.CurrentWeapon weapon) {
            return medal_results[weapon];
        }
        /// <summary>
        /// True only when all three modes hold gold; a single lower tier or no_medal makes it
        /// false.
        /// </summary>
        public static bool CheckIfAllGold(PrefsController.CurrentWeapon weapon) {
            if ((medal_results[weapon].assembling == MedalType.gold) && 
                (medal_results[weapon].disassembling == MedalType.gold) && 
                (medal_results[weapon].disassembling_assembling == MedalType.gold)) {
                return true;
            }
            return false;
        }
        public static Result getResult(PrefsController.CurrentWeapon weapon) {
            return results[weapon];
        }

        /// <summary>
        /// Takes result as the mode's new best when it beats the stored time or no time is stored,
        /// writes it to PlayerPrefs, and refreshes points and medals. Returns true only when the
        /// stored best changed.
        /// </summary>
        public static bool trySetResult(float result, PrefsController.CurrentWeapon weapon, ResultType result_type) {
            Result r;
            bool ret = false;
            if (results.TryGetValue(weapon, out r)) {
                if (result_type == ResultType.assembling) {
                    // Lower is better, and a stored 0 means an empty slot. A stored 18.2 is
                    // replaced by 17.9 but not by another 18.2, because the test is strictly less
                    // than.
                    if (result < results[weapon].assembling || results[weapon].assembling == 0) {
                        r.assembling = result;
                        ret = true;
                    }
                }
                if (result_type == ResultType.disassembling) {
                    if (result < results[weapon].disassembling || results[weapon].disassembling == 0) {
                        r.disassembling = result;
                        ret = true;
                    }
                }
                if (result_type == ResultType.disassembling_assembling) {
                    if (result < results[weapon].disassembling_assembling || results[weapon].disassembling_assembling == 0) {
                        r.disassembling_assembling = result;
                        ret = true;
                    }
                }
            }
            if (ret) {
                // Only keys seeded by Init are written. The value written is the new best, since
                // ret is true only when it replaced the old one.
                if (PlayerPrefs.HasKey(weapon.ToString() + "." + result_type.ToString())) {
                    PlayerPrefs.SetFloat(weapon.ToString() + "." + result_type.ToString(), result);
                }
            }
            // Runs even when nothing changed and recomputes from the current best times.
            refreshPtResults(weapon);
            return ret;
        }
        /// <summary>
        /// Returns the shared standards object, scaled by the coefficient that was in effect when
        /// Init built it.
        /// </summary>
        public static Normative getNormative(PrefsController.CurrentWeapon weapon) {
            return normatives[weapon];
        }
        /// <summary>
        /// When already signed in it reports scores and opens the leaderboard at once, then returns
        /// true. Otherwise it starts sign-in and returns false, and the callback does the same work
        /// later if sign-in succeeds.
        /// </summary>
        public static bool showLeaderBoards() { // return true если всё - ок, отсылать ivent на google
            if (Social.localUser.authenticated) {
                onLeaderboardLoadComplete(true);
                return true;
            }
            // Authenticate passes its success flag straight to onLeaderboardLoadComplete.
            Social.localUser.Authenticate(onLeaderboardLoadComplete);
            return false;
        }
        /// <summary>
        /// Handles the sign-in outcome. On success it saves the signed-in flag, reports each listed
        /// weapon's best times and the total points, then opens the leaderboard UI; on failure it
        /// clears the saved flag.
        /// </summary>
        static void onLeaderboardLoadComplete(bool auth_success) {
            Debug.Log("onLeaderboardLoadComplete: " + auth_success);
            if (auth_success) {
                PrefsController.GPGLoggedIn = true;
                PrefsController.saveCurrent();
                Result r;
                //*****************АК*****************
                r = getResult(PrefsController.CurrentWeapon.ak);
                // Times are sent as whole milliseconds, with the (long) cast dropping any
                // fraction: 12.5 s goes up as 12500. Modes with no recorded time are skipped.
                if (r.assembling > 0) {
                    // The completion callback is empty, so a failed upload is neither retried nor
                    // logged.
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_AK_ASSEMBLING", (bool send_success) => {
                    });
                }

                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_AK_DISASSEMBLING", (bool send_success) => {
                    });
                }

                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_AK_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************VSS*****************
                r = getResult(PrefsController.CurrentWeapon.vss);
                // Same per-mode reporting as for ak, with each mode sent to its own leaderboard
                // ID.
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_VSS_ASSEMBLING", (bool send_success) => {
                    });
                }

                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_VSS_DISASSEMBLING", (bool send_success) => {
                    });
                }

                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_VSS_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************aks74*****************
                r = getResult(PrefsController.CurrentWeapon.aks74);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_AKS74_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_AKS74_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_AKS74_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************sr3m*****************
                r = getResult(PrefsController.CurrentWeapon.sr3m);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_SR3M_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_SR3M_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_SR3M_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************aks74u*****************
                r = getResult(PrefsController.CurrentWeapon.aks74u);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_AKS74U_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_AKS74U_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_AKS74U_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************m4a1*****************
                r = getResult(PrefsController.CurrentWeapon.m4a1);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_M4A1_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_M4A1_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_M4A1_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************aps*****************
                r = getResult(PrefsController.CurrentWeapon.aps);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_APS_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_APS_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_APS_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************apb*****************
                r = getResult(PrefsController.CurrentWeapon.apb);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_APB_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_APB_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_APB_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************pm*****************
                r = getResult(PrefsController.CurrentWeapon.pm);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_PM_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_PM_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_PM_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************glock17*****************
                r = getResult(PrefsController.CurrentWeapon.glock17);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_GLOCK17_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_GLOCK17_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_GLOCK17_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************m1911a1*****************
                r = getResult(PrefsController.CurrentWeapon.m1911a1);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_M1911A1_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_M1911A1_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_M1911A1_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************tt*****************
                r = getResult(PrefsController.CurrentWeapon.tt);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_TT_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_TT_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_TT_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************pp19*****************
                r = getResult(PrefsController.CurrentWeapon.pp19);
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_PP19_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_PP19_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_PP19_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }
                //*****************aug*****************
                r = getResult(PrefsController.CurrentWeapon.aug);
                // Only the weapons named in these blocks are uploaded; this list is written out
                // here rather than taken from the enum.
                if (r.assembling > 0) {
                    Social.ReportScore((long)(r.assembling * 1000), "LEADERBOARD_ID_AUG_ASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling > 0) {
                    Social.ReportScore((long)(r.disassembling * 1000), "LEADERBOARD_ID_AUG_DISASSEMBLING", (bool send_success) => {
                    });
                }
                if (r.disassembling_assembling > 0) {
                    Social.ReportScore((long)(r.disassembling_assembling * 1000), "LEADERBOARD_ID_AUG_DISASSEMBLING_ASSEMBLING", (bool send_success) => {
                    });
                }

                // The total is every mode's points plus the points AchievementsCtrl reports for
                // unlocked achievements.
                int pts = getOverallPtResults();
                pts += AchievementsCtrl.getUnlockedPoints();
                // Nothing is sent while the total is 0.
                if (pts > 0) {
                    Social.ReportScore(pts, "LEADERBOARD_ID_TOTAL_POINTS", (bool send_success) => {
                    });
                }

                // Opens the Play Games leaderboard UI once all the reports above have been issued.
                Social.ShowLeaderboardUI();
            } else {
                // After a failed sign-in the flag is cleared, so Init does not try automatic
                // sign-in on the next launch.
                PrefsController.GPGLoggedIn = false;
                PrefsController.saveCurrent();
            }
        }
                
        /// <summary>
        /// Reports every unlocked achievement as complete. With no signed-in user it does nothing
        /// and keeps no pending list, so achievements unlocked in the meantime go out only on a
        /// later call.
        /// </summary>
        public static void TrySendAchieves() {
            bool isLoggedIn = Social.localUser.authenticated;
            if (isLoggedIn) {
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.is100Launches).isUnlocked) {
                    // Social.ReportProgress takes a percentage, so 100.0 marks the achievement as
                    // fully earned; the empty callback ignores the outcome.
                    Social.ReportProgress("ACHIEVEMENT_ID_100_LAUNCHES", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAds).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ADS", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isMarket).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_MARKET", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isShared).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_SHARED", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldAK).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_AK", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldVSS).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_VSS", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldAKS74).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_AKS74", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldSR3M).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_SR3M", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldAKS74U).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_AKS74U", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldM4A1).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_M4A1", 100.0, (bool success) => { });
                }
                // JamedM4A1 is not an all-gold achievement, but it is reported in the same way.
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.JamedM4A1).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_JAMMED_M4A1", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldAPS).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_APS", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldAPB).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_APB", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldPM).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_PM", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldGlock17).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_GLOCK17", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldM1911A1).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_M1911A1", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldTT).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_TT", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldPP19).isUnlocked) {
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_PP19", 100.0, (bool success) => { });
                }
                if (AchievementsCtrl.getAchieve(AchievementsCtrl.AchieveTypes.isAllGoldAug).isUnlocked) {
                    // Only the achievement types checked in this method are ever reported by it.
                    Social.ReportProgress("ACHIEVEMENT_ID_ALL_GOLD_AUG", 100.0, (bool success) => { });
                }
            }
        }
    }
}
