// Stand-in for UnityEngine.Application, Debug, PlayerPrefs, Input, Screen, SystemInfo, Handheld, Gizmos, Social and the script attributes (Unity engine, not available here).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>
    /// Unity's static services give fixed or local values here: the platform is Android, the screen
    /// is 1280 by 720, folders come from environment variables or fallback paths, and PlayerPrefs
    /// persist as a JSON file under persistentDataPath.
    /// </summary>
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        static string persistent, streaming, cache;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string version { get { return AndroidDevice.VersionName; } }
        public static bool isMobilePlatform { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "base.apk"); } }
        public static string persistentDataPath { get { return Dir(ref persistent, "UNITY_PERSISTENT_DATA_PATH", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/game/persistent")); } }
        public static string streamingAssetsPath { get { return Dir(ref streaming, "UNITY_STREAMING_ASSETS_PATH", Path.Combine(AppContext.BaseDirectory, "StreamingAssets")); } }
        public static string temporaryCachePath { get { return Dir(ref cache, "UNITY_TEMPORARY_CACHE_PATH", "/tmp/game-cache"); } }
        public static string loadedLevelName { get { return Engine.ActiveScene; } }

        static string Dir(ref string field, string variable, string fallback)
        {
            if (field == null)
            {
                var v = Environment.GetEnvironmentVariable(variable);
                field = Path.GetFullPath(string.IsNullOrEmpty(v) ? fallback : v).TrimEnd('/');
            }
            Directory.CreateDirectory(field);
            return field;
        }
        internal static void SetPaths(string p, string s, string c) { persistent = p?.TrimEnd('/'); streaming = s?.TrimEnd('/'); cache = c?.TrimEnd('/'); }

        public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name); }
        /// <summary>
        /// Records and logs the address but opens nothing, unlike Unity, which hands it to the
        /// system browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); Debug.Log("[Application] OpenURL " + url); }
        /// <summary>
        /// Only logs and the process keeps running, unlike Unity, where Quit closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("[Application] Quit"); }

        [ThreadStatic] static bool inHandler;
        internal static void Raise(string condition, string stack, LogType type)
        {
            var h = logMessageReceived;
            if (h == null || inHandler) return;
            inHandler = true;
            try { h(condition, stack, type); } catch (Exception e) { Console.WriteLine("Exception in logMessageReceived: " + e); }
            finally { inHandler = false; }
        }
    }

    public static class Debug
    {
        static void Write(LogType type, object message, string stack)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "" : "Error: ";
            Console.WriteLine(prefix + text + (type == LogType.Exception ? Environment.NewLine + stack : ""));
            Application.Raise(text, stack, type);
        }
        public static void Log(object message) { Write(LogType.Log, message, ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
        public static void LogError(object message) { Write(LogType.Error, message, new StackTrace(1, true).ToString()); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.InnerException != null ? exception.ToString() : exception.StackTrace ?? ""); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> store;
        static string file;

        static Dictionary<string, string> Store
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || f != file)
                {
                    file = f;
                    store = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return store;
            }
        }
        /// <summary>
        /// Every set writes the whole file at once, unlike Unity, which holds changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set(string key, string value) { Store[key] = value; Save(); }
        static string Get(string key, char kind) { return Store.TryGetValue(key, out var v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null; }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { var v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Store.Remove(key)) Save(); }
        public static void Save() { File.WriteAllText(file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Store)); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
        /// <summary>
        /// No pointer input: a button never reads down and the position is the origin, unlike
        /// Unity, which reports the real mouse or touch.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size, unlike Unity, which gives the actual screen resolution.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        static string id;
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                // Derived from the machine and user name rather than from the device, as Unity
                // does.
                using (var sha = System.Security.Cryptography.SHA1.Create())
                    id = Convert.ToHexString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
                return id;
            }
        }
        public static bool supportsImageEffects { get { return true; } }
    }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }
    public static class Handheld
    {
        /// <summary>
        /// Plays nothing and returns at once, unlike Unity, which shows the movie.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("[Handheld] PlayFullScreenMovie " + path);
            return true;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();
        sealed class LocalUser : SocialPlatforms.ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback?.Invoke(true); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class MultilineAttribute : PropertyAttribute { public MultilineAttribute(int lines = 3) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order = 0) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
    public interface IAchievement { }
}
