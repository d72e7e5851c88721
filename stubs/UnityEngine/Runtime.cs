// Stand-in for UnityEngine (not Unity): Time, Input, Screen, Application, Debug, PlayerPrefs, Resources,
// Random, SceneManager, the Android/iOS bridges and the Networking namespace.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;
        internal const double Eps = 1e-6;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
        public static float fixedDeltaTime => EngineHost.FrameTime * timeScale;
        internal static float unscaledTime => (float)unscaledNow;
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { Escape = 27, Home = 278 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.keysDown.Contains(key);
    }

    public struct Resolution { public int width, height; }
    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1080 by 1920 here, whereas Unity reports the actual window
        /// or display size, so Camera.aspect and WorldToScreenPoint are always based on this
        /// portrait size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
    public static class Application
    {
        /// <summary>
        /// Fixed to WindowsPlayer here whatever the real platform, whereas Unity reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork; // host-settable
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class Debug
    {
        static void Write(string s) { EngineHost.Log.Add(s); Console.WriteLine(s); }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
    }

    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> data;
        public static string Path
        {
            get => path ??= Environment.GetEnvironmentVariable("SNAKEWAR_PREFS") is { Length: > 0 } p ? p
                : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".snakewar", "prefs.txt");
            set { path = value; data = null; }
        }
        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (!File.Exists(Path)) return data;
                foreach (var line in File.ReadAllLines(Path))
                {
                    var p = line.Split('\t', 3);
                    if (p.Length < 3) continue;
                    var key = Unescape(p[1]);
                    data[key] = p[0] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                        : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : Unescape(p[2]);
                }
                return data;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Every set rewrites the whole prefs file at once here, whereas Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object v) { Data[key] = v; Save(); }
        static T Get<T>(string key, T def) => Data.TryGetValue(key, out var v) && v is T t ? t : def;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void Save()
        {
            var dir = System.IO.Path.GetDirectoryName(Path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllLines(Path, Data.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t"
                + (kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value is int n ? n.ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value))));
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (EngineHost.resources.TryGetValue(path, out var o))
            {
                if (o is T t) return t;
                if (o is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
                return null;
            }
            if (typeof(T) == typeof(TextAsset))
            {
                var full = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
                var dir = System.IO.Path.GetDirectoryName(full);
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, System.IO.Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
                return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
            }
            // For these four types any path yields a fresh placeholder here, even when no such
            // asset exists, whereas Unity returns null for a missing asset.
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(AudioClip) && typeof(T) != typeof(Material) && typeof(T) != typeof(Video.VideoClip)) return null;
            var placeholder = (T)Activator.CreateInstance(typeof(T), true);
            placeholder.name = System.IO.Path.GetFileName(path);
            return placeholder;
        }
    }

    public static class Random
    {
        /// <summary>
        /// The seed comes from the environment variable or else 1, so runs repeat the same
        /// sequence, whereas Unity seeds its generator differently at each startup.
        /// </summary>
        static System.Random rng = new System.Random(EnvSeed);
        internal static int EnvSeed => int.TryParse(Environment.GetEnvironmentVariable("SNAKEWAR_SEED"), out var s) ? s : 1;
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
        public static float value => (float)(rng.Next(0, 1 << 24) / (double)((1 << 24) - 1));
    }

    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject() => throw new PlatformNotSupportedException("Android only");
        public T Call<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException("Android only");
        public T Get<T>(string fieldName) => throw new PlatformNotSupportedException("Android only");
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException("Android only");
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
    }
}

namespace UnityEngine.iOS
{
    public static class Device
    {
        public static bool RequestStoreReview() => false;
    }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceHolder { }
}
