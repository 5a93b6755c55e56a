// Stand-in for Unity's built-in components: Rigidbody, Collider, Camera, Animator, Animation,
// AudioSource, RectTransform and the UI's Text, Image and Button. They hold the state that the
// game's scripts set and read; nothing is drawn, played or animated.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum ForceMode { Acceleration, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1;
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MoveRotation(Quaternion q) => rotation = q;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force / mass;
    }

    /// <summary>A box collider: size around the object's position, rotation ignored.</summary>
    public class Collider : Component
    {
        static int count;
        internal int id = ++count;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { foreach (var g in Engine.Live()) if (g.tag == "MainCamera" && g.GetComponent<Camera>() != null) return g.GetComponent<Camera>(); return null; } }
        /// <summary>
        /// Unity casts the ray through the camera's projection and rotation; here it starts at the
        /// screen point's x and y at the camera's depth and always points along world forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);
    }

    public class Animator : Behaviour
    {
        internal static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        public readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();
        /// <summary>
        /// Unity's hash is the same in every run, but string.GetHashCode can differ between
        /// processes on .NET, so these ids hold only within one run.
        /// </summary>
        public static int StringToHash(string name) { int h = name.GetHashCode(); names[h] = name; return h; }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetBool(int id, bool value) => SetBool(names[id], value);
        public bool GetBool(int id) => parameters.TryGetValue(names[id], out var v) && (bool)v;
        /// <summary>Damped: moves toward the value over the damp time.</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float cur = parameters.TryGetValue(names[id], out var v) ? (float)v : 0;
            parameters[names[id]] = dampTime <= 0 ? value : cur + (value - cur) * Mathf.Clamp01(deltaTime / dampTime);
        }
    }

    public class Animation : Behaviour
    {
        public readonly List<string> played = new List<string>();
        public bool Play() => Play("default");
        public bool Play(string name) { played.Add(name); return true; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public int plays;
        public void Play() => plays++;
    }

    public class RectTransform : Component
    {
        public Rect rect;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Button : Behaviour { public UnityEvent onClick = new UnityEvent(); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        /// <summary>Calls each listener; an exception is printed, as Unity's console does.</summary>
        public void Invoke()
        {
            foreach (var c in calls.ToArray())
                try { c(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
