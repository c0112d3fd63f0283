// Stand-in for the Unity engine: objects, components, scripts, their messages and copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed => destroyed;

        // A destroyed object equals null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.IsDestroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj)
        {
            if (obj) Engine.pendingDestroy.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.LiveObjects().SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>
        /// Copies the object with its children and components. Fields pointing into the original's
        /// hierarchy point at the copy's part; Awake and OnEnable run at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.active;
            copy.transform.Place(parent, source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // Public fields are what the inspector would save; [Serializable] classes, arrays and lists
        // are copied by value.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!f.IsInitOnly && f.DeclaringType != typeof(Object)) f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            // Any other class without [Serializable], or a system type such as a dictionary, is
            // handed over as the very instance the original holds; Unity does not serialize such
            // fields, so its copy keeps the value the new component starts with.
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(object).Assembly) return value;
            object newObject = RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, newObject, map);
            return newObject;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // In the running scene: active, not destroyed and not part of a prefab.
        internal bool Live
        {
            get
            {
                Transform root = transform;
                while (root.parent != null) root = root.parent;
                return activeInHierarchy && !destroyed && !root.gameObject.asset;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Deactivating only drops the coroutines of every script on the object and its
            // children; no OnDisable is sent, unlike Unity.
            if (value) Engine.Wake(this);
            else foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>()) b.routines.Clear();
        }

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            if (c is MonoBehaviour b && Live) Engine.Awaken(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive objects are searched too, while Unity's GetComponentInParent without
        /// includeInactive matches only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal IEnumerable<T> GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>()));

        /// <summary>
        /// Calls the method of that name, public or private, on each script of this object: how
        /// animation events reach the scripts.
        /// </summary>
        public void SendMessage(string methodName) => Send(methodName, new object[0], true);

        public void SendMessage(string methodName, object value) => Send(methodName, new[] { value }, true);

        internal bool Send(string methodName, object[] args, bool requireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                received |= Engine.Call(b, methodName, args);
            }
            // Unity logs an error when a message that requires a receiver finds no method; here it
            // throws MissingMethodException instead.
            if (!received && requireReceiver) throw new MissingMethodException(name, methodName);
            return received;
        }

        public static GameObject Find(string name) => Engine.LiveObjects().FirstOrDefault(g => g.name == name);

        /// <summary>
        /// A tag that is not defined gives null or an empty array here, while Unity throws for a
        /// tag missing from its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.LiveObjects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;

        internal override bool IsDestroyed => destroyed || owner.destroyed;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine to its first yield now, then on from the frame loop.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            if (coroutine.Advance()) routines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        int frame;
        double resumeAt;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        // False once the routine has ended. WaitForSeconds counts scaled time, and null waits a frame.
        internal bool Step() => frame == Time.frameCount || Time.clock < resumeAt - 1e-6 || Advance();

        internal bool Advance()
        {
            if (!routine.MoveNext()) return false;
            frame = Time.frameCount;
            // Only WaitForSeconds sets a resume time: any other yielded value, a nested
            // IEnumerator or Coroutine included, waits one frame, whereas Unity waits for a nested
            // routine to finish.
            resumeAt = routine.Current is WaitForSeconds wait ? Time.clock + wait.seconds : 0;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct AnimatorStateInfo
    {
    }

    /// <summary>
    /// A state's script. There is no controller asset: the host enters and leaves the states.
    /// </summary>
    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
