// Stand-in for the Unity engine (UnityEngine): the host's side (frame loop, messages by name, scenes), Time, Application, PlayerPrefs, Debug, Screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Length of a frame and of the fixed step.</summary>
        public static float deltaTime = 0.02f;
        /// <summary>Called with the scene name on a level load; builds that scene's objects.</summary>
        public static Action<string> buildScene;
        /// <summary>The host's scene list (Application.levelCount, level index).</summary>
        public static List<string> levels = new List<string>();
        /// <summary>Script execution order (a project setting): these scripts' pending Starts run first, in this order.</summary>
        public static List<Type> startOrder = new List<Type>();
        /// <summary>Raised once per frame after Update and coroutines.</summary>
        public static event Action frameEnded;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
        internal static double time;
        internal static long frame;
        internal static string pendingLevel;

        /// <summary>One frame: Starts, FixedUpdate + physics, Update, coroutines, delayed destroys, frameEnded, input, level load.</summary>
        public static void Frame()
        {
            frame++;
            time += deltaTime;
            RunStarts();
            foreach (MonoBehaviour b in Live()) if (Ready(b)) Send(b, "FixedUpdate");
            Physics.Step(deltaTime);
            StepCoroutines(true);
            RunStarts();
            foreach (MonoBehaviour b in Live()) if (Ready(b)) Send(b, "Update");
            StepCoroutines(false);
            for (int i = 0; i < delayed.Count; i++)
            {
                if (time + 1e-6 < delayed[i].Value) continue;
                Object o = delayed[i].Key;
                delayed.RemoveAt(i--);
                Object.DestroyNow(o);
            }
            if (frameEnded != null) frameEnded();
            Input.EndFrame();
            if (pendingLevel != null) LoadLevelNow();
        }

        /// <summary>Frames until that much simulated time has passed.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause to every live behaviour.</summary>
        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

        /// <summary>Destroys every object and clears prefs (kept with keepPrefs, as on an app restart), time, URLs and the level name.</summary>
        public static void Reset(bool keepPrefs = false)
        {
            // As on quitting: every live object is destroyed with its OnDestroy, so static events
            // lose their handlers; a failing handler does not stop the reset.
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null)
                    try { Object.DestroyNow(go); } catch (Exception) { }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); pendingStarts.Clear(); coroutines.Clear(); delayed.Clear();
            time = 0; frame = 0; pendingLevel = null;
            if (!keepPrefs) PlayerPrefs.DeleteAll();
            Application.openedURLs.Clear();
            Application.loadedLevelName = "";
            Application.quitRequested = false;
            Application.systemLanguage = SystemLanguage.English;
            Physics.contacts.Clear();
            Input.Clear();
            Random.InitState(0);
            Resources.cache.Clear();
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 100 && pendingStarts.Count > 0; guard++)
            {
                MonoBehaviour[] list = pendingStarts.OrderBy(Order).ToArray();
                pendingStarts.Clear();
                bool any = false;
                foreach (MonoBehaviour b in list)
                {
                    if (b.destroyed || b.started) continue;
                    if (!b.enabled || !b.gameObject.activeInHierarchy) { pendingStarts.Add(b); continue; }
                    b.started = true; any = true;
                    Send(b, "Start");
                }
                if (!any) break;
            }
        }

        static int Order(MonoBehaviour b) { int i = startOrder.IndexOf(b.GetType()); return i < 0 ? startOrder.Count : i; }

        static bool Ready(MonoBehaviour b) { return b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // Enabled behaviours on active scene objects, snapshot.
        internal static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is MonoBehaviour b && b.enabled && b.awoken) list.Add(b);
            }
            return list;
        }

        static void StepCoroutines(bool fixedPhase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                MonoBehaviour o = co.owner;
                if (co.done || o.destroyed || !o.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (!co.Ready(fixedPhase)) continue;
                co.Step();
                if (co.done) coroutines.Remove(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            for (int i = coroutines.Count - 1; i >= 0; i--)
                if (coroutines[i].owner == (object)b) { coroutines[i].done = true; coroutines.RemoveAt(i); }
        }

        static void LoadLevelNow()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep) Object.DestroyNow(go);
            Application.loadedLevelName = name;
            if (buildScene != null) buildScene(name);
            int index = Math.Max(0, levels.IndexOf(name));
            Broadcast("OnLevelWasLoaded", index);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The most-derived instance method of that name and parameter count, public or not.
        internal static MethodInfo FindMethod(Type type, string method, int argc)
        {
            var key = (type, method, argc);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
            methods[key] = found;
            return found;
        }

        /// <summary>Invokes the most-derived declaration of that method on the component, if any.</summary>
        internal static bool Send(Component target, string method, params object[] args)
        {
            if (target == null) return false;
            if (args == null) args = new object[] { null };
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        /// <summary>Sends to every awoken MonoBehaviour on the scene's active objects.</summary>
        internal static void Broadcast(string method, params object[] args)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy) SendAll(go, method, args);
        }

        /// <summary>Sends to every awoken MonoBehaviour on that object.</summary>
        internal static void SendAll(GameObject go, string method, params object[] args)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, method, args);
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Host.time; } }
        public static float deltaTime { get { return Host.deltaTime; } }
        public static float fixedDeltaTime { get { return Host.deltaTime; } }
    }

    public enum SystemLanguage { English = 10, French = 14, Russian = 30 }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int levelCount { get { return Host.levels.Count; } }
        /// <summary>Host side: the device language (English by default).</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool runInBackground { get; set; }
        /// <summary>Host side: set by Quit().</summary>
        public static bool quitRequested;
        /// <summary>Host side: every address given to OpenURL.</summary>
        public static List<string> openedURLs = new List<string>();

        public static void LoadLevel(string name) { Host.pendingLevel = name; }
        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url) { openedURLs.Add(url); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        /// <summary>Host side: forget everything.</summary>
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Debug
    {
        /// <summary>Host side: write messages to the console.</summary>
        public static bool echo;
        public static void Log(object message) { if (echo) Console.WriteLine(message); }
        public static void Log(object message, Object context) { if (echo) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (echo) Console.WriteLine("Warning: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }
}
