// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): the members the game's scripts call, with Unity's life cycle driven by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return id; }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return EngineHost.Clone(original, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = EngineHost.Clone(original, null);
            Transform t = EngineHost.TransformOf(copy);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent) { return EngineHost.Clone(original, parent); }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineHost.Clone(original, parent); }

        public static void Destroy(Object obj) { EngineHost.Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { EngineHost.Destroy(obj, t); }

        public static void DestroyObject(Object obj) { EngineHost.Destroy(obj, 0f); }

        public static void DestroyObject(Object obj, float t) { EngineHost.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = EngineHost.TransformOf(target);
            // A non-root object marks its whole root here; in Unity, DontDestroyOnLoad only works
            // on root objects and warns otherwise.
            if (t != null) t.root.gameObject.keptOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.ActiveComponents(typeof(T)).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineHost.ActiveComponents(typeof(T)).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset;
        internal bool keptOnLoad;
        readonly Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.holder = this;
            this.components.Add(ownTransform);
            EngineHost.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeFlag) return false;
                Transform p = ownTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.holder = this;
            components.Add(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (go.destroyed || (!includeInactive && !go.activeFlag)) return;
            found.AddRange(go.components.Where(c => !c.destroyed && c is T).Cast<T>());
            foreach (Transform child in go.ownTransform.children.ToArray()) Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored in this stub, so a missing receiver passes silently
            // even with RequireReceiver, unlike Unity, which logs an error when no component has
            // the method.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) EngineHost.CallByName(c, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            // The leading slash is trimmed, so "/A/B" matches a B under an A at any depth here; in
            // Unity a leading slash limits the search to A at the root.
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineHost.Objects)
            {
                if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == path[i];
                }
                if (match) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws a UnityException for an undefined tag.
            return EngineHost.Objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject holder;

        public GameObject gameObject { get { return holder; } }
        public Transform transform { get { return holder == null ? null : holder.transform; } }
        public override string name { get { return holder.name; } set { holder.name = value; } }
        public string tag { get { return holder.tag; } set { holder.tag = value; } }

        public T GetComponent<T>() { return holder.GetComponent<T>(); }
        public Component GetComponent(Type type) { return holder.GetComponent(type); }
        public Component GetComponent(string type) { return holder.GetComponent(type); }
        public T[] GetComponents<T>() { return holder.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return holder.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return holder.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return holder.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return holder.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return holder.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { holder.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { holder.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { holder.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                EngineHost.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && holder != null && holder.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<EngineHost.Invocation> invokes = new List<EngineHost.Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = EngineHost.CallByName(this, methodName, value) as IEnumerator;
            if (routine == null) return null;
            Coroutine c = EngineHost.StartCoroutine(this, routine);
            if (c != null) c.methodName = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, c => c.routine == routine); }

        public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }

        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.methodName == methodName); }

        public void Invoke(string methodName, float time) { invokes.Add(new EngineHost.Invocation(methodName, time, -1f)); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new EngineHost.Invocation(methodName, time, repeatRate)); }

        public static void print(object message) { EngineHost.Print(message == null ? "Null" : message.ToString()); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour behaviour;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitFor;
        internal int waitFrame;
        internal float waitUntil;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps from 0 to 1 here; Unity reports intermediate values while the operation
        /// runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset { get { return loaded; } }
    }
}
