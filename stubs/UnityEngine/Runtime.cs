// Stand-in for the Unity engine's static services: Time (a simulated clock), Input (set by the
// typed commands), Debug, Application, Screen, SystemInfo, Resources (the Resources/ folder
// beside the program and the prefabs the start registers) and AudioListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Time.Advance adds a fixed Engine.FrameTime on each call, scaled for time and deltaTime, so
    /// all three clocks are simulated, unlike Unity, where they follow real frame durations.
    /// </summary>
    public static class Time
    {
        static float _timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get { return _timeScale; } set { _timeScale = Math.Max(0f, value); } }
        internal static void Advance()
        {
            deltaTime = Engine.FrameTime * _timeScale;
            time += deltaTime;
            realtimeSinceStartup += Engine.FrameTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), once = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration = Vector3.zero;

        /// <summary>A key pressed for one frame (typed command `key`).</summary>
        public static void Press(string name) { Hold(name); once.Add(Norm(name)); }
        /// <summary>A key held down until released (typed command `hold`).</summary>
        public static void Hold(string name)
        {
            string k = Norm(name);
            if (held.Add(k)) down.Add(k);
        }
        public static void Release(string name)
        {
            string k = Norm(name);
            if (held.Remove(k)) up.Add(k);
        }
        public static void SetAxis(string name, float value) { axes[name] = Mathf.Clamp(value, -1f, 1f); }
        static string Norm(string name) { return name.ToLowerInvariant(); }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (string k in once) if (held.Remove(k)) up.Add(k);
            once.Clear();
        }

        public static bool GetKey(KeyCode key) { return held.Contains(Norm(key.ToString())); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(Norm(key.ToString())); }
        /// <summary>
        /// Only button 0 is reported, and only from a typed touch, whereas Unity reads every mouse
        /// button.
        /// </summary>
        public static bool GetMouseButtonDown(int b) { return b == 0 && down.Contains("touch"); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

        public static int touchCount { get { return held.Contains("touch") || up.Contains("touch") ? 1 : 0; } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // The folder exists as on a device; it is made once, not on every saved value read.
        static string madePath;
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
                if (p != madePath) { Directory.CreateDirectory(p); madePath = p; }
                return p;
            }
        }
        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.MachineName;
                try { if (File.Exists("/etc/machine-id")) id = File.ReadAllText("/etc/machine-id").Trim(); } catch (IOException) { }
                return id;
            }
        }
        public static bool supportsImageEffects { get { return false; } }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        static readonly string[] textKinds = { ".txt", ".xml", ".csv", ".bytes", ".json" };

        public static Object Load(string path)
        {
            GameObject prefab = Engine.LoadPrefab(path);
            if (prefab != null) return prefab;
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string name = Path.GetFileName(path);
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, name + ".*"))
                    if (Path.GetFileNameWithoutExtension(file) == name) return FromFile(file);
            // A path with no prefab or file gives a blank placeholder object here, where Unity's
            // Resources.Load gives null; Transform.Find then builds children under it on demand.
            GameObject blank = new GameObject(true, name);
            blank.placeholder = true;
            return blank;
        }
        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return type.IsInstanceOfType(o) ? o : null;
        }

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(FromFile).Where(o => o != null).ToArray();
        }

        static Object FromFile(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            if (textKinds.Contains(ext)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") return new AudioClip { name = name };
            // An image becomes a 1x1 texture with no pixels read from the file, unlike Unity,
            // which loads the image itself.
            if (ext == ".png" || ext == ".jpg") return new Texture2D(1, 1) { name = name };
            return null;
        }

        public static void UnloadUnusedAssets() { }
    }
}
