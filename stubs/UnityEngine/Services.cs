// Stand-in for the Unity engine's static services: Time, Input (state the host sets), Screen,
// Application, SystemInfo, Debug, Resources (what the host registered), JsonUtility (through
// System.Text.Json), and UnityEngine.SceneManagement.SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// State the host drives each frame: Time sums scaled steps, and Input keeps held controls with
    /// down and up sets that last one frame. The other classes give fixed values or forward to
    /// Engine or System.Text.Json.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// This mirrors time here; in Unity it advances in fixed-timestep increments.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float timeScale = 1;
        internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
        internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1; }
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // the host sets the state before a frame; what is down or up lasts that one frame
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static void Press(string control) { if (held.Add(control)) down.Add(control); }
        public static void Release(string control) { if (held.Remove(control)) up.Add(control); }
        internal static void ReleaseAll() { held.Clear(); touches = new Touch[0]; }
        internal static void EndFrame() { down.Clear(); up.Clear(); }

        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetButton(string button) { return held.Contains(button); }
        public static bool GetButtonUp(string button) { return up.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("Mouse" + button); }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("BLOODSPORT_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bloodsport");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Only logs the address; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "BloodSport stand-in"; } }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object o) ? o : null; }
        // a blank Texture or Material for any path of those types that the host did not register
        public static T Load<T>(string path) where T : Object
        {
            if (Load(path) is T found) return found;
            if (typeof(T) == typeof(Texture)) return (T)(Object)new Texture { name = path };
            if (typeof(T) == typeof(Material)) return (T)(Object)new Material { name = path };
            return null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Serializes public fields and properties but not private [SerializeField] fields. Unity's
        /// JsonUtility writes those fields and ignores properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
