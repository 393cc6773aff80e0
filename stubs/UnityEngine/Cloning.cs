// Stand-in for the Unity engine (UnityEngine): what Unity's serializer does for Instantiate (hierarchy copy, serialized fields, deep copies, re-pointed references) and for new components (null [Serializable] fields filled).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloning
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static GameObject CopyHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, false);
            g.layer = src.layer;
            g.SetActiveRaw(src.activeSelf);
            map[src] = g;
            if (src.transform is RectTransform) g.SwapToRect();
            Transform st = src.transform, dt = g.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            map[st] = dt;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = g.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).SetEnabledRaw(b.enabled);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CopyHierarchy(child.gameObject, map);
                cg.transform.parentT = dt;
                dt.children.Add(cg.transform);
            }
            return g;
        }

        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> p in map)
            {
                if (!(p.Key is Component)) continue;
                Type stop = p.Key is Transform ? typeof(Transform) : null;
                CopyMembers(p.Key, p.Value, stop, map, 0);
                if (!(p.Key is Transform)) Fill(p.Value);
            }
        }

        static bool IsBase(Type t, Type stop)
        {
            return t == null || t == stop || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        static void CopyMembers(object from, object to, Type stop, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); !IsBase(t, stop); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral) continue;
                    bool all = t.Assembly == engine;
                    if (all ? f.IsInitOnly : !IsSerialized(f)) continue;
                    bool ok;
                    object v = CopyValue(f.GetValue(from), map, depth, out ok);
                    if (ok) f.SetValue(to, v);
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null) return null;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Delegate || depth > 10) { ok = false; return null; }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { bool e; object x = CopyValue(a.GetValue(i), map, depth + 1, out e); if (e) n.SetValue(x, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) { bool e; object x = CopyValue(item, map, depth + 1, out e); if (e) n.Add(x); }
                return n;
            }
            if (IsSerializableClass(t))
            {
                object n = New(t);
                CopyMembers(v, n, null, map, depth + 1);
                return n;
            }
            ok = false;
            return null;
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static bool CanSerialize(Type t)
        {
            // Any struct passes here, with or without [Serializable]; Unity serializes only
            // [Serializable] structs and its own built-in ones.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // A jagged array such as int[][] passes, since each level has rank 1, and the next
            // line lets a list of lists pass too; Unity serializes neither nested arrays nor
            // nested lists.
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
            return IsSerializableClass(t);
        }

        // Unity's rule: public or [SerializeField], not static, const, readonly or [NonSerialized], of a serializable type.
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return CanSerialize(f.FieldType);
        }

        // Null serialized fields of [Serializable] class, list or array type get new instances (as Unity's serializer does).
        internal static void Fill(object obj) { Fill(obj, 0); }
        static void Fill(object obj, int depth)
        {
            if (obj == null || depth > 7) return;
            for (Type t = obj.GetType(); !IsBase(t, typeof(Transform)); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f) || f.GetValue(obj) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft))
                    {
                        object n = New(ft);
                        f.SetValue(obj, n);
                        Fill(n, depth + 1);
                    }
                }
        }

    }
}
