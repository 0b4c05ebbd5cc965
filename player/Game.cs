/*
 * The player: starts the game at the Loader scene and takes commands on standard input, one a line
 * (DESIGN, "The player"). Register (or Start) and Run are what tests call; they may also load scenes
 * through the registered builders (Host.LoadScene) and step frames themselves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    static Dictionary<string, Type> types;

    static void Main()
    {
        Start();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Out.WriteLine("> " + line);
            string result = Run(line);
            if (result.Length > 0)
                Console.Out.WriteLine(result);
        }
    }

    /// <summary>
    /// Registers the scene builders and the animation events.
    /// </summary>
    public static void Register()
    {
        SceneBuilders.Register();
        Animator.Hook = Events.Hook;
    }

    /// <summary>
    /// Registers and loads the Loader scene, which is built as the first step of the next frame.
    /// </summary>
    public static void Start()
    {
        Register();
        Host.LoadScene("Loader");
    }

    /// <summary>
    /// Runs one command line and returns what it prints (show's lines, a called method's result, an error).
    /// </summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', 2);
        string rest = w.Length > 1 ? w[1].Trim() : "";
        var inv = CultureInfo.InvariantCulture;
        try
        {
            switch (w[0])
            {
                case "":
                    return "";
                case "wait":
                    Host.Run(float.Parse(rest, inv));
                    return "";
                case "click":
                    return Click(rest);
                case "type":
                    var t = Regex.Match(rest, @"^(\w+)\.(\w+) ?(.*)$");
                    var owner = Find(t.Groups[1].Value, "");
                    var field = owner.GetType().GetField(t.Groups[2].Value).GetValue(owner);
                    if (field is Slider slider)
                        slider.value = float.Parse(t.Groups[3].Value, inv);
                    else
                        ((InputField)field).text = t.Groups[3].Value;
                    return "";
                case "mouse":
                    string[] m = rest.Split(' ');
                    var pos = new Vector3(float.Parse(m[1], inv), float.Parse(m[2], inv), 0);
                    Host.SetMouse(m[0] != "up", pos);
                    Host.Step();
                    Drag(m[0], pos);
                    return "";
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), rest);
                    Host.SetKey(key, true);
                    Host.Step();
                    Host.SetKey(key, false);
                    return "";
                case "show":
                    return Show();
                case "quit":
                    Host.QuitRequested = true;
                    return "";
            }
            return "Unknown command: " + w[0];
        }
        catch (Exception e)
        {
            return "Error: " + (e is TargetInvocationException ? e.InnerException : e).Message;
        }
    }

    #region Commands

    /// <summary>
    /// click Type[i].Method [arg]: the method (or a static one, or a data asset's) as its button calls it;
    /// what arg doesn't give gets its default (a callback none).
    /// </summary>
    static string Click(string s)
    {
        var c = Regex.Match(s, @"^(\w+)(?:\[(\d+)\])?\.(\w+)(?: (.*))?$");
        Type type = TypeOf(c.Groups[1].Value);
        string arg = c.Groups[4].Success ? c.Groups[4].Value : null;
        MethodInfo method = null;
        foreach (var mi in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
        {
            var ps = mi.GetParameters();
            // Buttons call public methods, the editor its context menus and OnValidate; no button sets a
            // property, completes a purchase or calls MainManager or UserManager (what runs after the
            // purchase, free-game and fee checks): those stay with the game and billing.
            if (!mi.IsPublic && mi.GetCustomAttribute<ContextMenu>() == null && mi.Name != "OnValidate"
                || mi.Name.StartsWith("set_") || Array.IndexOf(Paid, mi.Name) != -1
                || (mi.DeclaringType == typeof(MainManager) || mi.DeclaringType == typeof(UserManager)) && !mi.Name.StartsWith("get_"))
                continue;
            if (mi.Name == c.Groups[3].Value && Array.TrueForAll(ps, p => p.Position == 0 || p.HasDefaultValue)
                && (method == null || (ps.Length > 0) == (arg != null)))
                method = mi;
        }
        if (method == null)
            return "Error: no method " + s;
        object target = method.IsStatic ? null : Find(c.Groups[1].Value, c.Groups[2].Value);
        var pars = method.GetParameters();
        object[] args = new object[pars.Length];
        for (int i = 0; i < pars.Length; i++)
            args[i] = pars[i].HasDefaultValue ? pars[i].DefaultValue : null;
        if (arg != null && pars.Length > 0)
            args[0] = Parse(arg, pars[0].ParameterType);
        object r = method.Invoke(target, args);
        return r == null ? "" : r.ToString();
    }

    static readonly string[] Paid = { "DeactiveAdad", "AddCoin", "Purchase" };

    static object Parse(string s, Type t)
    {
        if (t.IsEnum)
            return Enum.Parse(t, s);
        if (t == typeof(int) || t == typeof(float) || t == typeof(bool))
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        return s;
    }

    /// <summary>
    /// The i-th component of that type in the scenes, those on screen first (a button may open a hidden
    /// window); a data asset's instance.
    /// </summary>
    static object Find(string name, string index)
    {
        Type t = TypeOf(name);
        if (typeof(ScriptableObject).IsAssignableFrom(t))
            return t.GetProperty("Instance").GetValue(null);
        var live = new List<Component>();
        foreach (var on in new[] { true, false })
            foreach (var o in Host.All<Component>())
                if (t.IsInstanceOfType(o) && o.gameObject.activeInHierarchy == on && !Build.IsAsset(o))
                    live.Add(o);
        int i = index.Length > 0 ? int.Parse(index) : 0;
        if (i >= live.Count)
            throw new Exception("no " + name + "[" + i + "]");
        return live[i];
    }

    static Type TypeOf(string name)
    {
        if (types == null)
        {
            types = new Dictionary<string, Type>();
            foreach (var a in new[] { typeof(MainManager).Assembly, typeof(Object).Assembly, typeof(Game).Assembly })
                foreach (var t in a.GetTypes())
                    if (typeof(Object).IsAssignableFrom(t))
                        types[t.Name] = t;
        }
        if (!types.TryGetValue(name, out var type))
            throw new Exception("no type " + name);
        return type;
    }

    /// <summary>
    /// The mouse also drags the UI drag handlers on screen, as the event system passes a drag on.
    /// </summary>
    static void Drag(string phase, Vector3 pos)
    {
        var data = new PointerEventData { position = pos };
        foreach (var c in Host.All<MonoBehaviour>())
        {
            if (!c.enabled || !c.gameObject.activeInHierarchy)
                continue;
            if (phase == "down" && c is IBeginDragHandler b)
                b.OnBeginDrag(data);
            else if (phase == "drag" && c is IDragHandler d)
                d.OnDrag(data);
            else if (phase == "up" && c is IEndDragHandler e)
                e.OnEndDrag(data);
        }
    }

    /// <summary>
    /// Every active Text and TextMesh (empty ones left out) with its object's path.
    /// </summary>
    static string Show()
    {
        var s = new StringBuilder();
        foreach (var c in Host.All<Component>())
        {
            string text = c is Text t && t.enabled ? t.text : c is TextMesh m ? m.text : null;
            if (string.IsNullOrEmpty(text) || !c.gameObject.activeInHierarchy)
                continue;
            string path = c.name;
            for (var p = c.transform.parent; p != null; p = p.parent)
                path = p.name + "/" + path;
            s.Append(path + ": " + text.Replace("\r", "").Replace("\n", " | ") + "\n");
        }
        return s.ToString().TrimEnd('\n');
    }

    #endregion
}
