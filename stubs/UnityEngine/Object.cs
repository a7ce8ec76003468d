// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the scene lifecycle the game's scripts rely on.
// Unity is not here and is not rebuilt; this is the plain part of it that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads the configuration tables and checks cross-references in the shipped data. It covers
    /// every map cell's soil, item and monster id, every monster drop, and each task's NPCs,
    /// dialogues, target, reward, level and next task. It also checks fixed id ranges that the game
    /// code names directly. Maps are read as text resources with one row per line and tab-separated
    /// cells. Each table is checked only for the keys it holds, and most failures report the map
    /// path or task id.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : IsNull(this) && o == null; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Unity's ToString gives the name followed by the type in parentheses; this stub returns
        /// the bare name.
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
        /// <summary>
        /// This is empty here; in Unity it keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;
        bool _activeSelf = true;
        [NonSerialized] internal bool isPrefab;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(transform);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        /// <summary>Sets activeSelf with no lifecycle messages (a clone being assembled).</summary>
        internal bool activeSelfQuiet { set { _activeSelf = value; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || destroyed) return false;
                Transform p = transform.parent;
                if (p == null) return !isPrefab;
                return p.gameObject.activeInHierarchy;
            }
        }
        internal bool InScene
        {
            get { Transform t = transform; while (t.parent != null) t = t.parent; return !t.gameObject.isPrefab && !destroyed; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (!c.destroyed && c is T t) return t;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                {
                    T found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null) return found;
                }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Engine.Send(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return _gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool awoken, enableCalled, started;
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken)
                {
                    if (value && !enableCalled) { enableCalled = true; Engine.OnEnabled(this); }
                    else if (!value && enableCalled) { enableCalled = false; Engine.OnDisabled(this); }
                }
            }
        }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.stopped = true; coroutines.Clear(); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent == value) return;
                bool was = gameObject.activeInHierarchy;
                if (!ReferenceEquals(_parent, null)) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                bool now = gameObject.activeInHierarchy;
                if (!was && now) Engine.Activate(gameObject);
                else if (was && !now) Engine.Deactivate(gameObject);
            }
        }
        public void SetParent(Transform p) { parent = p; }
        internal void Detach() { if (!ReferenceEquals(_parent, null)) _parent.children.Remove(this); _parent = null; }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
        public Vector3 position
        {
            // Unlike Unity, the parent's rotation is ignored: world position is the parent's
            // position plus the local position scaled by the parent's lossy scale, so a parent at
            // (10,0,0) with scale 2 and local (1,1,0) gives (12,2,0).
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 s = _parent.lossyScale, d = value - _parent.position, l = localPosition;
                localPosition = new Vector3(s.x != 0 ? d.x / s.x : l.x, s.y != 0 ? d.y / s.y : l.y, s.z != 0 ? d.z / s.z : l.z);
            }
        }
        /// <summary>
        /// Unity's rotation is the world rotation combined through all parents; here it is simply
        /// the local rotation.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        /// <summary>
        /// This is always (0,0,1) here, whereas Unity turns forward by the transform's rotation.
        /// </summary>
        public Vector3 forward { get { return Vector3.forward; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Unity's Translate moves along the object's own axes by default; this stub adds the
        /// offset to the world position and ignores rotation.
        /// </summary>
        public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool stopped, finished;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
