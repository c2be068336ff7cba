// Stand-in for the Unity engine's runtime services: Time, Input (fed by Host), Application,
// PlayerPrefs (kept in a file), Debug (lines go to Host.Logged), Resources and Screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, fixedTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        internal static void Reset() { time = deltaTime = fixedTime = 0; fixedDeltaTime = 0.02f; timeScale = 1f; }
    }

    public enum TouchPhase { Began, Ended = 3, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly List<KeyValuePair<KeyCode, bool>> events = new List<KeyValuePair<KeyCode, bool>>();
        internal static readonly Dictionary<string, KeyCode> axisKeys = new Dictionary<string, KeyCode>();
        internal static string typed = "";
        public static Vector3 mousePosition;
        internal static Touch[] touches = new Touch[0];
        public static string inputString { get; private set; } = "";

        internal static void Press(KeyCode key) { events.Add(new KeyValuePair<KeyCode, bool>(key, true)); }
        internal static void Release(KeyCode key) { events.Add(new KeyValuePair<KeyCode, bool>(key, false)); }
        internal static void BeginFrame()
        {
            // One change per key a frame, so a press and its release in one batch take two frames.
            var seen = new HashSet<KeyCode>();
            foreach (var e in events.ToList())
            {
                if (!seen.Add(e.Key)) continue;
                events.Remove(e);
                if (e.Value && held.Add(e.Key)) down.Add(e.Key);
                if (!e.Value && held.Remove(e.Key)) up.Add(e.Key);
            }
            inputString = typed;
            typed = "";
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); inputString = ""; }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); events.Clear(); axisKeys.Clear(); typed = ""; inputString = ""; touches = new Touch[0]; mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        /// <summary>
        /// Gives only 0 or 1 here (the mapped key, or Mouse0 for "Fire1"), where Unity's raw axes
        /// also give -1.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            KeyCode key;
            if (axisKeys.TryGetValue(axisName, out key) && held.Contains(key)) return 1f;
            return axisName == "Fire1" && held.Contains(KeyCode.Mouse0) ? 1f : 0f;
        }
        public static bool GetButton(string buttonName) { return GetAxisRaw(buttonName) != 0f; }
        public static string[] GetJoystickNames() { return new string[0]; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public enum RuntimePlatform
    {
        OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 21
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;
        /// <summary>
        /// Always true in this stub; in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool quitRequested;
        public static int loadedLevel { get { return Host.LoadedLevel; } }
        public static void LoadLevel(int index) { Host.QueueLoad(Host.SceneName(index) ?? index.ToString(), false); }
        public static void LoadLevelAdditive(int index) { Host.QueueLoad(Host.SceneName(index) ?? index.ToString(), true); }
        public static void LoadLevelAdditive(string name) { Host.QueueLoad(name, true); }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void ExternalEval(string script) { Debug.Log("ExternalEval: " + script); }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-prefs");
                Directory.CreateDirectory(dir);
                return Path.Combine(dir, "playerprefs.txt");
            }
        }
        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }
        /// <summary>Drops the values read so far, so the next access reads the file again (a restart).</summary>
        public static void Reload() { values = null; }
        public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value)); }
        /// <summary>
        /// Writes the file on every set, where Unity keeps changes in memory until Save or a normal
        /// quit.
        /// </summary>
        private static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static int GetInt(string key, int defaultValue = 0) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Host.Log("Error: " + message); }
        /// <summary>
        /// Draws nothing here, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Resources
    {
        private static List<AudioClip> clips;
        /// <summary>
        /// Finds only prefabs registered with Host, not assets under a Resources folder as in
        /// Unity.
        /// </summary>
        public static Object Load(string path) { Object o; return Host.prefabs.TryGetValue(path, out o) ? o : null; }
        public static Object[] LoadAll(string path)
        {
            if (path != "Audio") return new Object[0];
            if (clips == null)
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Audio");
                clips = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, "*.wav").OrderBy(f => f, StringComparer.Ordinal).Select(AudioClip.FromWav).ToList()
                    : new List<AudioClip>();
            }
            return clips.ToArray();
        }
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
    }
}
