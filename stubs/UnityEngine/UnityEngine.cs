// Stand-in for the Unity engine, which is not rebuilt here: the members that src/ calls, and
// Engine, the host side of the loop (frames on a simulated clock, scenes built through a hook).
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
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var clone = ((GameObject)original).Clone();
            Engine.AwakeNew();
            return clone;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = (GameObject)Instantiate(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.live.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (activeSelf) foreach (var c in components.ToList()) Engine.Call(c, methodName, value);
        }

        internal GameObject Clone()
        {
            var clone = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            clone.transform.position = transform.position;
            clone.transform.rotation = transform.rotation;
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                var copy = (Component)c.Copy();
                copy.gameObject = clone;
                copy.awoken = copy.started = false;
                clone.components.Add(copy);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal object Copy() => MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        public Animation animation => gameObject.GetComponent<Animation>();
        public AudioSource audio => gameObject.GetComponent<AudioSource>();
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
    }

    public class Collider : Component { }

    public enum PlayMode { StopAll }

    public class Animation : Component
    {
        public void Play(string animation, PlayMode mode) => Debug.Log(gameObject.name + " plays animation " + animation);
    }

    public class AudioSource : Component
    {
        public void Play() => Debug.Log(gameObject.name + " plays its sound");
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    }

    public struct Quaternion { public float x, y, z, w; }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider thisCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation { internal bool isDone; }

    public static class Debug
    {
#if DEBUG
        public static bool isDebugBuild => true;
#else
        public static bool isDebugBuild => false;
#endif
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        public static Object Load(string path) =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab")) ? Engine.Prefab(path) : null;
    }

    /// <summary>Kept as lines "key=value" in a file beside the program.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => Read().TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation();
            Engine.loads.Enqueue((index, op));
            return op;
        }
    }

    /// <summary>The engine's loop, which the engine keeps to itself: the host builds scene N in
    /// BuildScene (no scene files here) and runs frames of simulated time with Run.</summary>
    public static class Engine
    {
        const int FrameMs = 20;
        public static Action<int> BuildScene;
        static long now;
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly Queue<(int, AsyncOperation)> loads = new Queue<(int, AsyncOperation)>();
        static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal Func<bool> ready;
        }

        public static IReadOnlyList<GameObject> Objects => live;

        /// <summary>An asset, outside the scene: it only lives through its clones.</summary>
        public static GameObject Prefab(string name)
        {
            var asset = new GameObject(name);
            live.Remove(asset);
            return asset;
        }

        /// <summary>Destroys every object and stops every coroutine and load.</summary>
        public static void Reset()
        {
            foreach (var g in live.ToList()) Destroy(g);
            routines.Clear();
            loads.Clear();
            now = 0;
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds * 1000 / FrameMs); frames > 0; frames--) Frame();
        }

        static void Frame()
        {
            now += FrameMs;
            AsyncOperation loaded = null;
            if (loads.Count > 0)
            {
                var (level, op) = loads.Dequeue();
                foreach (var g in live.ToList()) if (!g.keep) Destroy(g);
                Application.loadedLevel = level;
                BuildScene(level);
                AwakeNew();
                loaded = op;
            }
            foreach (var c in live.ToList().SelectMany(g => g.components.ToList()))
            {
                if (c.destroyed || !c.gameObject.activeSelf) continue;
                if (!c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
                if (!c.destroyed && c.gameObject.activeSelf) Call(c, "Update");
            }
            foreach (var r in routines.ToList()) if (r.ready()) Step(r);
            // What waits for the load goes on in the next frame.
            if (loaded != null) loaded.isDone = true;
        }

        internal static void AwakeNew()
        {
            foreach (var c in live.ToList().SelectMany(g => g.components.ToList()))
            {
                if (c.awoken || c.destroyed) continue;
                c.awoken = true;
                Call(c, "Awake");
            }
        }

        internal static void Destroy(GameObject g)
        {
            if (g.destroyed) return;
            g.destroyed = true;
            live.Remove(g);
            foreach (var c in g.components) c.destroyed = true;
            foreach (var child in live.Where(o => ReferenceEquals(o.transform.parent, g.transform)).ToList()) Destroy(child);
        }

        /// <summary>Runs a coroutine to its next yield, and sets when it goes on.</summary>
        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (r.owner.destroyed || !Logged(r.body.MoveNext)) return;
            var op = r.body.Current as AsyncOperation;
            long due = now + (r.body.Current is WaitForSeconds wait ? (long)Math.Round(wait.seconds * 1000) : 1);
            r.ready = () => op?.isDone ?? now >= due;
            routines.Add(r);
        }

        internal static void Call(Component c, string method, object arg = null)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Logged(() => m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null) == null);
        }

        // As the engine does, an exception in a script is logged and the frame goes on.
        static bool Logged(Func<bool> run)
        {
            try { return run(); }
            catch (Exception e) { Debug.Log(e); return false; }
        }
    }
}
