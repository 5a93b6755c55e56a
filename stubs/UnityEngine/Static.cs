// Stand-in for Unity's static services: Time, PlayerPrefs (in memory), Input and Cursor (state set
// by the host), Screen (1920 x 1080), Application, Debug, GUI and Gizmos (record what is drawn),
// Physics (a plain box step and raycast), SceneManager, and the editor's MenuItem attribute.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Fixed at 0.02 and not settable, and unscaledDeltaTime is fixed at one 60th; in Unity
        /// fixedDeltaTime can be set and unscaledDeltaTime follows real frame time.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float unscaledDeltaTime => 1f / 60;
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : unscaledDeltaTime * timeScale;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held only in memory and cleared by Engine.Reset; Unity keeps the values on disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public enum KeyCode { Escape }

    /// <summary>Input as the host sets it: a Down is true only in the frame it was pressed.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        /// <summary>
        /// A button or axis the host never set gives false or 0; Unity throws for a name not set up
        /// in the input manager, and its GetAxis smooths toward the input.
        /// </summary>
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        /// <summary>The host's side: a button, key ("Escape") or mouse button ("mouse0") goes down.</summary>
        public static void Press(string name) { held.Add(name); down.Add(name); }
        public static void Release(string name) => held.Remove(name);
        public static void SetAxis(string name, float value) => axes[name] = value;
        internal static void EndFrame() => down.Clear();
        internal static void Clear() { held.Clear(); down.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        public static void Quit() { Engine.quit = true; Console.WriteLine("[Application.Quit]"); }
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                // Any language other than Chinese or English gives Unknown, where Unity names the
                // language.
                if (c.TwoLetterISOLanguageName == "zh") return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return c.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>Prints the exception's type and message, as a line of Unity's console.</summary>
        public static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message);
    }

    public enum TextAnchor { MiddleCenter }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class Texture { public int width, height; }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing: each call adds a line to Engine.gui, which Frame clears before a single
        /// OnGUI pass, where Unity calls OnGUI for several events a frame.
        /// </summary>
        public static void Label(Rect r, string text, GUIStyle style) => Engine.gui.Add($"label {r} \"{text}\" alpha {style.normal.textColor.a:0.00}");
        public static void DrawTexture(Rect r, Texture t) => Engine.gui.Add($"texture {r}");
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) => Engine.gizmos.Add($"line {from} -> {to}");
    }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HideInInspectorAttribute : Attribute { }

    /// <summary>Box physics, no rotation or friction: gravity, landing on top of colliders, and the
    /// trigger and collision messages of the colliders that a Rigidbody's object carries.</summary>
    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var cols = Engine.Live().SelectMany(g => g.components.OfType<Collider>()).ToList();
            foreach (var rb in Engine.Live().Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
            {
                if (rb.useGravity) rb.velocity.y -= 9.81f * Time.fixedDeltaTime;
                if (rb.velocity == Vector3.zero) continue;
                float before = rb.transform.position.y;
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
                var own = rb.GetComponent<Collider>();
                if (own == null || rb.velocity.y >= 0) continue;
                foreach (var c in cols)
                {
                    Bounds b = own.bounds, o = c.bounds;
                    if (c.go != rb.go && !c.isTrigger && b.Intersects(o) && b.min.y + before - rb.transform.position.y >= o.max.y - 1e-3f)
                    {
                        rb.transform.position += Vector3.up * (o.max.y - b.min.y);
                        rb.velocity.y = 0;
                    }
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in cols.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (var b in cols)
                    if (b.go != a.go && a.bounds.Intersects(b.bounds)) now.Add(a.id < b.id ? (a, b) : (b, a));
            var old = contacts;
            contacts = now;
            foreach (var p in now)
                if (!old.Contains(p)) Tell(p, "Enter");
                else if (p.Item1.isTrigger || p.Item2.isTrigger) Tell(p, "Stay");
            foreach (var p in old)
                if (!now.Contains(p) && p.Item1.go.activeInHierarchy && p.Item2.go.activeInHierarchy) Tell(p, "Exit");
        }

        static void Tell((Collider a, Collider b) p, string what)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            foreach (var (me, other) in new[] { (p.a, p.b), (p.b, p.a) })
                foreach (var s in me.go.components.OfType<MonoBehaviour>().ToList())
                    if (me.go.activeInHierarchy && other.go.activeInHierarchy)
                        Engine.Send(s, (trigger ? "OnTrigger" : "OnCollision") + what, trigger ? (object)other : new Collision { collider = other });
        }

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var c in Engine.Live().SelectMany(g => g.components.OfType<Collider>()))
            {
                Bounds b = c.bounds;
                // With near starting at 0, a ray whose origin is inside a box hits it; Unity's
                // raycast does not detect a collider its origin is inside.
                float near = 0, far = float.MaxValue;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z, d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss && near < best) { best = near; hit = new RaycastHit { collider = c }; }
            }
            return hit.collider != null;
        }
    }

    public class AsyncOperation
    {
        internal string scene;
        internal int frames;
        public bool isDone;
        public bool allowSceneActivation = true;
    }

    /// <summary>Stand-in for the Android activity and its ad SDK: each call prints a line; getGGtype
    /// answers the strategy the host set. It shows no ad and calls nothing back by itself.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public T Call<T>(string method, params object[] args)
        {
            Console.WriteLine($"android: {method}({string.Join(", ", args)})");
            return method == "getGGtype" ? (T)(object)Engine.ggtype : default;
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public void CallStatic(string method, params object[] args) => Console.WriteLine($"android: {method}({string.Join(", ", args)})");
        public T GetStatic<T>(string field) => (T)(object)new AndroidJavaObject();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// An unregistered name throws here; Unity logs an error instead.
        /// </summary>
        public static void LoadScene(string name) => Engine.RequestLoad(name, 0);
        public static AsyncOperation LoadSceneAsync(string name) => Engine.RequestLoad(name, 10);
    }
}

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItemAttribute : Attribute
    {
        public readonly string path;
        public MenuItemAttribute(string itemName) { path = itemName; }
    }
}
