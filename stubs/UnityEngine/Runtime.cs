// Stand-in for Unity's runtime statics: Time (a fixed 1/30 s frame, so runs repeat), Debug (standard output,
// one line each), Application (Android, not the editor), Screen, SystemInfo, PlayerPrefs (a file in the
// persistent data folder), Handheld's movie player (logs only), and the small enums the game names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public const float kFrameTime = 1f / 30f;
        static float s_time_scale = 1f;

        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - Application.s_level_load_time; } }
        public static float deltaTime { get { return kFrameTime * s_time_scale; } }
        public static float unscaledDeltaTime { get { return kFrameTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// fixedTime always equals time here, while in Unity it is the time at which the latest
        /// FixedUpdate step began, which can trail time within a frame.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float maximumDeltaTime { get; set; } = 0.333f;
        /// <summary>
        /// captureFramerate is stored but never read, so it has no effect on deltaTime here, unlike
        /// Unity, where a non-zero value makes each frame advance by exactly 1/captureFramerate
        /// seconds.
        /// </summary>
        public static int captureFramerate { get; set; }

        public static float timeScale
        {
            get { return s_time_scale; }
            set { s_time_scale = Math.Max(0f, value); }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += kFrameTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = 0f;
            unscaledTime = 0f;
            s_time_scale = 1f;
            captureFramerate = 0;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }

        // Where log lines go: standard output unless the host points it elsewhere.
        public static TextWriter Output = Console.Out;

        static void Write(LogType type, object message, string stack)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : type == LogType.Assert ? "[Assert] " : "[Error] ";
            // An exception names where it was thrown, as the editor's console does.
            if (type == LogType.Exception && !string.IsNullOrEmpty(stack)) text += " (" + stack.Split('\n')[0].Trim() + ")";
            lock (Output) Output.WriteLine(prefix + text.Replace("\r", "").Replace("\n", "\\n"));
            Application.RaiseLog(text, stack ?? "", type);
        }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        /// <summary>
        /// The context object is ignored here, while in Unity it lets the editor console highlight
        /// that object when the line is selected.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message, null); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, null); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, null); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception == null ? "null" : exception.GetType().Name + ": " + exception.Message, exception == null ? "" : exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>
        /// Break does nothing here, unlike Unity, which pauses the editor; the DrawLine and DrawRay
        /// overloads below likewise draw nothing, where Unity draws the lines in the Scene view.
        /// </summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, null); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15,
        MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20, WP8Player = 21, BB10Player = 22, TizenPlayer = 23,
        PSP2 = 24, PS4 = 25, PSMPlayer = 26, XboxOne = 27, SamsungTVPlayer = 28
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hugarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, Unknown = 40, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback s_log_callback;
        static string s_pending_level;
        static bool s_pending_additive;
        internal static float s_level_load_time;

        // Set by the host: the project folder (its Assets/ is the data) and the persistent data folder.
        public static string projectPath { get; set; } = Directory.GetCurrentDirectory();
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static string dataPath { get { return Path.Combine(projectPath, "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }

        // The editor's part is played only where the host asks for it (the makers' tools).
        public static bool isEditor { get; set; }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = 30;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string version { get { return "1.0.0"; } }
        public static string unityVersion { get { return "4.6.9f1"; } }
        public static string bundleIdentifier { get { return "com.example.game"; } }
        public static string loadedLevelName { get; private set; } = "";
        /// <summary>
        /// loadedLevel is always 0 here, even after a level has loaded, unlike Unity, which gives
        /// the build index of the last level loaded.
        /// </summary>
        public static int loadedLevel { get { return 0; } }
        public static bool isLoadingLevel { get { return s_pending_level != null; } }

        // Set by Quit(); the host stops when it sees it.
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// No process ends here, unlike a Unity player, which shuts down on Quit; only the log line
        /// and the flag happen.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }

        /// <summary>
        /// The address is only logged here, whereas Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        public static void RegisterLogCallback(LogCallback handler) { s_log_callback = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { s_log_callback = handler; }

        // Every listener hears each log line (unlike RegisterLogCallback, which keeps only the last handler).
        public static event LogCallback logMessageReceived;
        [ThreadStatic] static bool s_raising_event;

        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            LogCallback ev = logMessageReceived;
            if (ev != null && !s_raising_event)
            {
                s_raising_event = true; // no recursion through a listener that logs
                try { ev(condition, stack, type); }
                finally { s_raising_event = false; }
            }
            LogCallback cb = s_log_callback;
            if (cb == null) return;
            s_log_callback = null; // no recursion through a handler that logs
            try { cb(condition, stack, type); }
            finally { if (s_log_callback == null) s_log_callback = cb; }
        }

        // Levels are scene prefabs: Assets/Scenes/<name>.prefab or Assets/Resources/Prefabs/Scenes/<name>.prefab.
        public static void LoadLevel(string name) { s_pending_level = name; s_pending_additive = false; }
        public static void LoadLevelAdditive(string name) { s_pending_level = name; s_pending_additive = true; }

        /// <summary>
        /// The returned operation does not load in the background or report progress over frames as
        /// Unity's does; it stays not done until ProcessPendingLevel runs, and then every pending
        /// operation is marked done at once, even one whose level was replaced by a later call.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            return new LevelLoad();
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            LoadLevelAdditive(name);
            return new LevelLoad();
        }

        sealed class LevelLoad : AsyncOperation
        {
            public LevelLoad() { m_done = false; s_loads.Add(this); }
        }

        static readonly List<AsyncOperation> s_loads = new List<AsyncOperation>();

        internal static void ProcessPendingLevel()
        {
            if (s_pending_level == null) return;
            string name = s_pending_level;
            s_pending_level = null;
            if (!s_pending_additive) PlayerLoop.DestroySceneObjects();
            GameObject prefab = PrefabLoader.LoadScene(name);
            if (prefab == null) Debug.LogError("Level '" + name + "' (index -1) couldn't be loaded");
            else Object.Instantiate(prefab).name = prefab.name;
            loadedLevelName = name;
            s_level_load_time = Time.time;
            foreach (AsyncOperation op in s_loads) op.m_done = true;
            s_loads.Clear();
        }

        internal static void Reset()
        {
            s_pending_level = null;
            s_loads.Clear();
            s_log_callback = null;
            logMessageReceived = null;
            quitRequested = false;
            loadedLevelName = "";
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
        /// <summary>
        /// dpi is a fixed 326 whatever SetResolution sets, while Unity reports the density of the
        /// actual display.
        /// </summary>
        public static float dpi { get { return 326f; } }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

    // The device's full screen movie player. No video plays here: the call is logged and the movie
    // counts as over at once.
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
        public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie(" + path + ", " + controlMode + ")");
            return true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string deviceName { get { return "stand-in"; } }
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static int processorCount { get { return 2; } }
        public static bool supportsImageEffects { get { return false; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_values;
        static string s_loaded_from;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values == null || s_loaded_from != FilePath)
                {
                    s_loaded_from = FilePath;
                    s_values = new Dictionary<string, JsonElement>();
                    if (File.Exists(FilePath))
                        s_values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? s_values;
                }
                return s_values;
            }
        }

        /// <summary>
        /// Every Set call rewrites the whole file at once, unlike Unity, which keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Put(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
