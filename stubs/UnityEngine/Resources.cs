// Stand-in for the Unity engine (UnityEngine): Resources.Load from Resources/<path>.json prefabs (format in the project's design notes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static bool building;
        internal static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>The prefab asset at Resources/path.json (not in the scene), or null.</summary>
        public static Object Load(string path)
        {
            GameObject found;
            // Unlike Unity, which loads any asset type from Resources folders, only GameObject
            // prefabs stored as JSON files under the output folder load here, and anything else
            // gives null.
            if (cache.TryGetValue(path, out found)) return found;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            bool was = building;
            building = true;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                {
                    List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
                    string last = path.Substring(path.LastIndexOf('/') + 1);
                    GameObject root = Build(doc.RootElement, null, pending, last);
                    cache[path] = root;
                    foreach (KeyValuePair<object, JsonElement> p in pending) SetMembers(p.Key, p.Value, root, path);
                    return root;
                }
            }
            finally { building = was; }
        }

        /// <summary>Host side: Instantiate(Load(path)) as a scene object keeping the prefab's name.</summary>
        public static GameObject Spawn(string path)
        {
            GameObject asset = Load(path) as GameObject;
            // A missing prefab throws here, while Unity's Resources.Load just returns null, and
            // Unity has no Spawn method.
            if (asset == null) throw new FileNotFoundException("Resources/" + path + ".json not found");
            GameObject go = Object.Instantiate(asset);
            // The copy keeps the prefab's name, whereas in Unity, Instantiate names a copy with
            // "(Clone)" appended.
            go.name = asset.name;
            return go;
        }

        static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<object, JsonElement>> pending, string defaultName)
        {
            JsonElement v;
            string name = e.TryGetProperty("name", out v) ? v.GetString() : defaultName;
            GameObject go = new GameObject(name, true);
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type t = FindType(typeName);
                    if (t == null) throw new InvalidOperationException("Resources: unknown component type " + typeName);
                    pending.Add(new KeyValuePair<object, JsonElement>(go.AddComponent(t), c));
                }
            Transform tr = go.transform;
            if (e.TryGetProperty("position", out v)) tr.localPosition = (Vector3)Convert(v, typeof(Vector3), null, null);
            if (e.TryGetProperty("rotation", out v)) tr.localRotation = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null, null));
            if (e.TryGetProperty("scale", out v)) tr.localScale = (Vector3)Convert(v, typeof(Vector3), null, null);
            if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(v.GetString()) : v.GetInt32();
            if (e.TryGetProperty("active", out v)) go.SetActiveRaw(v.GetBoolean());
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray()) Build(c, tr, pending, "GameObject");
            return go;
        }

        // Engine or project type by simple (or full) name, components first.
        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            for (int pass = 0; pass < 2 && found == null; pass++)
            {
                if (pass == 1) { try { Assembly.Load("Game"); } catch (Exception) { } }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types; }
                    foreach (Type t in all)
                    {
                        if (t == null || (t.Name != name && t.FullName != name)) continue;
                        if (found == null || (typeof(Component).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(found))) found = t;
                    }
                }
            }
            if (found != null) types[name] = found;
            return found;
        }

        static void SetMembers(object target, JsonElement obj, GameObject root, string path)
        {
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                if (p.Name == "type" && target is Component) continue;
                string key = p.Name.TrimStart('@'); // "@type" sets a field named type, as C# writes @type
                FieldInfo f = null; PropertyInfo pr = null;
                for (Type t = target.GetType(); t != null && f == null && pr == null; t = t.BaseType)
                {
                    BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    f = t.GetField(key, bf);
                    if (f == null) { pr = t.GetProperty(key, bf); if (pr != null && !pr.CanWrite) pr = null; }
                }
                if (f == null && pr == null)
                    throw new InvalidOperationException("Resources/" + path + ": " + target.GetType().Name + " has no field " + key);
                Type mt = f != null ? f.FieldType : pr.PropertyType;
                object value = Convert(p.Value, mt, root, path);
                if (f != null) f.SetValue(target, value); else pr.SetValue(target, value);
            }
        }

        static object Convert(JsonElement v, Type t, GameObject root, string path)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            // An asset field (a Mesh) given an object is a new asset with those members.
            if (typeof(Object).IsAssignableFrom(t) && v.ValueKind != JsonValueKind.Object) return ResolveObject(v.GetString(), t, root, path);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray()) a.SetValue(Convert(x, et, root, path), i++);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in v.EnumerateArray()) l.Add(Convert(x, t.GetGenericArguments()[0], root, path));
                return l;
            }
            if (t == typeof(Quaternion) && v.ValueKind == JsonValueKind.Array && v.GetArrayLength() == 3)
                return Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), root, path));
            if (t.IsValueType && v.ValueKind == JsonValueKind.Array)
            {
                object box = Activator.CreateInstance(t);
                FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray()) { fs[i].SetValue(box, Convert(x, fs[i].FieldType, root, path)); i++; }
                return box;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = t.IsValueType ? Activator.CreateInstance(t) : Cloning.New(t);
                if (!t.IsValueType) Cloning.Fill(o);
                SetMembers(o, v, root, path);
                return o;
            }
            throw new InvalidOperationException("Resources/" + path + ": cannot read " + v.GetRawText() + " as " + t.Name);
        }

        // "@Other/Path" is another prefab; otherwise a path inside this prefab ("." root), created when missing.
        static Object ResolveObject(string s, Type t, GameObject root, string path)
        {
            if (!typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(Object))
            {
                // An asset reference that is not a GameObject or Component gives a new empty
                // instance named by the string, unlike Unity, where a serialized field points at
                // the real asset with its data.
                Object o = (Object)Activator.CreateInstance(t, true);
                o.name = s;
                return o;
            }
            GameObject go;
            if (s.StartsWith("@"))
            {
                go = Load(s.Substring(1)) as GameObject;
                if (go == null) throw new InvalidOperationException("Resources/" + path + ": no prefab " + s);
            }
            else
            {
                Transform tr = root.transform;
                foreach (string part in s.Split('/'))
                {
                    if (part.Length == 0 || part == ".") continue;
                    Transform next = tr.FindChild(part);
                    if (next == null)
                    {
                        GameObject c = new GameObject(part, true);
                        c.transform.parentT = tr; tr.children.Add(c.transform);
                        next = c.transform;
                    }
                    tr = next;
                }
                go = tr.gameObject;
            }
            if (t == typeof(GameObject) || t == typeof(Object)) return go;
            Component comp = go.GetComponent(t);
            if (comp == null)
            {
                if (t.IsAbstract) throw new InvalidOperationException("Resources/" + path + ": " + s + " has no " + t.Name);
                // A missing component is added on demand, whereas in Unity a prefab reference to a
                // component that does not exist stays empty.
                comp = go.AddComponent(t);
            }
            return comp;
        }
    }
}
