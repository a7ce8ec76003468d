// Stand-in for the Unity engine's built-in components and services (UnityEngine): Camera,
// colliders and trigger physics, SpriteRenderer, Material, Animator, audio, assets, Resources,
// PlayerPrefs, WWW/WWWForm and GUI.Button. Only what the game's scripts call, plus host extras.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static Camera cached;
        public static Camera main
        {
            get
            {
                // Unity's Camera.main returns the first enabled camera tagged MainCamera. This
                // stub checks only the tag, keeps a cached camera while its object stays tagged
                // and in the scene, and never looks at whether the Camera component is enabled.
                if (cached && cached.gameObject.tag == "MainCamera" && cached.gameObject.InScene) return cached;
                cached = Engine.SceneObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
                return cached;
            }
        }
        /// <summary>The host touches in world units, so screen and world points are the same.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider : Behaviour
    {
        public Vector3 center;
        internal virtual Vector3 Size { get { return Vector3.zero; } }
        internal void Box(out Vector3 min, out Vector3 max)
        {
            // Unity colliders are rotated 3D volumes, but this box ignores rotation and depth. It
            // is only the x and y extent of center and size, scaled by lossyScale; for example,
            // size 2 at scale 3 gives half-width 3.
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center), z = Vector3.Scale(s, Size);
            Vector3 h = new Vector3(Math.Abs(z.x) / 2, Math.Abs(z.y) / 2, 0);
            min = c - h; max = c + h;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size { get { return size; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The colliders within radius of p (a zero-length cast), honouring the layer mask.</summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 p1, Vector3 p2, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Engine.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Box(out Vector3 min, out Vector3 max);
                // Unity sweeps the capsule from p1 to p2 along direction for up to maxDistance.
                // Here p2, direction and maxDistance are ignored, and a collider is hit when the x
                // and y distance from p1 to its box is within radius.
                float dx = Math.Max(0, Math.Max(min.x - p1.x, p1.x - max.x)), dy = Math.Max(0, Math.Max(min.y - p1.y, p1.y - max.y));
                if (dx * dx + dy * dy <= radius * radius) hits.Add(new RaycastHit { collider = c });
            }
            return hits.ToArray();
        }

        /// <summary>
        /// Each frame: every overlapping pair gets OnTriggerEnter once, then OnTriggerStay each frame.
        /// Colliders on the UI layer (NGUI's click targets) take part in clicks and casts only.
        /// </summary>
        internal static void Simulate(ref HashSet<(Collider, Collider)> touching)
        {
            Collider[] cs = Engine.LiveColliders().Where(c => c.gameObject.layer != 5).ToArray();
            Vector3[] mins = new Vector3[cs.Length], maxs = new Vector3[cs.Length];
            for (int i = 0; i < cs.Length; i++) cs[i].Box(out mins[i], out maxs[i]);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Length; i++)
                for (int j = i + 1; j < cs.Length; j++)
                {
                    if (cs[i].gameObject == cs[j].gameObject) continue;
                    // Unity sends trigger messages only when a trigger collider and a rigidbody
                    // take part. This stub pairs any two overlapping colliders on different
                    // objects, whether or not either is a trigger, and never sends OnTriggerExit
                    // when they separate.
                    if (mins[i].x > maxs[j].x || mins[j].x > maxs[i].x || mins[i].y > maxs[j].y || mins[j].y > maxs[i].y) continue;
                    now.Add((cs[i], cs[j]));
                }
            foreach ((Collider a, Collider b) in now)
            {
                bool first = !touching.Contains((a, b));
                foreach (string msg in first ? new[] { "OnTriggerEnter", "OnTriggerStay" } : new[] { "OnTriggerStay" })
                {
                    if (a.gameObject.activeInHierarchy && b) a.gameObject.SendMessage(msg, b);
                    if (b.gameObject.activeInHierarchy && a) b.gameObject.SendMessage(msg, a);
                }
            }
            touching = now;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(Material source) { name = source.name; foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0); }
    }

    public class SpriteRenderer : Behaviour
    {
        public Material material = new Material();
        public Color color = Color.white;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public string state;
    }

    /// <summary>Clips last one second: normalizedTime is the seconds since Play times speed.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state;
        float since;
        public void Play(string stateName)
        {
            if (state == stateName) return;
            state = stateName;
            since = Time.time;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = (Time.time - since) * speed, state = state };
        }
        internal override void EngineDisable() { state = null; }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>Host extra: one line for each clip started, as logged.</summary>
        public readonly List<string> played = new List<string>();
        /// <summary>
        /// Unity's isPlaying turns false when the clip ends, but here it stays true until Stop is
        /// called. PlayOneShot leaves isPlaying unchanged.
        /// </summary>
        public void Play() { isPlaying = true; Report(clip.name); }
        public void PlayOneShot(AudioClip clip) { Report(clip.name + " (one shot)"); }
        public void Stop() { isPlaying = false; }
        void Report(string line) { played.Add(line); Debug.Log("audio: " + line); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture2D : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Host extra: registers an asset (a prefab is kept out of the scene) under a path.</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go) go.isPrefab = true;
            assets[path] = asset;
        }
        internal static void Clear() { assets.Clear(); }
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object o)) return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // When a .png file lies at the path, Load returns an empty Texture2D with only its
            // name set and no pixels. A .txt file gives a TextAsset holding the file's text.
            if (File.Exists(Path.ChangeExtension(file, ".png"))) return new Texture2D { name = Path.GetFileName(path) };
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
        }
    }

    /// <summary>In memory; written to FilePath (when the host names one) after each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data = new Dictionary<string, JsonElement>();
        static string file;
        public static string FilePath
        {
            get { return file; }
            set
            {
                file = value;
                data = file != null && File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
            }
        }
        static void Put(string key, object value) { data[key] = JsonSerializer.SerializeToElement(value); Save(); }
        static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(data)); }
        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (data.Remove(key)) Save(); }
        public static void DeleteAll() { data.Clear(); Save(); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>A real HTTP POST of the form's fields; done when the reply (or the error) is in.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        public string text { get; private set; }
        public string error { get; private set; }
        public WWW(string url, WWWForm form)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    string body = await r.Content.ReadAsStringAsync();
                    if (r.IsSuccessStatusCode) text = body; else error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
            });
        }
        public bool isDone { get { return task.IsCompleted; } }
        public void Dispose() { }
    }

    public static class GUI
    {
        /// <summary>True once, on the frame after the host pressed the button with this label.</summary>
        public static bool Button(Rect position, string text) { return Engine.guiNow.Remove(text); }
    }
}
