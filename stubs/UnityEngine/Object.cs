// Stand-in for the Unity engine (UnityEngine): Object (names, destroyed == null, Destroy, DontDestroyOnLoad, Instantiate, Find), attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // Copy of a plain asset (Material...) for Instantiate; engine types may override.
        protected internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.id = ++nextId; o.destroyed = false;
            return o;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        // As in Unity, the object ends at the end of the frame (t seconds on); until then it is still found.
        public static void Destroy(Object obj, float t)
        {
            if (obj != null) Host.delayed.Add(new KeyValuePair<Object, double>(obj, Host.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) GameObject.DestroyObject(go);
            else if (obj is Transform) { }
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.gameObject;
            if (go == null) return;
            // Unity warns when the target is not on a root GameObject; this stub gives no warning
            // and marks the root of the target's hierarchy to be kept.
            go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return InstantiateAny(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)InstantiateAny(original, null, null); }

        static Object InstantiateAny(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Clone(go, pos, rot, null);
            if (original is Component c)
            {
                Dictionary<Object, Object> map;
                CloneCore(c.gameObject, pos, rot, null, out map);
                return map[c];
            }
            Object o = original.CloneAsset();
            o.name = original.name + "(Clone)";
            return o;
        }

        // Instantiate with a hook run on the clone before Awake (used by the Photon stand-in).
        internal static GameObject Clone(GameObject original, Vector3? pos, Quaternion? rot, Action<GameObject> beforeAwake)
        {
            Dictionary<Object, Object> map;
            return CloneCore(original, pos, rot, beforeAwake, out map);
        }

        static GameObject CloneCore(GameObject original, Vector3? pos, Quaternion? rot, Action<GameObject> beforeAwake, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            Vector3 wp = original.transform.position; Quaternion wr = original.transform.rotation;
            GameObject clone = Cloning.CopyHierarchy(original, map);
            clone.name = original.name + "(Clone)";
            clone.transform.localPosition = pos ?? wp;
            clone.transform.localRotation = rot ?? wr;
            Cloning.CopyFields(map);
            if (beforeAwake != null) beforeAwake(clone);
            clone.Activate();
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T t) return t;
                foreach (Component c in go.components) if (c is T tc) return tc;
            }
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T t) list.Add(t);
                foreach (Component c in go.components) if (c is T tc) list.Add(tc);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// These attributes keep none of their arguments, unlike Unity's, whose header, tooltip, min,
    /// max and lines fields hold them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
}
