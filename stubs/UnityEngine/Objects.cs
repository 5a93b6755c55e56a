// Stand-in for Unity's object model: Object, GameObject, Component, Transform, MonoBehaviour.
// A hierarchy with activation, Find, tags, Destroy at the end of the frame, DontDestroyOnLoad and
// Instantiate; Engine runs the messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string ownName;
        public virtual string name { get => ownName; set => ownName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) { if (o != null) Engine.pendingDestroy.Add(o); }
        /// <summary>
        /// Keeps the root of o with everything under it, even when o is a child; Unity does this
        /// only for root objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => Engine.Root(o).keep = true;
        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, inScene, keep;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
            inScene = true;
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && Engine.Root(this).inScene;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour m && !Engine.building && InScene && activeInHierarchy) Engine.Wake(m);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.Walk(!includeInactive).SelectMany(t => t.go.components.OfType<T>()).ToArray();

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            var before = Engine.Scripts(this).ToList();
            active = value;
            if (!InScene || Engine.building || was == activeInHierarchy) return;
            if (value) Engine.WakeAll(this, false);
            else foreach (var s in before) Engine.Send(s, "OnDisable");
        }

        /// <summary>
        /// A name with '/' is matched whole here; Unity follows it as a path.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that no object carries gives null; Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        /// <summary>
        /// Sends even to an inactive object and stays silent with no receiver; Unity sends nothing
        /// to inactive objects and logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string method) { foreach (var s in components.OfType<MonoBehaviour>().ToList()) Engine.Send(s, method); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component { }

    public class Transform : Component, IEnumerable
    {
        /// <summary>The stand-in's own: set once a script or Rigidbody has moved or turned it.</summary>
        public bool moved;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go);
                parentT = value;
                if (value != null) value.children.Add(this); else Engine.roots.Add(go);
                position = p; rotation = r;
            }
        }
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); moved |= !Engine.building; }
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; moved |= !Engine.building; }
        }
        public Transform GetChild(int i) => children[i];
        /// <summary>
        /// Matches direct children only; Unity also follows a path such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Rotate(Vector3 e) { localRotation = localRotation * Quaternion.Euler(e); moved = true; }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(Vector3 d) => position = position + rotation * d;
        public void LookAt(Vector3 p) => rotation = Quaternion.LookRotation(p - position);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // This transform and its descendants, depth first; with activeOnly, inactive children are skipped.
        internal IEnumerable<Transform> Walk(bool activeOnly)
        {
            yield return this;
            foreach (var c in children.ToList())
                if (!activeOnly || c.go.activeInHierarchy)
                    foreach (var t in c.Walk(activeOnly)) yield return t;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public static void print(object message) => Debug.Log(message);
        public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.Call { owner = this, method = method, due = Engine.time + time, rate = -1 });
        public void InvokeRepeating(string method, float time, float rate) => Engine.invokes.Add(new Engine.Call { owner = this, method = method, due = Engine.time + time, rate = rate });
        public void CancelInvoke(string method) => Engine.invokes.RemoveAll(c => c.owner == (object)this && c.method == method);
        /// <summary>
        /// Starts even on an inactive object and always returns null; Unity refuses an inactive
        /// object with an error and returns a Coroutine when it starts.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
            return null;
        }
    }

    public class Coroutine { }
}
