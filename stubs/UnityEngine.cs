// Stand-in for the Unity engine (namespace UnityEngine): only the members that the scripts call,
// written from their callers, plus Engine, the frame loop that the host drives. It does the
// engine's work in plain form: objects and components, messages, cloning, transforms, coroutines,
// time, input, PlayerPrefs kept in a file, scene loads, and simple 2D physics with triggers.
// Nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        public string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Clone(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) Engine.CopyFields(c, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return (T)map[original];
        }

        // Carried out at the end of the frame in which the delay runs out, children included.
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Time.time + t));
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool self = true, asset;
        internal readonly List<Component> parts = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.roots.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            parts.Add(c);
        }

        public bool activeSelf => self;
        public bool active => activeInHierarchy;
        public bool activeInHierarchy =>
            self && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            if (was == activeInHierarchy) return;
            if (value) Engine.Wake(this);
            else Engine.Sleep(this);
        }

        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (c is MonoBehaviour b) Engine.WakeOne(b);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Scene().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, null, routine);

        public void StartCoroutine(string methodName, object value = null) =>
            Engine.Run(this, methodName, (IEnumerator)Engine.Call(this, methodName, value));

        public void StopCoroutine(string methodName)
        {
            foreach (var r in Engine.routines)
                if (r.owner == this && r.name == methodName) r.done = true;
        }
    }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> kids = new List<Transform>();
        Vector3 local;
        float turn;

        internal float angle => (up == null ? 0 : up.angle) + turn;

        public Vector3 localPosition { get => local; set => local = value; }

        public Vector3 position
        {
            get => up == null ? local : up.position + Turn(local, up.angle);
            set => local = up == null ? value : Turn(value - up.position, -up.angle);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, angle);
            set => turn = value.z - (up == null ? 0 : up.angle);
        }

        // Keeps the world position and turn, as the engine does.
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 at = position;
                float a = angle;
                Link(value);
                position = at;
                turn = a - (up == null ? 0 : up.angle);
            }
        }

        internal void Link(Transform value)
        {
            if (up == null) Engine.roots.Remove(gameObject); else up.kids.Remove(this);
            up = value;
            if (up == null) Engine.roots.Add(gameObject); else up.kids.Add(this);
        }

        internal void CopyPlace(Transform from)
        {
            local = from.local;
            turn = from.turn;
        }

        public Transform GetChild(int index) => kids[index];

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) => position += Turn(translation, angle);

        /// <summary>
        /// Only the z part turns; x and y are ignored, unlike Unity.
        /// </summary>
        public void Rotate(Vector3 eulers) => turn += eulers.z;

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public struct Quaternion
    {
        internal float z;
        /// <summary>
        /// Only z is kept; Unity's Euler also turns about x and y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        static byte Byte(float f) => (byte)Math.Round(Math.Clamp(f, 0, 1) * 255);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        internal static double time, realtime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The host sets the pointer for each frame.
    public static class Input
    {
        internal static bool down, up;
        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size; Unity reports the real screen or window.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Random
    {
        static System.Random source = new System.Random();
        public static void InitState(int seed) => source = new System.Random(seed);
        // The int maximum is excluded, the float one included.
        public static int Range(int min, int max) => max > min ? source.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    // Kept in a plain key=value file, written on every change.
    public static class PlayerPrefs
    {
        static string path = "playerprefs.txt";
        static Dictionary<string, int> keys;

        internal static void Open(string file)
        {
            path = file;
            keys = File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        static Dictionary<string, int> Keys
        {
            get
            {
                if (keys == null) Open(path);
                return keys;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Keys.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Keys[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Keys.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(path, keys.Select(p => p.Key + "=" + p.Value));
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = OperatingSystem.IsWindows()
            ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        // The current scene goes and the registered one is built at the end of the frame.
        public static void LoadLevel(int index) => Engine.next = index;
    }

    public class Camera : Behaviour
    {
        public static Camera main =>
            Engine.Scene().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing here; Unity sets the named trigger parameter.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool simulated = true;
        public RigidbodyType2D bodyType;

        // The mass is 1, so an impulse adds itself to the velocity.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    // Stands upright: its turn is not taken into account.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    internal class Routine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator body;
        internal double until;
        internal bool realtime, done;
    }

    // The engine's part: the scene, messages, the frame.
    internal static class Engine
    {
        internal const float Step = 1f / 60;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(GameObject go, double at)> destroys = new List<(GameObject, double)>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int? next;
        static bool loading;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Scene() => roots.ToList().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.kids.ToList().SelectMany(k => Tree(k.gameObject)));

        // A prefab: kept out of the scene, so it neither wakes nor runs.
        internal static void Asset(GameObject g)
        {
            roots.Remove(g);
            g.asset = true;
        }

        internal static void Load(int index)
        {
            next = null;
            foreach (var g in roots.ToList()) Kill(g);
            routines.Clear();
            destroys.Clear();
            touching.Clear();
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            foreach (var g in roots.ToList()) Wake(g);
        }

        // Awake and OnEnable, in hierarchy order, for an object that has just become active.
        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (var b in g.parts.OfType<MonoBehaviour>().ToList()) WakeOne(b);
            foreach (var k in g.transform.kids.ToList()) Wake(k.gameObject);
        }

        internal static void WakeOne(MonoBehaviour b)
        {
            if (loading || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.on && b.gameObject.activeInHierarchy)
            {
                b.on = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Sleep(GameObject g)
        {
            foreach (var b in g.parts.OfType<MonoBehaviour>().Where(b => b.on).ToList())
            {
                b.on = false;
                foreach (var r in routines) if (r.owner == b) r.done = true;
                Send(b, "OnDisable");
            }
            foreach (var k in g.transform.kids.ToList()) Sleep(k.gameObject);
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            Sleep(g);
            foreach (var d in Tree(g).ToList())
            {
                foreach (var b in d.parts.OfType<MonoBehaviour>().Where(b => b.awoken)) Send(b, "OnDestroy");
                d.destroyed = true;
                foreach (var c in d.parts) c.destroyed = true;
            }
            var t = g.transform;
            if (t.parent == null) roots.Remove(g); else t.parent.kids.Remove(t);
        }

        internal static GameObject Clone(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(from.name) { tag = from.tag, self = from.self };
            map[from] = g;
            map[from.transform] = g.transform;
            if (parent != null) g.transform.Link(parent);
            g.transform.CopyPlace(from.transform);
            foreach (var c in from.parts.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                g.Attach(copy);
                map[c] = copy;
            }
            foreach (var k in from.transform.kids) Clone(k.gameObject, g.transform, map);
            return g;
        }

        // The engine's own components keep all their state; a script keeps its public fields, and
        // its private ones start from their initial values.
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Namespace?.StartsWith("UnityEngine") == true;
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (engine ? BindingFlags.NonPublic : 0);
                foreach (var f in t.GetFields(flags)) f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        // References into the original point at their copies in the clone.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array a)
            {
                var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                return array;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        internal static object Call(MonoBehaviour b, string name, object value)
        {
            var m = Find(b.GetType(), name);
            return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        // A message found by name at any access level; what it throws is printed and the frame goes on.
        internal static void Send(MonoBehaviour b, string message, object value = null)
        {
            if (Find(b.GetType(), message) == null) return;
            try { Call(b, message, value); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        internal static void Log(Exception e) =>
            Console.WriteLine($"{e.GetType().Name}: {e.Message}\n  {e.StackTrace?.Split('\n')[0].Trim()}");

        internal static void Run(MonoBehaviour owner, string name, IEnumerator body)
        {
            var r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    r.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                r.done = true;
                Log(e);
                return;
            }
            var wait = r.body.Current;
            r.realtime = wait is WaitForSecondsRealtime;
            r.until = wait is WaitForSeconds w ? Time.time + w.seconds
                : wait is WaitForSecondsRealtime q ? Time.realtime + q.seconds : 0;
        }

        // One frame: physics and triggers, Start, Update, coroutines, LateUpdate, destroys, a scene
        // load; true when it loaded a scene.
        internal static bool Frame()
        {
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtime += Step;
            // Physics steps once per frame with deltaTime and never reads fixedDeltaTime, while
            // Unity steps at that fixed interval.
            Physics();
            foreach (var b in Live()) if (!b.started && b.on)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in Live()) if (b.started && b.on) Send(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.done || r.owner.destroyed || !r.owner.on) r.done = true;
                else if ((r.realtime ? Time.realtime : Time.time) >= r.until - 1e-6) Advance(r);
            }
            routines.RemoveAll(r => r.done);
            foreach (var b in Live()) if (b.started && b.on) Send(b, "LateUpdate");
            foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-6).ToList())
            {
                destroys.Remove(d);
                Kill(d.go);
            }
            if (!(next is int index)) return false;
            Load(index);
            return true;
        }

        static List<MonoBehaviour> Live() => Scene().SelectMany(g => g.parts).OfType<MonoBehaviour>().Where(b => b.on).ToList();

        static void Physics()
        {
            var parts = Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.parts).ToList();
            foreach (var rb in parts.OfType<Rigidbody2D>().Where(rb => rb.simulated && rb.bodyType == RigidbodyType2D.Dynamic))
            {
                rb.velocity += new Vector2(0, -9.81f * rb.gravityScale * Time.deltaTime);
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }
            var colliders = parts.OfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders)
            {
                var body = Body(a);
                if (body == null || !body.simulated) continue;
                foreach (var b in colliders)
                {
                    var other = Body(b);
                    bool moving = other != null && other.simulated;
                    if (other != body && !(moving && b.id < a.id) && Overlap(a, b)) now.Add((a, b));
                }
            }
            var fresh = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            // Every overlap counts as a trigger and bodies are never pushed apart, where Unity
            // does so only for colliders marked as triggers. OnTriggerStay2D and OnTriggerExit2D
            // are never sent.
            foreach (var (a, b) in fresh)
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        static Rigidbody2D Body(Collider2D c)
        {
            for (var t = c.transform; t != null; t = t.parent)
            {
                var rb = t.gameObject.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }

        static void Trigger(Collider2D to, Collider2D other)
        {
            foreach (var b in to.gameObject.parts.OfType<MonoBehaviour>().ToList())
                if (b.on && !other.destroyed) Send(b, "OnTriggerEnter2D", other);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 pa = a.transform.position, pb = b.transform.position;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return (pa - pb).magnitude < ca.radius + cb.radius;
            var box = a as BoxCollider2D ?? (BoxCollider2D)b;
            var round = (CircleCollider2D)(box == a ? b : a);
            Vector2 centre = box.transform.position, p = round.transform.position, half = box.size / 2;
            var near = new Vector2(Math.Clamp(p.x, centre.x - half.x, centre.x + half.x), Math.Clamp(p.y, centre.y - half.y, centre.y + half.y));
            return (p - near).magnitude < round.radius;
        }
    }
}
