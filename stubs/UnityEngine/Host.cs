// Stand-in for Unity's UnityEngine engine API (the player loop, Time, scene loading): the frame loop the
// player and tests drive through Host, a fixed 0.02 s frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Timer { internal float at; internal MonoBehaviour owner; internal string method; }

        static List<Object> objects = new List<Object>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static bool QuitRequested;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void LoadScene(string name) { SceneManager.LoadScene(name, LoadSceneMode.Single); }
        internal static void Queue(string name, LoadSceneMode mode) { pending.Add(new KeyValuePair<string, LoadSceneMode>(name, mode)); }

        public static void Step()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
            var loads = pending.ToArray();
            pending.Clear();
            foreach (var p in loads)
            {
                if (p.Value == LoadSceneMode.Single)
                    foreach (var g in All<GameObject>())
                        if (g.transform.parent == null && !g.keep) Object.DestroyImmediate(g);
                if (scenes.TryGetValue(p.Key, out var build)) build();
                else Debug.LogError("Scene '" + p.Key + "' couldn't be loaded because it has not been added to the build settings");
            }
            objects = All<Object>();
            var behaviours = All<MonoBehaviour>();
            foreach (var m in behaviours)
                if (!m.started && m.live && !m.destroyed)
                {
                    m.started = true;
                    var r = Call(m, "Start");
                    if (r is IEnumerator e && !m.destroyed) m.StartCoroutine(e);
                }
            foreach (var m in behaviours) if (m.started && m.live && !m.destroyed) Call(m, "Update");
            foreach (var m in behaviours)
                foreach (var c in m.routines.ToArray())
                    if (c.Ready()) c.Advance();
            foreach (var t in timers.ToArray())
                if (timers.Contains(t) && Time.time >= t.at - 0.0001f)
                {
                    timers.Remove(t);
                    Call(t.owner, t.method);
                }
            foreach (var m in behaviours) if (m.started && m.live && !m.destroyed) Call(m, "LateUpdate");
            // Each active body is moved once per frame by the fixed 0.02 s, after LateUpdate. In
            // Unity, physics steps in its own fixed-time loop before Update, and may step several
            // times in a frame or not at all.
            foreach (var b in All<Rigidbody>()) if (b.gameObject.activeInHierarchy) b.Simulate(Time.deltaTime);
            frame++;
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / 0.02f - 0.0001f);
            for (int i = 0; i < n; i++) Step();
        }

        public static void Reset()
        {
            foreach (var g in All<GameObject>()) if (g.transform.parent == null) Object.DestroyImmediate(g);
            foreach (var o in objects) o.destroyed = true;
            objects = new List<Object>();
            timers.Clear();
            pending.Clear();
            held.Clear(); now.Clear(); before.Clear();
            Input.mousePosition = Vector3.zero;
            frame = 0;
            QuitRequested = false;
            PlayerPrefs.cache = null;
        }

        public static void SetMouse(bool held, Vector3 position)
        {
            SetKey(KeyCode.Mouse0, held);
            Input.mousePosition = position;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Host.held.Add(key); else Host.held.Remove(key);
        }

        public static List<T> All<T>() where T : Object
        {
            var l = new List<T>();
            foreach (var o in objects) if (!o.destroyed && o is T t) l.Add(t);
            return l;
        }

        internal static void Register(Object o) { objects.Add(o); }

        internal static void Later(MonoBehaviour owner, string method, float seconds)
        {
            timers.Add(new Timer { at = Time.time + seconds, owner = owner, method = method });
        }
        internal static bool Invoking(MonoBehaviour owner, string method) { return timers.Exists(t => ReferenceEquals(t.owner, owner) && t.method == method); }
        internal static void Cancel(MonoBehaviour owner) { timers.RemoveAll(t => ReferenceEquals(t.owner, owner)); }

        // Calls a parameterless method found by name (private ones and those of base classes too).
        internal static object Call(object target, string name)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var mi))
            {
                for (var t = type; t != null && mi == null; t = t.BaseType)
                    mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = mi;
            }
            if (mi == null) return null;
            try { return mi.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); return null; }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Time advances only as Host steps: the frame count times 0.02 s, with no wall clock
        /// behind it. Unity's time follows the real length of each frame.
        /// </summary>
        public static float time { get { return Host.frame * 0.02f; } }
        /// <summary>
        /// This is always 0.02 here, while Unity's deltaTime changes from frame to frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Host.Queue(sceneName, mode); }
    }
}
