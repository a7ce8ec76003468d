// Stand-in for the Unity engine's player loop: lifecycle messages by reflection, coroutines,
// deferred Destroy, Instantiate with reference remapping, trigger physics and frame stepping.
// Engine is a stand-in extra that lets the host (Player, tests) step frames and clear the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        static readonly List<Component> all = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<string> guiPressed = new HashSet<string>();
        internal static HashSet<string> guiNow = new HashSet<string>();
        public static int frameCount;
        public static bool QuitRequested;

        internal static void Register(Component c) { all.Add(c); }

        public static IEnumerable<GameObject> SceneObjects()
        {
            return all.Where(c => c is Transform && !c.destroyed && c.gameObject.InScene).Select(c => c.gameObject).ToList();
        }

        static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }

        /// <summary>Exceptions thrown by the scripts' messages, logged and kept as Unity's console does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Sends a message to one behaviour; a method with no parameter takes a message that carries one.</summary>
        public static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Errors.Add(e.InnerException); Debug.Log(e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour mb) Send(mb, "Awake"); }
            if (b.enabled && !b.enableCalled && b.gameObject.activeInHierarchy) { b.enableCalled = true; OnEnabled(b); }
        }
        internal static void OnEnabled(Behaviour b) { b.EngineEnable(); if (b is MonoBehaviour mb) Send(mb, "OnEnable"); }
        internal static void OnDisabled(Behaviour b) { b.EngineDisable(); if (b is MonoBehaviour mb) Send(mb, "OnDisable"); }

        /// <summary>Awake and OnEnable object by object as activation walks down, re-reading activeSelf.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.InScene) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (go.activeInHierarchy && child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; OnDisabled(b); }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine, owner = owner };
            // Unity logs an error when a coroutine is started on an inactive object. This stub
            // returns a Coroutine that is silently never run or tracked.
            if (!owner.gameObject.activeInHierarchy) return co;
            owner.coroutines.Add(co);
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Errors.Add(e); Debug.Log(e); more = false; }
            if (!more) { co.finished = true; return; }
            co.wait = co.routine.Current;
            co.frame = frameCount;
            if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= frameCount) return false;
            if (co.wait is WaitForSeconds) return Time.time >= co.until - 1e-4f;
            if (co.wait is WWW www) return www.isDone;
            if (co.wait is Coroutine inner) return inner.finished || inner.stopped;
            return true;
        }

        public static void ScheduleDestroy(Object obj, float delay) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.Detach();
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; OnDisabled(b); }
                if (c is Behaviour b2 && b2.awoken && c is MonoBehaviour m2) Send(m2, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        /// <summary>Unity's Instantiate: clones a whole hierarchy and points references inside it at the clones.</summary>
        internal static Object Clone(Object original)
        {
            if (original is Material mat) return new Material(mat);
            GameObject src = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map.ToList())
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
            if (copy.activeInHierarchy) Activate(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                go.components.Add(n);
                Register(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parent = go.transform;
                if (child.gameObject.activeSelf) cc.SetActive(true);
            }
            go.activeSelfQuiet = src.activeSelf;
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity deep-copies serialized values when instantiating. Here every public or
                    // [SerializeField] field is assigned as is, except delegates and
                    // [NonSerialized] fields. So a reference-type field, such as a List or a
                    // Dictionary, ends up shared between the original and the clone, unless the
                    // reference points into the cloned hierarchy, in which case it is redirected
                    // to the matching clone.
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = f.GetValue(from);
                    // Only a single Object reference or an Object array is remapped. References
                    // held inside a List or another container still point at the original objects.
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    else if (v is Object[] arr && arr.Any(a => a != null && map.ContainsKey(a)))
                    {
                        Array na = Array.CreateInstance(f.FieldType.GetElementType(), arr.Length);
                        for (int i = 0; i < arr.Length; i++) na.SetValue(arr[i] != null && map.TryGetValue(arr[i], out Object x) ? x : arr[i], i);
                        v = na;
                    }
                    f.SetValue(to, v);
                }
            if (from is Behaviour fb && !fb.enabled) ((Behaviour)to).enabled = false;
        }

        static IEnumerable<T> Live<T>() where T : Component
        {
            return all.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();
        }

        /// <summary>One frame: Start, physics, Update, coroutines, LateUpdate, OnGUI, deferred destroys.</summary>
        public static void Step(float dt = FrameTime)
        {
            frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            all.RemoveAll(c => c.destroyed);
            List<MonoBehaviour> live = Live<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; Send(mb, "Start"); }
            Physics.Simulate(ref touching);
            Run(live, "Update");
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.stopped || co.finished || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.stopped = true; continue; }
                if (Ready(co)) Advance(co);
            }
            routines.RemoveAll(co => co.stopped || co.finished);
            Run(live, "LateUpdate");
            guiNow = new HashSet<string>(guiPressed);
            guiPressed.Clear();
            // Unity calls OnGUI several times a frame, once for each layout and repaint event.
            // Here it is called once per Step, and the presses registered by PressGui are readable
            // only during that call.
            Run(live, "OnGUI");
            guiNow.Clear();
            foreach (KeyValuePair<Object, float> kv in doomed.ToArray())
                if (kv.Value <= Time.time + 1e-4f) { doomed.Remove(kv); DestroyNow(kv.Key); }
        }

        static void Run(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour mb in live)
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && Find(mb.GetType(), message) != null)
                    Send(mb, message);
        }

        /// <summary>
        /// The number of frames is the rounded quotient of seconds by FrameTime. For example, 0.5
        /// seconds gives 15 steps of 1/30 each, stopping early once QuitRequested is set.
        /// </summary>
        public static void Run(float seconds) { for (int n = (int)Math.Round(seconds / FrameTime); n > 0 && !QuitRequested; n--) Step(); }

        /// <summary>Sends a message to every behaviour in the scene (pause, quit).</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>()) if (!mb.destroyed) Send(mb, message, arg);
        }

        public static void PressGui(string label) { guiPressed.Add(label); }

        /// <summary>NGUI's click: reaches an active object with an enabled collider, as an OnClick message.</summary>
        public static bool Click(GameObject go)
        {
            Collider col = go.GetComponent<Collider>();
            if (!go.activeInHierarchy || col == null || !col.enabled) return false;
            go.SendMessage("OnClick");
            return true;
        }

        /// <summary>Drops the whole scene and the engine's clocks, inputs and caches (between tests).</summary>
        public static void Clear()
        {
            foreach (Component c in all) { c.destroyed = true; c.gameObject.destroyed = true; }
            all.Clear(); routines.Clear(); Errors.Clear(); doomed.Clear(); touching.Clear(); guiPressed.Clear();
            Time.time = 0; Time.deltaTime = 0; frameCount = 0; QuitRequested = false;
            Input.touches = new Touch[0];
            Resources.Clear();
            Camera.cached = null;
        }

        internal static IEnumerable<Collider> LiveColliders()
        {
            return all.OfType<Collider>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
