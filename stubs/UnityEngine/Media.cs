// Stand-in for Unity's UnityEngine engine API (Animator, renderers, sprites, textures, audio, mixer, WWW,
// Resources): nothing is drawn or heard; values are kept, PNG sizes read, files and web addresses fetched.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public static Action<Animator, string, object> Hook;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public float speed = 1f;

        /// <summary>
        /// Any parameter name is accepted and kept, with no controller or states behind it, where
        /// Unity warns about a name its controller lacks. A trigger is handed to Hook only and
        /// never stored.
        /// </summary>
        void Set(string name, object value)
        {
            if (value != null) values[name] = value;
            Hook?.Invoke(this, name, value);
        }
        public void SetBool(string name, bool value) { Set(name, value); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public void SetTrigger(string name) { Set(name, null); }
        public bool GetBool(string name) { return values.TryGetValue(name, out var v) && v is bool b && b; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        Material[] mats = { new Material() };
        /// <summary>
        /// A renderer counts as visible whenever its object is active. Unity counts it visible only
        /// when some camera sees it.
        /// </summary>
        public bool isVisible { get { return gameObject.activeInHierarchy; } }
        public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Material : Object { }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture == null ? "" : texture.name };
        }
    }

    public class Texture2D : Object
    {
        byte[] data;
        public int width { get; private set; }
        public int height { get; private set; }

        // Reads the size from the PNG header (IHDR); anything else is not an image.
        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            // Only PNG is recognised, so a JPEG that Unity would load gives false and an 8 by 8
            // size here. No pixels are decoded in either case.
            if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G'
                && bytes[12] == 'I' && bytes[13] == 'H' && bytes[14] == 'D' && bytes[15] == 'R')
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
                return true;
            }
            width = height = 8;
            return false;
        }
        /// <summary>
        /// This gives back the bytes last loaded rather than encoding the pixels as Unity does.
        /// </summary>
        public byte[] EncodeToPNG() { return data ?? new byte[0]; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        float end;
        public bool isPlaying { get { return Time.time < end && enabled && gameObject.activeInHierarchy; } }
        public void Play() { end = clip != null ? Time.time + clip.length : 0; }
        public void Stop() { end = 0; }
    }

    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> task;
        byte[] data;
        string err;
        Texture2D tex;

        public WWW(string url)
        {
            if (url.StartsWith("file://"))
            {
                var path = url.Substring(7);
                while (path.StartsWith("//")) path = path.Substring(1);
                try { data = File.ReadAllBytes(Uri.UnescapeDataString(path)); }
                catch (Exception e) { err = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + path : e.Message; }
            }
            else task = Fetch(url);
        }

        async Task<byte[]> Fetch(string address)
        {
            var r = await http.GetAsync(address).ConfigureAwait(false);
            if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
            return await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        public bool isDone
        {
            get
            {
                if (task == null) return true;
                if (!task.IsCompleted) return false;
                if (data == null && err == null)
                {
                    if (task.IsFaulted) err = task.Exception.GetBaseException().Message;
                    else data = task.Result;
                }
                return true;
            }
        }
        public string error { get { return isDone ? err : null; } }
        public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                if (tex == null) { tex = new Texture2D(); tex.LoadImage(bytes); }
                return tex;
            }
        }
    }

    public static class Resources
    {
        // A ScriptableObject read from Resources/<path>.json beside the game; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            // Unity loads assets built from a Resources folder, but this reads a JSON file under
            // the program's directory instead.
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var o = (T)Fields.Read(doc.RootElement, typeof(T));
                if (o is ScriptableObject)
                {
                    o.name = Path.GetFileName(path);
                    Host.Call(o, "Awake");
                    Host.Call(o, "OnEnable");
                }
                return o;
            }
        }
    }

    // JSON into an object's serialized fields (public); UnityEngine.Object fields
    // written as a name become blank placeholders of their type.
    sealed class Fields : JsonConverterFactory
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter(), new Fields() } };

        public override bool CanConvert(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsPrimitive || t.IsEnum || t.IsArray || t == typeof(string) || t.IsInterface || t.IsAbstract) return false;
            var ns = t.Namespace ?? "";
            if (ns.StartsWith("System") || ns.StartsWith("UnityEngine")) return false;
            return t.GetCustomAttribute<JsonConverterAttribute>() == null;
        }
        public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o)
        {
            return (JsonConverter)Activator.CreateInstance(typeof(One<>).MakeGenericType(t));
        }
        sealed class One<T> : JsonConverter<T>
        {
            public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
            {
                using (var doc = JsonDocument.ParseValue(ref reader)) return (T)Fields.Read(doc.RootElement, t);
            }
            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o) { throw new NotSupportedException(); }
        }

        internal static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.String) return Placeholder(t, e.GetString());
            object o = typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t) ? Placeholder(t, "") : Activator.CreateInstance(t, true);
            if (e.ValueKind != JsonValueKind.Object) return o;
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && e.TryGetProperty(f.Name, out var v))
                        f.SetValue(o, v.Deserialize(f.FieldType, options));
            return o;
        }

        // Loaded assets sit under an inactive holder, outside the scene: nothing in them runs until instantiated.
        static GameObject holder;
        static Object Placeholder(Type t, string name)
        {
            if (t.IsAbstract) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (holder == null) { holder = new GameObject("Resources") { keep = true }; holder.SetActive(false); }
                var g = new GameObject(name);
                g.transform.SetParent(holder.transform, false);
                if (t == typeof(GameObject)) return g;
                if (typeof(Transform).IsAssignableFrom(t)) return g.transform;
                return g.AddComponent(t);
            }
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and true is returned. Unity returns false when the mixer exposes no
        /// parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
    }
}
