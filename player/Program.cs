using System;
using Assets.Scripts;

namespace WeaponFieldStrip.Player
{
    // dotnet run --project player -- [weapon] [mode] [action ...]
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.Boot();
            Console.WriteLine("version: " + Init.version);
            Console.WriteLine("language: " + i18nController.current_lang);
            Console.WriteLine("run counter: " + PrefsController.runCounter);
            if (args.Length == 0)
            {
                Console.WriteLine(Host.DescribeMenu());
                return 0;
            }
            if (args.Length < 2 || !Host.Weapons.ContainsKey(args[0]) || !Enum.IsDefined(typeof(MainMenuCtrl.GameStartMode), args[1]))
            {
                Console.Error.WriteLine("usage: player [weapon mode [action ...]]; weapons: " + string.Join(", ", Host.Weapons.Keys)
                    + "; modes: " + string.Join(", ", Enum.GetNames(typeof(MainMenuCtrl.GameStartMode)))
                    + "; actions: pause, resume, replay, flip, transparent, timescale, menu, escape");
                return 2;
            }
            if (Host.StartWeapon(args[0], args[1]) == null)
            {
                Console.WriteLine(args[0] + ": not in the build yet");
                return 1;
            }
            Host.Frames(10);
            Console.WriteLine(Host.Describe());
            for (int i = 2; i < args.Length; i++)
            {
                Console.WriteLine("> " + args[i]);
                Host.Press(args[i]);
                Host.Frames(10);
                Console.WriteLine(Host.Game ? Host.Describe() : Host.DescribeMenu());
            }
            return 0;
        }
    }
}
