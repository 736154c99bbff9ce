// Stand-in for the Unity engine's runtime services: Time, Application, Resources, PlayerPrefs
// (kept in a file under the save folder, EngineHost.PersistentDataPath), SystemInfo, Screen, Input and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }

        public static int targetFrameRate;
        public static string version = "1.0";

        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(EngineHost.PersistentDataPath, "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string loadedLevelName { get; internal set; } = "";

        public static void Quit()
        {
            // This only records the request and prints a line, where Unity's Quit ends the player.
            EngineHost.QuitRequested = true;
            EngineHost.Print("Application.Quit");
        }

        /// <summary>
        /// The URL is only printed; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Print("OpenURL " + url); }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return EngineHost.QueueSceneLoad(levelName, true);
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.LoadResource(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance) { return EngineHost.LoadResource(path, systemTypeInstance); }

        public static T Load<T>(string path) where T : Object { return (T)EngineHost.LoadResource(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The resource loads at once and isDone is already true on return, unlike Unity, where
            // the request finishes on a later frame.
            ResourceRequest request = new ResourceRequest();
            request.loaded = EngineHost.LoadResource(path, type);
            request.isDone = true;
            return request;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        /// <summary>Forgets what is in memory, so the next read comes from the file (a new start).</summary>
        internal static void Reload() { values = null; }

        static void Put(string key, object value)
        {
            // Every set writes the whole file at once, unlike Unity, which keeps changes in memory
            // until Save or quit.
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); Save(); }

        public static void SetInt(string key, int value) { Put(key, value); }

        public static void SetFloat(string key, float value) { Put(key, value); }

        public static void SetString(string key, string value) { Put(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class SystemInfo
    {
        /// <summary>One id for this machine, made on first use and kept in the save folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(EngineHost.PersistentDataPath, "device-id");
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(EngineHost.PersistentDataPath);
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(path).Trim();
            }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, assignable numbers, unlike Unity, where width and height are read-only and give
        /// the real window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323
    }

    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> before = new HashSet<string>();
        static readonly HashSet<string> now = new HashSet<string>();

        public static Vector3 acceleration { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }

        internal static void BeginFrame() { now.Clear(); now.UnionWith(held); }

        internal static void EndFrame() { before.Clear(); before.UnionWith(now); }

        internal static string Name(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.Escape: return "escape";
                case KeyCode.Space: return "space";
                case KeyCode.Mouse0: return "mouse 0";
            }
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return ((int)key - (int)KeyCode.Alpha0).ToString();
            return key.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// An unknown name just gives false, unlike Unity, which throws an ArgumentException for a
        /// key name it does not know.
        /// </summary>
        public static bool GetKey(string name) { return now.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyDown(string name) { return GetKey(name) && !before.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyUp(string name) { return !GetKey(name) && before.Contains(name.ToLowerInvariant()); }
        public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
        public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.QueueSceneLoad(sceneName, false); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineHost.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.QueueSceneLoad(sceneName, false); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return EngineHost.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive);
        }
    }
}
