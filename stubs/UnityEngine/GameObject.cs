// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour, MonoBehaviour, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset;   // a Resources prefab: not in the scene, never awakes
        internal bool keep;    // DontDestroyOnLoad (on roots)
        bool active = true;
        Transform tr;

        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Resources.building) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            if (!asset) Host.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Matches the exact name only; Unity also reads a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            ChangeActivity(this, () => active = value);
        }
        internal void SetActiveRaw(bool value) { active = value; }

        // Runs a change and sends OnDisable / Awake to objects whose activeInHierarchy changed.
        internal static void ChangeActivity(GameObject root, Action change)
        {
            List<GameObject> sub = root.Subtree();
            bool[] before = new bool[sub.Count];
            for (int i = 0; i < sub.Count; i++) before[i] = sub[i].activeInHierarchy;
            change();
            for (int i = 0; i < sub.Count; i++)
            {
                GameObject g = sub[i];
                if (g.destroyed) continue;
                bool after = g.activeInHierarchy;
                if (before[i] && !after) g.Deactivated();
                else if (!before[i] && after) g.AwakeAll();
            }
        }

        void Deactivated()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && b.awoken && !b.destroyed)
                {
                    if (b.enabled) Host.Send(b, "OnDisable");
                    Host.StopCoroutines(b);
                }
        }

        /// <summary>
        /// Skips behaviours already awoken, so reactivating an object sends them nothing; Unity
        /// sends OnEnable to each enabled behaviour then.
        /// </summary>
        internal void AwakeAll()
        {
            if (asset || destroyed || !activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed && !destroyed && activeInHierarchy) AwakeOne(b);
        }

        /// <summary>
        /// Sends Awake only; in Unity an enabled behaviour also gets OnEnable right after Awake,
        /// and nothing in this file ever sends OnEnable.
        /// </summary>
        static void AwakeOne(MonoBehaviour b)
        {
            b.awoken = true;
            Host.pendingStarts.Add(b);
            Host.Send(b, "Awake");
        }

        // Awake on a new hierarchy (clone or prefab instance), parents first.
        internal void Activate()
        {
            foreach (GameObject g in Subtree()) g.AwakeAll();
        }

        internal List<GameObject> Subtree()
        {
            List<GameObject> list = new List<GameObject>();
            Collect(list);
            return list;
        }
        void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform c in tr.children.ToArray()) c.gameObject.Collect(list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t == typeof(RectTransform) && !(tr is RectTransform)) SwapToRect();
                return tr;
            }
            if (NeedsRect(t) && !(tr is RectTransform)) SwapToRect();
            Component c = AddRaw(t);
            Cloning.Fill(c);
            if (!asset && activeInHierarchy && c is MonoBehaviour b) AwakeOne(b);
            return c;
        }

        internal Component AddRaw(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        static bool NeedsRect(Type t)
        {
            return typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) || typeof(Canvas).IsAssignableFrom(t);
        }

        internal void SwapToRect()
        {
            RectTransform r = new RectTransform();
            r.go = this;
            r.localPosition = tr.localPosition; r.localRotation = tr.localRotation; r.localScale = tr.localScale;
            r.parentT = tr.parentT;
            if (tr.parentT != null) tr.parentT.children[tr.parentT.children.IndexOf(tr)] = r;
            r.children.AddRange(tr.children);
            foreach (Transform c in r.children) c.parentT = r;
            components[components.IndexOf(tr)] = r;
            tr.destroyed = true;
            tr = r;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed || !components.Contains(c)) return;
            if (c is MonoBehaviour b && b.awoken)
            {
                if (b.enabled && activeInHierarchy) Host.Send(b, "OnDisable");
                Host.Send(b, "OnDestroy");
                Host.StopCoroutines(b);
            }
            components.Remove(c);
            c.destroyed = true;
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> sub = go.Subtree();
            foreach (GameObject g in sub)
            {
                bool act = g.activeInHierarchy;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed)
                    {
                        if (act && b.enabled) Host.Send(b, "OnDisable");
                        Host.Send(b, "OnDestroy");
                    }
            }
            if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
            foreach (GameObject g in sub)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour b) Host.StopCoroutines(b);
                }
                if (!g.asset) Host.objects.Remove(g);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }
        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (GameObject g in Subtree())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.components) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform p = tr; p != null; p = p.parentT)
            {
                if (!includeInactive && !p.gameObject.activeInHierarchy) continue;
                foreach (Component c in p.gameObject.components) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? this as Transform : go.transform; } }
        public override string name
        {
            get { return go == null ? base.name : go.name; }
            set { if (go == null) base.name = value; else go.name = value; }
        }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponentsInParent<T>() { return go.GetComponentsInParent<T>(false); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                // Switching a behaviour back on sends no message here; Unity sends OnEnable when
                // an active, enabled behaviour is turned on.
                if (on == value) return;
                on = value;
                if (!value && this is MonoBehaviour b && b.awoken && !destroyed && go != null && go.activeInHierarchy) Host.Send(b, "OnDisable");
            }
        }
        internal void SetEnabledRaw(bool value) { on = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null || destroyed || go == null || !go.activeInHierarchy) return null;
            Coroutine co = new Coroutine(this, routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; Host.coroutines.Remove(routine); } }
        public void StopAllCoroutines() { Host.StopCoroutines(this); }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        IEnumerator routine;
        internal bool done, waitFixed;
        internal double resumeAt;
        internal Coroutine waitFor;
        internal long stepFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready(bool fixedPhase)
        {
            if (done) return false;
            if (fixedPhase) return waitFixed;
            if (waitFixed || stepFrame == Host.frame) return false;
            if (waitFor != null && !waitFor.done) return false;
            return Host.time + 1e-6 >= resumeAt;
        }

        internal void Step()
        {
            stepFrame = Host.frame;
            waitFixed = false; waitFor = null; resumeAt = 0;
            if (!routine.MoveNext()) { done = true; return; }
            object y = routine.Current;
            if (y is WaitForSeconds w) resumeAt = Host.time + w.seconds;
            else if (y is WaitForFixedUpdate) waitFixed = true;
            else if (y is Coroutine c) waitFor = c;
        }
    }
}
