// Stand-in for the Unity engine: the frame loop, time and keys, driven by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: building prefabs, stepping frames, starting over.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>
        /// A prefab: its objects stay out of the scene, and only its copies wake and run.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// <summary>
        /// One frame: Start where due, FixedUpdate and physics, Update, coroutines, LateUpdate, then
        /// the pending destroys.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.clock += Time.deltaTime;
            Time.frameCount++;

            List<MonoBehaviour> due;
            while ((due = Behaviours().Where(b => b.awoken && !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in due)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            if (Time.deltaTime > 0)
            {
                CallAll("FixedUpdate");
                Physics2D.Simulate(Time.deltaTime);
            }
            CallAll("Update");
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (Coroutine routine in b.routines.ToList())
                {
                    if (b.routines.Contains(routine) && b && b.gameObject.Live && !routine.Step()) b.routines.Remove(routine);
                }
            }
            CallAll("LateUpdate");
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
            Input.previous = new HashSet<KeyCode>(Input.held);
        }

        /// <summary>
        /// Ends everything: objects, prefabs, time, keys, sounds and prefs.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            pendingDestroy.Clear();
            Time.clock = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.held.Clear();
            Input.previous.Clear();
            AudioSource.played.Clear();
            PlayerPrefs.DeleteAll();
            Physics2D.touching.Clear();
        }

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => g.Live).ToList();

        static IEnumerable<MonoBehaviour> Behaviours() => LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void CallAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b && b.started && b.gameObject.Live) Call(b, message);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var g = (GameObject)obj;
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            g.transform.parent?.children.Remove(g.transform);
            g.destroyed = true;
            objects.Remove(g);
        }

        // Awake and OnEnable for the scripts that have just come into the scene.
        internal static void Wake(GameObject g)
        {
            if (!g.Live) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Awaken(b);
            foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            Call(b, "OnEnable");
        }

        /// <summary>
        /// Messages are found by name, public or private, on the script's class or its bases.
        /// </summary>
        internal static bool Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                messages[key] = method;
            }
            if (method == null) return false;
            try
            {
                method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }

    public static class Time
    {
        internal static double clock;

        public static float deltaTime { get; internal set; }
        public static float time => (float)clock;
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        LeftArrow,
        RightArrow,
        Z,
        X,
        C
    }

    /// <summary>
    /// Keys the host holds down; a key goes down or up on the frame the held set changes.
    /// </summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> previous = new HashSet<KeyCode>();

        public static void Hold(params KeyCode[] keys)
        {
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && previous.Contains(key);
    }
}
