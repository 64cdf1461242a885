// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// scripts and the example call, with just enough engine behaviour (scene, lifecycle, frames,
// coroutines, navigation, input, PlayerPrefs) for the scripts to run. Outward effects print a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // Like Unity, a destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T FindObjectOfType<T>() { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>()
        {
            // The result follows creation order in this stub, whereas Unity promises no order.
            return EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
        /// <summary>
        /// The cast throws for a component in this stub; Unity accepts a component and keeps its
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { ((GameObject)o).keep = true; }

        /// <summary>
        /// Destruction is immediate in this stub, whereas Unity finishes it after the current
        /// Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
            GameObject g = (GameObject)o;
            foreach (Transform child in g.transform.children.ToArray()) Destroy(child.gameObject);
            g.transform.SetParent(null);
            foreach (Component c2 in g.components) c2.destroyed = true;
            g.destroyed = g.transform.destroyed = true;
            EngineHost.objects.Remove(g);
        }

        /// <summary>Copies a GameObject with its children and components; references to its own parts point into the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Copy(source, null, map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
            copy.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, active = parent != null && source.active };
            g.transform.position = source.transform.position;
            g.transform.rotation = source.transform.rotation;
            g.transform.SetParent(parent);
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components)
            {
                // MemberwiseClone copies every field shallowly, so arrays and lists are shared
                // with the original; Unity copies only serialized fields, and copies their arrays.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = g;
                if (clone is MonoBehaviour m) m.awoken = m.started = false;
                g.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, keep;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            EngineHost.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Activate();
        }

        // Awake once, then OnEnable, for each component, then down the children that are active.
        void Activate()
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray()) m.Enable();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.Activate();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour m) m.Enable();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        /// <summary>
        /// Inactive children are searched here, whereas Unity's default skips components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>
        /// This includes inactive children too, unlike Unity's default.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>
        /// An undefined tag just finds nothing here, whereas Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return EngineHost.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Enable()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled) Call("OnEnable");
        }

        // Lifecycle and Invoke'd methods are private or public; they are found by name, as Unity does.
        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { EngineHost.coroutines.RemoveAll(c => c.routine == routine); }
        public void Invoke(string method, float delay) { StartCoroutine(Delayed(method, delay)); }
        IEnumerator Delayed(string method, float delay)
        {
            yield return new WaitForSeconds(delay);
            Call(method);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;

        internal void Step()
        {
            frame = EngineHost.frame;
            if (!routine.MoveNext()) { EngineHost.coroutines.Remove(this); return; }
            resumeAt = EngineHost.time + (routine.Current is WaitForSeconds w ? w.seconds : 0f);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The host's side of the engine: the scene's objects, and frames run at a fixed step.</summary>
    public static class EngineHost
    {
        public const float step = 0.05f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static float time;
        internal static int frame;
        internal static KeyCode? pressed;

        public static void Clear()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) Object.Destroy(g);
            coroutines.Clear();
        }

        public static void Press(KeyCode key) { pressed = key; Frame(); }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.001f; t += step) Frame();
        }

        // Start once before the first Update, Update while active and enabled, then coroutines and agents.
        public static void Frame()
        {
            frame++;
            time += step;
            Time.deltaTime = step;
            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.enabled).ToArray();
            foreach (MonoBehaviour m in live)
                if (!m.started && !m.destroyed) { m.started = true; m.Call("Start"); }
            foreach (MonoBehaviour m in live)
                if (!m.destroyed && m.enabled && m.gameObject.activeInHierarchy) m.Call("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.frame < frame && c.resumeAt <= time + 0.001f && coroutines.Contains(c)) c.Step();
            }
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>()) agent.Move(step);
            pressed = null;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation.eulerAngles = value; } }
        public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        // Positions are kept in world space, so worldPositionStays changes nothing here.
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1f);
                return v;
            }
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp01(float f) { return Math.Clamp(f, 0f, 1f); }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode { C }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.pressed == key; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T otherwise) { return prefs.TryGetValue(key, out object v) && v is T t ? t : otherwise; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static string GetString(string key) { return Get(key, ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>
        /// This is a fixed value, whereas Unity reports the built application's identifier.
        /// </summary>
        public static string bundleIdentifier = "com.example.game";
        /// <summary>
        /// This only prints; unlike Unity, no scene is loaded.
        /// </summary>
        public static void LoadLevel(int index) { Debug.Log("[scene] loads scene " + index + " (the leaderboard, outside this program)"); }
        public static void OpenURL(string url) { Debug.Log("[browser] opens " + url); }
    }

    public class HideInInspector : Attribute { }

    /// <summary>Flat open ground at height 0: the nearest point of the nav mesh is right below or above.</summary>
    public static class NavMesh
    {
        /// <summary>
        /// This always succeeds and ignores maxDistance and areaMask; Unity returns false when no
        /// mesh point lies within range.
        /// </summary>
        public static bool SamplePosition(Vector3 source, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(source.x, 0f, source.z) };
            return true;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public class NavMeshPath { }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8f;
        public bool updateRotation;
        public NavMeshPath path = new NavMeshPath();
        Vector3? destination;

        /// <summary>
        /// No path is computed: Move walks a straight line at a constant speed and ignores
        /// acceleration, unlike Unity's agent.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public float remainingDistance { get { return destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0f; } }

        internal void Move(float seconds)
        {
            float left = remainingDistance, stride = speed * seconds;
            if (!enabled || left <= 0f) return;
            transform.position = left <= stride ? destination.Value : transform.position + (destination.Value - transform.position) * (stride / left);
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public string playing { get; private set; }
        public void CrossFade(string animation) { playing = animation; }
        public bool IsPlaying(string animation) { return playing == animation; }
        /// <summary>
        /// This returns a new clip for any name, whereas Unity returns null for a clip the
        /// component lacks.
        /// </summary>
        public AnimationClip GetClip(string animation) { return new AnimationClip { name = animation }; }
    }

    public class AnimationClip : Object { }
    public class AudioClip : Object { }
    public class Material : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public void PlayOneShot(AudioClip sound) { Debug.Log("[sound] " + sound.name); }
        public void Play() { isPlaying = true; Debug.Log("[music] " + clip.name + " plays"); }
        public void Stop() { isPlaying = false; Debug.Log("[music] " + clip.name + " stops"); }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material[] materials;
    }
}
