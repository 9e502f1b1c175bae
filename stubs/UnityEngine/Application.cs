// Stand-in for Unity's application services: Application, Debug, Time, Screen, SystemInfo, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback logHandler;
        public static RuntimePlatform platform { get { return Player.Platform; } }
        /// <summary>
        /// These are fixed values. The stub always claims to be a running player outside the
        /// editor, while Unity reports the actual state.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath { get { return Player.DataFolder; } }
        public static string temporaryCachePath { get { return Directory.CreateDirectory(Path.Combine(Player.DataFolder, "cache")).FullName; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string loadedLevelName { get { return Player.SceneName; } }
        public static int loadedLevel { get { return Player.SceneIndex; } }
        public static int levelCount { get { return Player.Scenes.Count; } }
        public static bool runInBackground { get; set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always reports a local network here, whereas Unity reports the device's actual
        /// connection, including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static void LoadLevel(string name) { Player.RequestScene(name); }
        public static void LoadLevel(int index) { Player.RequestScene(index >= 0 && index < Player.Scenes.Count ? Player.Scenes[index].Key : "#" + index); }
        public static AsyncOperation LoadLevelAsync(string name) { return Player.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(int index) { return Player.RequestScene(index >= 0 && index < Player.Scenes.Count ? Player.Scenes[index].Key : "#" + index); }
        public static void Quit() { Player.QuitRequested = true; }
        /// <summary>
        /// Only writes the address to the log, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void RegisterLogCallback(LogCallback handler) { logHandler = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { logHandler = handler; }
        internal static void RaiseLog(string text, string trace, LogType type) { logHandler?.Invoke(text, trace, type); }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Player.Log(LogType.Log, message); }
        /// <summary>
        /// In each overload that takes a context object, this stub ignores it, whereas Unity uses
        /// it to link the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Player.Log(LogType.Log, message); }
        public static void LogWarning(object message) { Player.Log(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Player.Log(LogType.Warning, message); }
        public static void LogError(object message) { Player.Log(LogType.Error, message); }
        public static void LogError(object message, Object context) { Player.Log(LogType.Error, message); }
        public static void LogException(Exception exception) { Player.Log(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Player.Log(LogType.Exception, exception); }
    }

    public static class Time
    {
        /// <summary>
        /// Starts when this class is first initialised, so realtimeSinceStartup can lag Unity's,
        /// which counts from application start.
        /// </summary>
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float time { get { return Player.time; } }
        public static float deltaTime { get { return Player.deltaTime; } }
        /// <summary>
        /// Derived from the scaled step, so it gives 0 while timeScale is 0, unlike Unity, whose
        /// unscaled delta keeps the real frame time during a pause. For example, deltaTime 0.01 at
        /// timeScale 0.5 gives 0.02.
        /// </summary>
        public static float unscaledDeltaTime { get { return Player.timeScale == 0f ? 0f : Player.deltaTime / Player.timeScale; } }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
        public static float fixedDeltaTime { get { return Player.fixedDeltaTime; } set { Player.fixedDeltaTime = value; } }
        public static float timeScale { get { return Player.timeScale; } set { Player.timeScale = value; } }
        public static int frameCount { get { return Player.frameCount; } }
    }

    public static class Screen
    {
        public static int width { get { return Player.ScreenWidth; } }
        public static int height { get { return Player.ScreenHeight; } }
        /// <summary>
        /// Fixed at 160 here, while Unity reports the display's real density, or 0 when it is
        /// unknown.
        /// </summary>
        public static float dpi { get { return 160f; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        /// <summary>
        /// A random identifier stored in the prefs file, so DeleteKey or DeleteAll yields a new one
        /// on the next read. Unity instead derives this value from the device.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = PlayerPrefs.GetString("__deviceUniqueIdentifier");
                if (id == "") PlayerPrefs.SetString("__deviceUniqueIdentifier", id = Guid.NewGuid().ToString("N"));
                return id;
            }
        }
    }

    /// <summary>Player preferences, kept in the file PlayerPrefs.txt of the data folder (one "type key value" line each).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static readonly object gate = new object();
        static string File { get { return Path.Combine(Player.DataFolder, "PlayerPrefs.txt"); } }
        internal static void Reload() { lock (gate) prefs = null; }
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (var line in System.IO.File.ReadAllLines(File, Encoding.UTF8))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string k = Unescape(p[1]), v = Unescape(p[2]);
                        prefs[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return prefs;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        static T Get<T>(string key, T def) { lock (gate) return Prefs.TryGetValue(key, out var v) && v is T t ? t : def; }
        /// <summary>
        /// Each change rewrites the whole file at once, whereas Unity keeps changes in memory and
        /// writes them on Save or on quit.
        /// </summary>
        static void Set(string key, object value) { lock (gate) { Prefs[key] = value; Save(); } }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { lock (gate) return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) { if (Prefs.Remove(key)) Save(); } }
        public static void DeleteAll() { lock (gate) { Prefs.Clear(); Save(); } }
        public static void Save()
        {
            lock (gate)
                System.IO.File.WriteAllLines(File, Prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t"
                    + Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture))), Encoding.UTF8);
        }
    }
}
