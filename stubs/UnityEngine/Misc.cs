// Stand-in for Unity's UnityEngine engine API (Debug, Application, PlayerPrefs, Input, the Android bridge,
// attributes): console output, a desktop platform, prefs in a JSON file, input set by Host, no Java behind it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always false here; Unity reports true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
        /// <summary>
        /// The context object is dropped; Unity uses it to highlight that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message, Object context) { LogError(message); }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, WP8Player = 20 }

    public static class Application
    {
        /// <summary>
        /// Always WindowsPlayer whatever the real OS, while Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static string version { get { return "1.0"; } }
        public static string persistentDataPath
        {
            get
            {
                var p = Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "persistent-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Only prints the URL; Unity opens it in the system's browser or registered handler.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
        public static void Quit() { Console.Out.WriteLine("Quit"); Host.QuitRequested = true; }
    }

    // Kept in memory and written through to PlayerPrefs.json in the persistent folder on each change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, JsonElement> cache;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (cache == null)
                    cache = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, JsonElement>();
                return cache;
            }
        }
        static void Put(string key, object value)
        {
            Prefs[key] = JsonSerializer.SerializeToElement(value);
            // The whole file is rewritten on every set, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit writes them out.
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(cache));
        }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
    }

    public enum KeyCode
    {
        Space = 32, A = 97, B, C, E = 101, F, L = 108, M, N, O, P, Q, R, S, W = 119, X,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Always an empty array, so touch input never arrives, unlike Unity on touch screens.
        /// </summary>
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool GetKey(KeyCode key) { return Host.now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Host.now.Contains(key) && !Host.before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !Host.now.Contains(key) && Host.before.Contains(key); }
    }

    // The Android bridge: there is no Java here; every call prints itself and answers an empty object or a default.
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Console.Out.WriteLine("AndroidJavaObject: new " + className + Args(args)); }
        AndroidJavaObject(string className, bool quiet) { this.className = className; }
        internal static string Args(object[] args) { return "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")"; }
        static T Default<T>(string what)
        {
            Console.Out.WriteLine("AndroidJavaObject: " + what);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("(" + what + ")", true);
            return default(T);
        }
        public void Dispose() { }
        public void Call(string methodName, params object[] args) { Console.Out.WriteLine("AndroidJavaObject: " + className + "." + methodName + Args(args)); }
        /// <summary>
        /// Nothing runs in Java: the answer is default(T), or for AndroidJavaObject an empty
        /// AndroidJavaObject named after the call, where Unity invokes the Java method through JNI.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { return Default<T>(className + "." + methodName + Args(args)); }
        public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(className + "." + methodName + Args(args)); }
        public T GetStatic<T>(string fieldName) { return Default<T>(className + "." + fieldName); }
        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
        public override string ToString() { return "proxy " + javaInterface; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
