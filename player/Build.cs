/*
 * How the host makes a scene, as Unity loads one: a builder makes the scene's root components on
 * inactive objects, fills them by the placeholder rule (DESIGN, "The player"), sets what the rule
 * can't know, and only then are the roots activated, so Awake runs on filled objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Build
{
    static List<Component> made;
    static HashSet<Component> filled;
    static List<GameObject> roots;
    static readonly HashSet<GameObject> holders = new HashSet<GameObject>();
    public static GameObject Holder;

    /// <summary>
    /// Fields the scenes leave empty, where the rule would put something: an empty array, else null.
    /// </summary>
    static readonly HashSet<string> leave = new HashSet<string> {
        "Ui_Menu_SelectLevel_Button.Brother", "CameraSystem.Player", "PlayerMovement.PlayerTarget", "Pool`1.sample", "Pool`1.items",
        "UI_Menu_SelectCharacter_IconesPrefab.BigAvatar", "UI_Menu_SelectCharacter_BigAvatar.target", "Chest.SmokeObj",
        "UI_Menu_SelectCharacter.SmallAvatars", "UI_Menu_SelectCharacter.SmallAvatars2", "UI_Menu_SelectLevel.MyLvelsButtons",
        "SelectAttackTargetPalyerWindow.buttons", "DiceSelectionWindow.MyDices", "PlayersRadar.PlayersThing" };

    /// <summary>
    /// Runs a builder: make the roots (Root), Fill, set the rest; the roots are activated after it.
    /// </summary>
    public static void Scene(Action build)
    {
        made = new List<Component>();
        filled = new HashSet<Component>();
        roots = new List<GameObject>();
        Holder = new GameObject("Prefabs");
        Holder.SetActive(false);
        holders.RemoveWhere(h => h == null);
        holders.Add(Holder);
        build();
        Fill();
        foreach (var c in made)
        {
            if (c is ShowUserInfoWindow w)
                Shown.On(w.MyGameObject, w, "EndShowing");
            if (c is XpPageLevel x)
                Shown.On(x.MyGAMEobject, x, "OnShowDice", "OnShowSlider");
        }
        foreach (var r in roots)
            r.SetActive(true);
    }

    #region Objects

    public static T Root<T>() where T : Component
    {
        var g = new GameObject(typeof(T).Name);
        g.SetActive(false);
        roots.Add(g);
        return Add<T>(g);
    }

    public static T Add<T>(GameObject g) where T : Component
    {
        return (T)Add(g, typeof(T));
    }

    static Component Add(GameObject g, Type t)
    {
        var c = Get(g, t) ?? g.AddComponent(t);
        // what RequireComponent added is made too
        foreach (var o in g.GetComponentsInChildren<Component>())
            if (o.gameObject == g && !(o is Transform) && !made.Contains(o))
                made.Add(o);
        return c;
    }

    /// <summary>
    /// The object's own component of that type.
    /// </summary>
    public static Component Get(GameObject g, Type t)
    {
        foreach (var c in g.GetComponentsInChildren<Component>())
            if (c.gameObject == g && t.IsInstanceOfType(c))
                return c;
        return null;
    }

    public static GameObject Child(Object parent, string name)
    {
        var g = new GameObject(name);
        g.transform.SetParent(Go(parent).transform, false);
        return g;
    }

    /// <summary>
    /// A prefab asset: an object under the scene's inactive holder, so nothing in it runs until instantiated.
    /// </summary>
    public static T Prefab<T>() where T : Component
    {
        return Fill(Add<T>(Child(Holder, typeof(T).Name)));
    }

    /// <summary>
    /// Everything that came from an asset file (Resources) counts as a prefab too.
    /// </summary>
    public static void Asset(GameObject g)
    {
        holders.Add(g.transform.parent.gameObject);
    }

    /// <summary>
    /// True for what is in a prefab or an asset, outside the scenes.
    /// </summary>
    public static bool IsAsset(Component c)
    {
        return Scope(c) != null;
    }

    static GameObject Scope(Component c)
    {
        for (var t = c.transform; t.parent != null; t = t.parent)
            if (holders.Contains(t.parent.gameObject))
                return t.gameObject;
        return null;
    }

    /// <summary>
    /// Sets a window or page inactive, as the scene keeps it until the code shows it.
    /// </summary>
    public static void Off(params Object[] objects)
    {
        foreach (var o in objects)
            Go(o).SetActive(false);
    }

    /// <summary>
    /// Puts an object under another, as the scene nests a text in its page.
    /// </summary>
    public static void Into(Object child, Object parent)
    {
        Go(child).transform.SetParent(Go(parent).transform, false);
    }

    /// <summary>
    /// A caption standing in for a page's picture, so show tells it is on screen.
    /// </summary>
    public static void Caption(params Object[] objects)
    {
        foreach (var o in objects)
            Add<Text>(Child(o, "Caption")).text = Go(o).name;
    }

    public static GameObject Go(Object o)
    {
        return o as GameObject ?? ((Component)o).gameObject;
    }

    #endregion

    #region Rule

    /// <summary>
    /// Fills every component made so far (and those the filling makes).
    /// </summary>
    public static void Fill()
    {
        for (int i = 0; i < made.Count; i++)
            Fill(made[i]);
    }

    public static T Fill<T>(T c) where T : Component
    {
        if (filled.Add(c))
            FillFields(c, c, 0);
        return c;
    }

    static void FillFields(object o, Component owner, int depth)
    {
        for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    continue;
                var v = f.GetValue(o);
                if (leave.Contains(t.Name + "." + f.Name))
                {
                    if (v == null && f.FieldType.IsArray)
                        f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (v == null || (v is Object u && u == null))
                {
                    v = Make(f.FieldType, f.Name, owner, depth);
                    if (v != null)
                        f.SetValue(o, v);
                }
                else if (depth < 5 && Serial(v.GetType()))
                    FillFields(v, owner, depth + 1);
            }
    }

    static bool Serial(Type t)
    {
        return t.IsClass && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
    }

    static object Make(Type t, string name, Component owner, int depth)
    {
        var go = owner.gameObject;
        if (t == typeof(string))
            return "";
        if (t.IsArray)
        {
            var e = t.GetElementType();
            var a = Array.CreateInstance(e, typeof(Object).IsAssignableFrom(e) ? 1 : 0);
            if (a.Length == 1)
                a.SetValue(Make(e, name, owner, depth), 0);
            return a;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            return Activator.CreateInstance(t);
        if (!typeof(Object).IsAssignableFrom(t))
        {
            if (!Serial(t) || depth >= 5)
                return null;
            var s = Activator.CreateInstance(t, true);
            FillFields(s, owner, depth + 1);
            return s;
        }
        bool my = name.StartsWith("My") || name.StartsWith("my");
        if (my && t == typeof(GameObject))
            return go;
        if (my && typeof(Transform).IsAssignableFrom(t) && t.IsInstanceOfType(go.transform))
            return go.transform;
        if (t == typeof(Rigidbody) || t == typeof(Animator) || typeof(Collider).IsAssignableFrom(t))
            return Add(go, t == typeof(Collider) ? typeof(BoxCollider) : t);
        if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            var p = Child(Holder, typeof(Component).IsAssignableFrom(t) ? t.Name : name);
            if (t == typeof(GameObject))
                return p;
            return typeof(Transform).IsAssignableFrom(t) ? p.transform : t.IsAbstract ? null : Fill(Add(p, t));
        }
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("UnityEngine"))
            {
                var scope = Scope(owner);
                var found = made.Find(m => m != owner && t.IsInstanceOfType(m) && Scope(m) == scope);
                if (found != null || t.IsAbstract)
                    return found;
            }
            var g = Child(owner, name);
            return typeof(Transform).IsAssignableFrom(t) ? g.transform : Fill(Add(g, t));
        }
        if (t == typeof(GameObject))
            return Child(owner, name);
        if (t.IsAbstract)
            return null;
        var asset = (Object)Activator.CreateInstance(t, true);
        asset.name = name;
        if (asset is AudioClip clip)
            clip.length = 1;
        return asset;
    }

    #endregion
}
