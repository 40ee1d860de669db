// Stand-in for the Unity 4 engine's static services: Time, Input, Screen, Application, Debug,
// Resources, PlayerPrefs and WWW, as src/ and the host call them. There is no device here: the
// host sets the screen, keys and tilt, and the screenshot is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        D,
        LeftArrow,
        RightArrow,
        Escape,
        Home,
        Menu
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        internal static double exactTime;
        private static float m_TimeScale = 1;
        private static float m_DeltaTime;

        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)exactTime; }
        }

        public static float deltaTime
        {
            get { return m_DeltaTime; }
        }

        public static float smoothDeltaTime
        {
            // The raw deltaTime is returned, unlike Unity, which smooths this value over recent
            // frames.
            get { return m_DeltaTime; }
        }

        public static float timeScale
        {
            get { return m_TimeScale; }
            set { m_TimeScale = value; }
        }

        internal static void Reset()
        {
            exactTime = 0;
            m_TimeScale = 1;
            m_DeltaTime = 0;
            frameCount = 0;
        }

        internal static void Advance(float frame)
        {
            frameCount++;
            m_DeltaTime = frame * m_TimeScale;
            exactTime += (double)frame * m_TimeScale;
        }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; internal set; }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            acceleration = Vector3.zero;
        }

        internal static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld && held.Add(key))
                down.Add(key);
            else if (!isHeld)
                held.Remove(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            // Only Horizontal is known, and it jumps straight to -1, 0 or 1 with no smoothing; any
            // other name, including Vertical, gives 0, unlike Unity, which smooths its axes and
            // throws for an axis that is not set up.
            if (axisName != "Horizontal")
                return 0;
            float axis = 0;
            if (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow))
                axis -= 1;
            if (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow))
                axis += 1;
            return axis;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 720;
        public static int height { get; internal set; } = 1280;
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        // A blank 1x1 PNG: no renderer draws here.
        private const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";
        internal static NetworkReachability? reachability;

        public static RuntimePlatform platform { get; internal set; }
        public static string persistentDataPath { get; internal set; } = "data";

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string loadedLevelName
        {
            get { return Engine.LoadedLevel; }
        }

        // From the machine's network state, unless a test has set it.
        public static NetworkReachability internetReachability
        {
            get
            {
                if (reachability.HasValue)
                    return reachability.Value;
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
            internal set { reachability = value; }
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(name);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(persistentDataPath);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(BlankPng));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Output.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Engine.Output.WriteLine("[error] " + message);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // The asset the host gave for that path, else null.
        public static Object Load(string path)
        {
            Object asset;
            if (cache.TryGetValue(path, out asset))
                return asset;
            Engine.creatingAssets = true;
            try
            {
                asset = Engine.AssetLoader == null ? null : Engine.AssetLoader(path);
            }
            finally
            {
                Engine.creatingAssets = false;
            }
            cache[path] = asset;
            return asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// The body is empty, so nothing is freed and every asset stays in the cache, unlike Unity,
        /// which unloads assets that nothing refers to.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    /// <summary>Kept in a file under persistentDataPath, so values survive a restart.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        /// <summary>
        /// Each Set writes the whole file at once, unlike Unity, which writes its prefs to disk on
        /// quit or on Save.
        /// </summary>
        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        private static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        private static bool TryGet(string key, JsonValueKind kind, out JsonElement value)
        {
            return values.TryGetValue(key, out value) && value.ValueKind == kind;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>
        /// Ints and floats share JSON's number kind, so GetFloat reads a key set with SetInt and
        /// GetInt reads a float stored with no fraction, unlike Unity, which keeps the types apart
        /// and gives the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement value;
            return TryGet(key, JsonValueKind.Number, out value) && value.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            JsonElement value;
            return TryGet(key, JsonValueKind.Number, out value) ? value.GetSingle() : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement value;
            return TryGet(key, JsonValueKind.String, out value) ? value.GetString() : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }
    }

    /// <summary>A real HTTP GET through .NET's HttpClient, following the http_proxy setting.</summary>
    public sealed class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url)
        {
            text = string.Empty;
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            HttpClientHandler handler = new HttpClientHandler();
            if (string.IsNullOrEmpty(proxy))
                handler.UseProxy = false;
            else
                handler.Proxy = new WebProxy(proxy);
            try
            {
                // The request runs to its end, or to the 5 second timeout, inside the constructor,
                // so isDone is already true on return, unlike Unity, whose WWW downloads in the
                // background and is polled or yielded on.
                using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(5) })
                    text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }
    }
}
