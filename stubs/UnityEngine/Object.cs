// Stand-in for Unity's UnityEngine engine API (objects, GameObjects, components, behaviours and their
// lifecycle, Instantiate/Destroy): plain C# objects; lifecycle methods found by name and called the way Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public Object() { Host.Register(this); }

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // An original that is neither a Component nor a GameObject, such as a
            // ScriptableObject, fails the cast below and throws, while Unity copies any Object.
            if (original is Component c) return (T)(Object)Cloner.Clone(c.gameObject).components[c.gameObject.components.IndexOf(c)];
            return (T)(Object)Cloner.Clone((GameObject)(Object)original);
        }

        /// <summary>
        /// Destruction happens at once here; Unity only marks the object and destroys it at the end
        /// of the current frame, so code later in that frame still finds it alive.
        /// </summary>
        public static void Destroy(Object obj) { DestroyImmediate(obj); }
        public static void DestroyImmediate(Object obj)
        {
            if (Dead(obj)) return;
            if (obj is GameObject g) g.DestroyTree();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else if (!(obj is Component)) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var t in Host.All<T>())
                if (!(t is Component c) || c.gameObject.activeInHierarchy) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform) Attach(new RectTransform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.active) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || active == value) return;
            active = value;
            Refresh();
        }

        // Brings every behaviour of this object and its children up to date with activity:
        // Awake once on first activation, OnEnable/OnDisable on each switch.
        internal void Refresh()
        {
            var all = new List<GameObject>();
            transform.Collect(all);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour m) m.Refresh();
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null && !r.m_Type0.IsAbstract) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour m) m.Refresh();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        internal Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>()
        {
            var a = GetComponentsInChildren<T>();
            return a.Length > 0 ? a[0] : default(T);
        }
        // Inactive children are skipped, as in Unity without includeInactive.
        public T[] GetComponentsInChildren<T>()
        {
            var l = new List<T>();
            Gather(l, true);
            return l.ToArray();
        }
        void Gather<T>(List<T> l, bool root)
        {
            if (!root && !active) return;
            foreach (var c in components) if (c is T t) l.Add(t);
            foreach (var ch in transform.children) ch.gameObject.Gather(l, false);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour m) m.Kill();
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            var all = new List<GameObject>();
            transform.Collect(all);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour m) m.Kill();
            transform.parent_?.children.Remove(transform);
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour m) m.Refresh(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        internal void Refresh()
        {
            if (destroyed || go == null) return;
            bool act = go.activeInHierarchy;
            if (act && !awoken)
            {
                awoken = true;
                Host.Call(this, "Awake");
                if (destroyed || !go.activeInHierarchy) return;
            }
            bool want = act && enabled;
            if (want && !live) { live = true; Host.Call(this, "OnEnable"); }
            else if (!want && live) { live = false; Host.Call(this, "OnDisable"); }
            if (!act) Stop();
        }

        internal void Kill()
        {
            if (destroyed) return;
            if (live) { live = false; Host.Call(this, "OnDisable"); }
            Stop();
            if (awoken) Host.Call(this, "OnDestroy");
            destroyed = true;
        }

        void Stop()
        {
            foreach (var r in routines) r.done = true;
            routines.Clear();
            Host.Cancel(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); c.done = true; return c; }
            routines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            routines.Remove(routine);
        }

        public void Invoke(string methodName, float time) { Host.Later(this, methodName, time); }
        public bool IsInvoking(string methodName) { return Host.Invoking(this, methodName); }
    }

    public class ScriptableObject : Object { }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        Coroutine waiter;
        object wait;
        float until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (done || frame == Host.frame) return false;
            if (wait is WaitForSeconds) return Time.time >= until - 0.0001f;
            if (wait is WWW w) return w.isDone;
            if (wait is Coroutine c) return c.done;
            return true;
        }

        // Runs until the next yield, descending into yielded IEnumerators.
        internal void Advance()
        {
            frame = Host.frame;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogError(ex.ToString()); Finish(); return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator e) { stack.Push(e); continue; }
                wait = y;
                if (y is WaitForSeconds s) until = Time.time + s.seconds;
                if (y is Coroutine c && !c.done) c.waiter = this;
                return;
            }
        }

        // A coroutine waiting for this one goes on in the same frame, as in Unity.
        void Finish()
        {
            done = true;
            owner.routines.Remove(this);
            if (waiter != null && !waiter.done && waiter.wait == this) waiter.Advance();
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Instantiate: copies a GameObject hierarchy, fields by reflection, references inside it re-pointed.
    static class Cloner
    {
        static readonly HashSet<Type> own = new HashSet<Type> { typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = Make(original, map);
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            var src = original.transform; var dst = copy.transform;
            dst.SetLocal(src.position, src.rotation, src.localScale);
            copy.name = original.name + "(Clone)";
            copy.Refresh();
            return copy;
        }

        static GameObject Make(GameObject o, Dictionary<Object, Object> map)
        {
            var g = new GameObject(o.name, false) { active = o.active };
            map[o] = g;
            foreach (var c in o.components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                if (c is RectTransform r) ((RectTransform)n).sizeDelta = r.sizeDelta;
                if (c is Transform t) ((Transform)n).SetLocal(t.localPosition, t.localRotation, t.localScale);
            }
            foreach (var ch in o.transform.children)
            {
                var cg = Make(ch.gameObject, map);
                cg.transform.parent_ = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            // Private fields are copied as well, unlike Unity, which clones only serialized fields
            // (public or marked SerializeField) and leaves the rest at the values the copy's own
            // initializers set.
            for (var t = src.GetType(); t != null && !own.Contains(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly fields of value type and readonly arrays still get copied here,
                    // since reflection writes through readonly, whereas Unity's serializer copies
                    // no readonly field.
                    if (f.IsInitOnly && f.FieldType.IsClass && !f.FieldType.IsArray) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(Coroutine).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(src);
                    if (Copyable(v)) f.SetValue(dst, Map(v, map, depth));
                }
        }

        // Value types, strings, objects, arrays, lists and the game's own classes are copied; other
        // library objects (dictionaries, ...) keep what the copy's initializers made.
        static bool Copyable(object v)
        {
            if (v == null || v is string || v is Object || v is Array || v.GetType().IsValueType) return true;
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return !(vt.Namespace ?? "").StartsWith("System");
        }

        static object Map(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 8) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(Map(e, map, depth + 1));
                return n;
            }
            var vt = v.GetType();
            if (!vt.IsDefined(typeof(SerializableAttribute), false) || (vt.Namespace ?? "").StartsWith("System")) return v;
            var c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
