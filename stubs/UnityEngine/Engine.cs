// Stand-in for the Unity player loop: not an engine, no rendering, sound or animation. It keeps the
// scene's objects, runs frames at a fixed 60 a second (Start, FixedUpdate with the physics step,
// Update, Invoke, coroutines, LateUpdate, OnGUI, then scene loads and Destroys), finds messages by
// name as Unity does, and gives the host what it needs to load scenes and drive the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Call { public MonoBehaviour owner; public string method; public double due; public float rate; }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Call> invokes = new List<Call>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static bool building, inFixed;
        internal static double time;
        internal static AsyncOperation pendingLoad;
        static double fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scenes the host registered, built by name on a load.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>The ad strategy that the Android activity's stand-in answers to getGGtype.</summary>
        public static int ggtype;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;
        /// <summary>What OnGUI drew in the last frame, and what OnDrawGizmos drew.</summary>
        public static List<string> gui = new List<string>(), gizmos = new List<string>();

        /// <summary>A fresh engine: no objects, time, input or saved data.</summary>
        public static void Reset()
        {
            foreach (var r in roots) MarkDestroyed(r.transform.Walk(false));
            roots.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear(); scenes.Clear(); gui.Clear();
            building = inFixed = quit = false; time = fixedTime = 0; pendingLoad = null; ggtype = 0;
            Time.timeScale = 1; PlayerPrefs.DeleteAll(); Input.Clear(); Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
        }

        /// <summary>Takes an object out of the scene: a prefab, which gets no messages and is not found.</summary>
        public static GameObject Prefab(GameObject g) { roots.Remove(g); g.inScene = false; return g; }

        /// <summary>The scene's root objects, in order.</summary>
        public static IEnumerable<GameObject> Roots => roots.ToList();

        internal static GameObject Root(Object o)
        {
            var g = o as GameObject ?? ((Component)o).go;
            while (g.transform.parent != null) g = g.transform.parent.go;
            return g;
        }

        /// <summary>The scene's active objects, depth first.</summary>
        public static IEnumerable<GameObject> Live() => roots.ToList().SelectMany(r => r.transform.Walk(true)).Select(t => t.go).Where(g => g.activeInHierarchy);
        internal static IEnumerable<MonoBehaviour> Scripts(GameObject g) => g.transform.Walk(true).SelectMany(t => t.go.components.OfType<MonoBehaviour>());
        static List<MonoBehaviour> LiveScripts() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // Awake and OnEnable for the active scripts under g; fresh: only those not yet awake (a scene or
        // clone that was just made, where an Awake may already have woken a part of it).
        internal static void WakeAll(GameObject g, bool fresh) { foreach (var s in Scripts(g).ToList()) if (s.go.activeInHierarchy && !(fresh && s.awoken)) Wake(s); }

        internal static void Wake(MonoBehaviour s)
        {
            if (!s.awoken) { s.awoken = true; Send(s, "Awake"); }
            if (s.go.activeInHierarchy && !s.destroyed) Send(s, "OnEnable");
        }

        /// <summary>Calls a message by name, the most derived declaration first, private ones too;
        /// an exception is printed, as Unity's console does, and play goes on.</summary>
        public static void Send(MonoBehaviour s, string name, params object[] args)
        {
            var key = (s.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = s.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(s, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void Each(string message)
        {
            foreach (var s in LiveScripts()) if (s.started && !s.destroyed && s.go.activeInHierarchy) Send(s, message);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            foreach (var s in LiveScripts()) if (!s.started && s.go.activeInHierarchy) { s.started = true; Send(s, "Start"); }
            fixedTime += Time.unscaledDeltaTime * Time.timeScale;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixed = true;
                Each("FixedUpdate");
                Physics.Step();
                inFixed = false;
            }
            Each("Update");
            time += Time.deltaTime;
            for (var due = invokes.Where(c => c.due <= time + 1e-6).ToList(); due.Count > 0; due = invokes.Where(c => c.due <= time + 1e-6).ToList())
                foreach (var c in due.OrderBy(c => c.due))
                {
                    if (c.rate > 0) c.due += c.rate; else invokes.Remove(c);
                    if (c.owner) Send(c.owner, c.method); else invokes.Remove(c);
                }
            foreach (var c in coroutines.ToList())
            {
                bool alive = false;
                try { alive = c.owner && c.owner.go.activeInHierarchy && c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); }
                if (!alive) coroutines.Remove(c);
            }
            Each("LateUpdate");
            gui.Clear();
            Each("OnGUI");
            Input.EndFrame();
            if (pendingLoad != null && pendingLoad.allowSceneActivation && pendingLoad.frames-- <= 0) Load();
            var doomed = pendingDestroy.ToList();
            pendingDestroy.Clear();
            doomed.ForEach(DestroyNow);
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds * 60); i > 0 && !quit; i--) Frame(); }

        /// <summary>The lines that active scripts draw in OnDrawGizmos.</summary>
        public static List<string> DrawGizmos() { gizmos.Clear(); foreach (var s in LiveScripts()) Send(s, "OnDrawGizmos"); return gizmos; }

        // A scene loads at the end of the frame; an asynchronous load takes 10 frames more.
        internal static AsyncOperation RequestLoad(string name, int frames)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not registered");
            return pendingLoad = new AsyncOperation { scene = name, frames = frames };
        }

        static void Load()
        {
            var op = pendingLoad;
            pendingLoad = null;
            foreach (var r in roots.Where(r => !r.keep).ToList()) DestroyNow(r);
            Console.WriteLine("[scene] " + op.scene);
            var before = roots.ToList();
            building = true;
            try { scenes[op.scene](); } finally { building = false; }
            roots.Except(before).ToList().ForEach(r => WakeAll(r, true));
            op.isDone = true;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                c.go.components.Remove(c);
                if (c is MonoBehaviour m && m.awoken) { if (m.go.activeInHierarchy) Send(m, "OnDisable"); Send(m, "OnDestroy"); }
                c.destroyed = true;
            }
            else
            {
                var g = (GameObject)o;
                var all = g.transform.Walk(false).ToList();
                foreach (var t in all)
                    foreach (var m in t.go.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList())
                    {
                        if (t.go.activeInHierarchy) Send(m, "OnDisable");
                        Send(m, "OnDestroy");
                    }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g);
                MarkDestroyed(all);
            }
            invokes.RemoveAll(x => x.owner.destroyed);
        }

        static void MarkDestroyed(IEnumerable<Transform> all) { foreach (var t in all) { t.go.destroyed = true; t.go.components.ForEach(c => c.destroyed = true); } }

        /// <summary>Instantiate: clones the hierarchy and its components with their field values,
        /// pointing references into the original hierarchy at the clone's objects.</summary>
        internal static T Clone<T>(T original) where T : Object
        {
            var src = original as GameObject ?? ((Component)(Object)original).go;
            var map = new Dictionary<Object, Object>();
            bool was = building;
            building = true;
            GameObject Copy(Transform t, Transform parent)
            {
                var g = new GameObject(t.go == src ? t.name + "(Clone)" : t.name) { tag = t.go.tag, active = t.go.active };
                map[t.go] = g; map[t] = g.transform;
                g.transform.localPosition = t.localPosition; g.transform.localRotation = t.localRotation;
                if (parent != null) { roots.Remove(g); g.transform.parentT = parent; parent.children.Add(g.transform); }
                foreach (var c in t.go.components.Skip(1))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = g; g.components.Add(n); map[c] = n;
                }
                foreach (var ch in t.children) Copy(ch, g.transform);
                return g;
            }
            var root = Copy(src.transform, null);
            building = was;
            object Map(object v) => v is Object u && map.TryGetValue(u, out var m) ? m : v;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(pair.Key);
                        if (v is Array a) { var b = (Array)a.Clone(); for (int i = 0; i < b.Length; i++) b.SetValue(Map(b.GetValue(i)), i); v = b; }
                        f.SetValue(pair.Value, Map(v));
                    }
            if (!building) WakeAll(root, true);
            return (T)map[original];
        }
    }
}
