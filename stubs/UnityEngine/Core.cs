// Stand-in for UnityEngine's Time, Debug, Application, PlayerPrefs (a file in the player's data folder), Resources
// (the player's prefab table first), Screen, QualitySettings and UnityEngine.SceneManagement.SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        private static float sTimeScale = 1f;
        internal static bool sInFixed;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get { return sInFixed ? fixedDeltaTime : mDelta; } }
        private static float mDelta;
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = Engine.STEP;
        /// <summary>
        /// Advances only by each frame's step here, so it stays fixed within a frame. In Unity it
        /// reads the real clock and moves during a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return sTimeScale; } set { sTimeScale = Math.Max(0f, value); } }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            mDelta = step * sTimeScale;
            unscaledTime += step;
            time += mDelta;
        }
        internal static void Reset() { time = unscaledTime = mDelta = unscaledDeltaTime = 0f; frameCount = 0; sTimeScale = 1f; fixedDeltaTime = Engine.STEP; }
    }

    public interface ILogger { bool logEnabled { get; set; } }
    internal sealed class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    public static class Debug
    {
        private static readonly Logger sLogger = new Logger();
        [Obsolete("Debug.logger is obsolete. Please use Debug.unityLogger instead")]
        public static ILogger logger { get { return sLogger; } }

        private static void Write(string kind, object message)
        {
            if (sLogger.logEnabled) Engine.Output("[" + kind + "] " + (message ?? "Null"));
        }
        public static void Log(object message) { Write("Log", message); }
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        public static void LogException(Exception e) { Engine.ReportException(e); }
        /// <summary>
        /// Does nothing in this stub. In Unity it pauses the editor.
        /// </summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Japanese = 22, English = 10, Unknown = 42 }

    public static class Application
    {
        /// <summary>The player's data folder (PlayerPrefs and the online store live there).</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-player");
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying { get { return true; } }
        public static string version { get; set; } = "1.0.0";
        /// <summary>Every URL the game asked to open, in order (nothing is opened).</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested { get; private set; }
        public static void OpenURL(string url) { OpenedURLs.Add(url); Engine.Output("[OpenURL] " + url); }
        /// <summary>
        /// Only sets QuitRequested in this stub. Unity's player shuts down, and the editor ignores
        /// the call.
        /// </summary>
        public static void Quit() { QuitRequested = true; }
        internal static void Reset() { OpenedURLs.Clear(); QuitRequested = false; }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> sData;
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (sData == null)
                {
                    sData = new Dictionary<string, JsonElement>();
                    if (File.Exists(FilePath))
                        sData = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? sData;
                }
                return sData;
            }
        }
        /// <summary>Forgets what is in memory: the next read loads the data folder's file again.</summary>
        internal static void Reset() { sData = null; }

        private static JsonElement Box<T>(T v) { return JsonSerializer.SerializeToElement(v); }
        public static void SetInt(string key, int value) { Data[key] = Box(value); }
        public static void SetString(string key, string value) { Data[key] = Box(value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }
        /// <summary>Every key and its value, for the player's `prefs` command.</summary>
        public static IEnumerable<KeyValuePair<string, string>> Entries()
        {
            foreach (var kv in Data) yield return new KeyValuePair<string, string>(kv.Key, kv.Value.ToString());
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Engine.ResourceProvider?.Invoke(path, systemTypeInstance);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        /// <summary>
        /// Loads at once, so the request already holds its asset when it returns. Unity may finish
        /// the load over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { mAsset = Load<T>(path) }; }
        /// <summary>
        /// Frees nothing in this stub. Unity unloads assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed numbers that can be set here. In Unity the size comes from the device's display.
        /// </summary>
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the named scene at the end of this frame: every root not kept with DontDestroyOnLoad goes.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
