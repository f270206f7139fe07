// A plain stand-in for the Unity engine, not the engine itself: only the members that src/ and the host
// part call. It keeps a scene of named objects with components and runs one frame when the host asks:
// Start and Update, coroutines, sphere contacts, deferred destroys and scene loads. It draws, plays and
// simulates nothing: no renderer, no sound device, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("UfoCatcher.Tests")]

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        // False for null and for a destroyed object, as in Unity.
        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        public static void Destroy(Object o) {
            if ((object)o == null) return;
            // Marks the object at once, so it tests false from here on. Unity keeps a destroyed
            // object alive until the end of the frame; here only its removal from the engine's
            // lists waits that long.
            o.destroyed = true;
            GameObject g = o as GameObject;
            if ((object)g == null) return;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform) Destroy(child.gameObject);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject g = Copy((GameObject)original, null);
            g.name += "(Clone)";
            // Always activates the copy. In Unity a copy keeps the original's active state, so an
            // inactive template yields an inactive copy.
            g.SetActive(true);
            g.transform.position = position;
            g.transform.rotation = rotation;
            return g;
        }

        static GameObject Copy(GameObject original, Transform parent) {
            GameObject g = new GameObject(original.name) { tag = original.tag };
            g.SetActive(original.activeSelf);
            Transform t = g.transform, from = original.transform;
            t.parent = parent;
            t.localPosition = from.localPosition;
            t.eulerAngles = from.eulerAngles;
            t.localScale = from.localScale;
            t.rotation = from.rotation;
            foreach (Component c in original.components) g.Attach(c.Clone());
            foreach (Transform child in from) Copy(child.gameObject, t);
            return g;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) {
            this.name = name;
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { activeSelf = value; }

        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T();
            Attach(c);
            return c;
        }

        /// <summary>
        /// Only queues the behaviour for Start on its next frame; Awake and OnEnable are never
        /// called. Unity calls them inside AddComponent on an active object.
        /// </summary>
        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b != null) {
                b.started = false;
                Engine.behaviours.Add(b);
            }
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        // Calls the method, whatever its access, on each MonoBehaviour here; no receiver is no error.
        public void SendMessage(string methodName, object value = null) {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public void StartCoroutine(string methodName) {
            Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, null));
        }
    }

    // Positions only: a child's position is its parent's plus its localPosition, with no rotation or scale.
    public class Transform : Component, IEnumerable {
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        /// <summary>
        /// Matches a direct child's name only. Unity's lookup also accepts a slash-separated path
        /// to a deeper child.
        /// </summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

        // Turns x and y so that the z axis points at the target; a positive x looks down, as in Unity.
        public void LookAt(Vector3 target) {
            Vector3 d = target - position;
            double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), eulerAngles.z);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class Camera : Behaviour { }
    public class Light : Behaviour { }
    public class MeshRenderer : Behaviour { }

    // A named blank placeholder: there is no sound.
    public class AudioClip : Object {
        public AudioClip(string name) { this.name = name; }
    }

    // Plays nothing: a sound device is not stood in for.
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool loop;
        public void Play() { }
        public void Stop() { }
    }

    // Holds its values; nothing is simulated.
    public class Rigidbody : Component {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
    }

    // A sphere of the stand-in's own radius at the object's position.
    public class Collider : Component {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Collision {
        public GameObject gameObject;
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }

        public static float Distance(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public static class Mathf {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        /// <summary>
        /// Same as Unity for t of zero or more. For negative t the C# remainder stays negative:
        /// -0.5 with length 1 gives -0.5 here but 0.5 in Unity.
        /// </summary>
        public static float PingPong(float t, float length) { return length - Math.Abs(t % (2 * length) - length); }

        public static float LerpAngle(float a, float b, float t) {
            float delta = ((b - a) % 360 + 360) % 360;
            if (delta > 180) delta -= 360;
            return a + delta * Math.Clamp(t, 0, 1);
        }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// Never returns max, since NextDouble stays below 1. Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// A fixed clock of 60 frames a second, counted from frameCount, unlike Unity's measured
        /// time. For example, 90 frames are exactly 1.5 seconds.
        /// </summary>
        public static float time { get { return frameCount / 60f; } }
        public static float deltaTime { get { return 1 / 60f; } }
    }

    // True for the names that the host pressed for this frame.
    public static class Input {
        internal static HashSet<string> down = new HashSet<string>();
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        public static bool anyKey { get { return down.Count > 0; } }
    }

    public static class Application {
        public static bool isPlaying { get; private set; } = true;
        /// <summary>
        /// Only clears isPlaying, which ends the host's loop. Unity closes the running player
        /// instead.
        /// </summary>
        public static void Quit() { isPlaying = false; }
    }

    // The stand-in's own frame loop, which the host drives in Unity's place.
    public static class Engine {
        class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> triggered = new HashSet<(Collider, Collider)>();
        static int pendingScene = -1;
        static bool inFrame;

        public static void Frame(params string[] keys) {
            inFrame = true;
            try {
                Run(keys);
            } finally {
                inFrame = false;
            }
            LoadPending();
        }

        static void Run(string[] keys) {
            Input.down = new HashSet<string>(keys);
            Time.frameCount++;
            List<MonoBehaviour> live = behaviours.Where(Runs).ToList();
            foreach (MonoBehaviour b in live) {
                if (!b.started && Runs(b)) {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in live) if (Runs(b)) Call(b, "Update", null);
            foreach (Routine r in routines.ToList()) {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < Time.frameCount && Time.time >= r.until - 0.001f && !Advance(r)) routines.Remove(r);
            }
            Contacts();
            foreach (GameObject gone in objects.Where(g => g.destroyed)) gone.transform.parent = null;
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            foreach (GameObject g in objects) g.components.RemoveAll(c => c.destroyed);
            Input.down.Clear();
        }

        static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        internal static object Call(MonoBehaviour b, string method, object value) {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Runs to the first yield at once; a WaitForSeconds goes on once its time has passed, anything else next frame.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        static bool Advance(Routine r) {
            if (!r.body.MoveNext()) return false;
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.until = wait == null ? 0 : Time.time + wait.seconds;
            r.frame = Time.frameCount;
            return true;
        }

        // Overlapping spheres: with a trigger, both get OnTriggerEnter on the first frame; else OnCollisionStay each frame.
        static void Contacts() {
            // Contacts fire without any Rigidbody, which Unity needs on at least one side. No
            // OnTriggerStay, OnTriggerExit or OnCollisionEnter is ever sent.
            List<Collider> colliders = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    if (a.isTrigger || b.isTrigger) {
                        now.Add((a, b));
                        if (triggered.Contains((a, b))) continue;
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    } else {
                        a.gameObject.SendMessage("OnCollisionStay", new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionStay", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            triggered = now;
        }

        // Loads now between frames, else at the end of the frame: every scene object goes and the builder runs again.
        internal static void Load(int scene) {
            pendingScene = scene;
            if (!inFrame) LoadPending();
        }

        static void LoadPending() {
            if (pendingScene < 0) return;
            int scene = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in objects) Object.Destroy(g);
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            triggered.Clear();
            SceneManagement.SceneManager.scenes[scene]();
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // The stand-in's own: the builder of each scene, which the host registers.
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static void LoadScene(int sceneBuildIndex) { Engine.Load(sceneBuildIndex); }
    }
}
