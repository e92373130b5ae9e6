/*
 * Parses the command line into an optional language and then one of four runs: the menu alone, the
 * leaderboards, the map, or a weapon started in a mode followed by button actions. Arguments are
 * checked before Host.Boot, so bad input never starts the game. After booting, every run prints
 * the version, language and run counter. Each step then runs frames through Host.Frames and prints
 * the resulting state.
 */
using System;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WeaponFieldStrip.Player
{
    // dotnet run --project player -- [russian|english] [leaderboards | map | weapon mode [action ...]]
    public static class Program
    {
        /// <summary>
        /// Only these names may follow the weapon and mode. Any other word fails validation.
        /// </summary>
        static readonly string[] Actions = { "pause", "resume", "replay", "flip", "transparent", "timescale", "menu", "escape" };

        public static int Main(string[] args)
        {
            // the language screen's choice comes first
            string language = args.Length > 0 && (args[0] == "russian" || args[0] == "english") ? args[0] : null;
            // Dropping the language shifts the indices, so "english map" leaves ["map"] and the
            // checks below see only the run selection.
            if (language != null) args = args.Skip(1).ToArray();
            bool leaderboards = args.Length == 1 && args[0] == "leaderboards", map = args.Length == 1 && args[0] == "map";
            // An argument with no mode fails here because args.Length is below 2. Otherwise
            // args[0] must be a Host.Weapons key, args[1] a GameStartMode name, and every later
            // word must be in Actions.
            if (args.Length != 0 && !leaderboards && !map && (args.Length < 2 || !Host.Weapons.ContainsKey(args[0])
                || !Enum.IsDefined(typeof(MainMenuCtrl.GameStartMode), args[1]) || args.Skip(2).Any(a => !Actions.Contains(a))))
            {
                Console.Error.WriteLine("usage: player [russian|english] [leaderboards | map | weapon mode [action ...]]; weapons: "
                    + string.Join(", ", Host.Weapons.Keys) + "; modes: " + string.Join(", ", Enum.GetNames(typeof(MainMenuCtrl.GameStartMode)))
                    + "; actions: " + string.Join(", ", Actions));
                // Exit code 2 signals a usage error, returned before anything is booted.
                return 2;
            }
            Host.Boot(language);
            Console.WriteLine("version: " + Init.version);
            Console.WriteLine("language: " + i18nController.current_lang);
            Console.WriteLine("run counter: " + PrefsController.runCounter);
            if (args.Length == 0)
            {
                Console.WriteLine(Host.DescribeMenu());
                return 0;
            }
            if (leaderboards)
            {
                // the main menu's leaderboards button: signs in, then reports the records
                Host.Menu.ShowLeaderBoards();
                Console.WriteLine("leaderboards: " + (Social.localUser.authenticated
                    ? "signed in as " + Social.localUser.userName + ", " + Social.reportedScores.Count + " scores reported"
                    : "sign-in refused"));
                return 0;
            }
            if (map)
            {
                // the map screen: the mouse's scroll zooms it within its limits, its close button goes back to the menu
                SceneManager.LoadScene("Map");
                // The scene load takes effect on a later frame, so frames run before the Map
                // object is looked up.
                Host.Frames(2);
                zoomMaps zoom = GameObject.Find("Map").GetComponent<zoomMaps>();
                foreach (float scroll in new[] { -1f, -5f, 2f })
                {
                    // Each scroll value is held for one frame, so the printed scale shows the zoom
                    // after -1, then -5, then 2.
                    Input.mouseScrollDelta = new Vector2(0, scroll);
                    Host.Frames(1);
                    Console.WriteLine("map: scroll " + scroll + ", scale " + zoom.transform.localScale.x);
                }
                // Clearing the delta stops the following frames from zooming further.
                Input.mouseScrollDelta = Vector2.zero;
                zoom.CloseMap();
                Host.Frames(1);
                Console.WriteLine("> close: scene " + SceneManager.GetActiveScene().name);
                return 0;
            }
            Host.StartWeapon(args[0], args[1]);
            Host.Frames(10);
            Console.WriteLine(Host.Describe());
            for (int i = 2; i < args.Length; i++)
            {
                // A false return from Press only adds a note; the remaining actions still run.
                Console.WriteLine("> " + args[i] + (Host.Press(args[i]) ? "" : ": the button is not shown"));
                Host.Frames(10);
                // An action can leave the game, so the menu is described whenever Host.Game is
                // false.
                Console.WriteLine(Host.Game ? Host.Describe() : Host.DescribeMenu());
            }
            return 0;
        }
    }
}
