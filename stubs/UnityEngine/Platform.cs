// Stand-in for the Unity engine: the device and the app (input as the host sets it, time, screen, PlayerPrefs
// written through to a file, the locale's language, resources read from the Resources folder beside the build).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Input keeps the buttons and keys the host sets and compares them with the copy taken at
    /// EndFrame to answer the Down and Up queries. PlayerPrefs loads its file lazily, and again
    /// whenever the path changes.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum SystemLanguage { English = 10, Russian = 30, Ukrainian = 37, Belarusian = 4, Unknown = 42 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Holds what the host sets; a button or key pressed this frame reads as down until the frame ends.</summary>
    public static class Input
    {
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static Vector3 acceleration { get; set; }
        public static bool mousePresent { get; set; } = true;
        public static List<Touch> touches { get; } = new List<Touch>();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static void SetMouseButton(int button, bool down) { if (down) buttons.Add(button); else buttons.Remove(button); }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !buttonsBefore.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && buttonsBefore.Contains(button); }
        /// <summary>
        /// Only Fire1 and Fire2 map, to mouse buttons 0 and 1; any other name reads as not pressed,
        /// where Unity throws for a button not set up in its input settings.
        /// </summary>
        static int Button(string name) { return name == "Fire1" ? 0 : name == "Fire2" ? 1 : -1; }
        public static bool GetButton(string name) { return GetMouseButton(Button(name)); }
        public static bool GetButtonDown(string name) { return GetMouseButtonDown(Button(name)); }
        public static bool GetButtonUp(string name) { return GetMouseButtonUp(Button(name)); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }

        internal static void EndFrame()
        {
            buttonsBefore.Clear();
            buttonsBefore.UnionWith(buttons);
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
        }

        internal static void Reset()
        {
            buttons.Clear();
            keys.Clear();
            touches.Clear();
            EndFrame();
            mouseScrollDelta = Vector2.zero;
            acceleration = Vector3.zero;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float time { get; internal set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 96f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Application
    {
        /// <summary>The free build's name: not the NoAds one. Only a test's own call sets another.</summary>
        public static string productName { get; set; } = "Weapon Field Strip 3D";
        public static string version { get; set; } = "1.0";
        /// <summary>
        /// Always true here; Unity checks whether the build was altered.
        /// </summary>
        public static bool genuine { get { return true; } }

        /// <summary>
        /// Languages other than these three map to English here, whereas Unity reports the device's
        /// own language.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string locale = new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable)
                    .FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? CultureInfo.CurrentCulture.Name;
                locale = locale.ToLowerInvariant();
                if (locale.StartsWith("ru")) return SystemLanguage.Russian;
                if (locale.StartsWith("uk")) return SystemLanguage.Ukrainian;
                if (locale.StartsWith("be")) return SystemLanguage.Belarusian;
                return SystemLanguage.English;
            }
        }
    }

    public static class SystemInfo
    {
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index) { }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    /// <summary>Kept in a file: the path is $UNITY_PLAYERPREFS, or playerprefs.txt in the working folder; a change of
    /// that variable reads the other file.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string FilePath
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (path != loadedFrom)
                {
                    values.Clear();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                    }
                    loadedFrom = path;
                }
                return values;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once, while Unity writes PlayerPrefs only on Save or
        /// at quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + Uri.EscapeDataString(kv.Value)));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("Debug.Log: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Finds the TextAssets in the Resources folder beside the build (copied there from src/assets/Resources).</summary>
    public static class Resources
    {
        /// <summary>
        /// Any type other than TextAsset gives null here, unlike Unity, which loads assets of every
        /// kind.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (systemTypeInstance != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }
}
