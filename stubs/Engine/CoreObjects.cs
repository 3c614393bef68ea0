// Stand-in for Unity's Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, ScriptableObject
// and AudioSource (engine not available here). The frame loop behind them is in CoreHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }

        // Unity's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other == null ? destroyed : other is Object o && this == o; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>A deep copy of original's hierarchy (see EngineHost.Clone); a copied component's copy for a component.</summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original); }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) { EngineHost.ScheduleDestroy(obj); }

        /// <summary>Moves a root object (or a root component's object) out of every scene, so no unload destroys it.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null && go.transform.parent == null)
                go.sceneData = EngineHost.Persistent;
        }

        public static Object FindObjectOfType(Type type) { return EngineHost.ActiveComponents(type).FirstOrDefault(); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        internal SceneManagement.SceneData sceneData; // meaningful on root objects only
        readonly Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            if (register)
                EngineHost.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (self == value)
                return;
            self = value;
            // Awake/OnEnable or OnDisable (and the end of coroutines) for the whole subtree, parents first.
            EngineHost.Refresh(this);
        }

        /// <summary>An active object by name (the game never passes a path).</summary>
        public static GameObject Find(string name)
        {
            // a name, or a path: the last parts are the object's and its parents' names ("/a/b" starts at a root)
            string[] parts = name.Split('/');
            return EngineHost.Objects().FirstOrDefault(go => go.activeInHierarchy && Matches(go.transform, parts));
        }

        static bool Matches(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (parts[i].Length == 0)
                    return t == null;
                if (t == null || t.name != parts[i])
                    return false;
            }
            return true;
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            EngineHost.Register(c);
            if (c is Behaviour b && activeInHierarchy)
                EngineHost.Sync(b); // Awake and OnEnable at once on an active object
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>This object and its children depth first; nothing under an inactive object.</summary>
        IEnumerable<Component> InChildren(Type type)
        {
            if (!activeInHierarchy)
                yield break;
            foreach (Component c in GetComponents(type))
                yield return c;
            foreach (Transform child in _transform.children.ToArray())
                foreach (Component c in child.gameObject.InChildren(type))
                    yield return c;
        }
        public T GetComponentInChildren<T>() { return InChildren(typeof(T)).Cast<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return InChildren(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>This object or the nearest parent that has one; inactive objects are passed over.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(typeof(T)) : null;
                if (c != null)
                    return (T)(object)c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }

        void SendMessage(string methodName, object value, SendMessageOptions options, bool hasArg)
        {
            // Messages reach only active objects, every MonoBehaviour on them (disabled ones too).
            if (!EngineHost.Dispatch(this, methodName, value, hasArg) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
                EngineHost.Report("error", "SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
    }

    /// <summary>Local position and scale only: nothing in the game reads world space.</summary>
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>worldPositionStays makes no difference here, as there is no world space.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent)
                return;
            bool wasActive = go.activeInHierarchy;
            SceneManagement.SceneData scene = EngineHost.SceneOf(go);
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (p == null)
                go.sceneData = scene; // a detached object stays in its scene
            if (wasActive != go.activeInHierarchy)
                EngineHost.Refresh(go);
        }

        /// <summary>A child by name, or a path of names ("a/b"); inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true;               // the enabled flag
        internal bool awoken, started, enabledCalled;
        internal MethodInfo update, lateUpdate;  // found once, called every frame

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                EngineHost.Sync(this); // OnEnable/OnDisable when active
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs at once to the first yield, then on from the frame loop; ends with the object's deactivation.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            var method = EngineHost.FindMethod(GetType(), methodName, 0);
            var routine = method == null ? null : method.Invoke(this, null) as IEnumerator;
            if (routine == null)
            {
                EngineHost.Report("error", "Coroutine '" + methodName + "' couldn't be started! (" + name + ")");
                return null;
            }
            return EngineHost.StartRoutine(this, routine, methodName);
        }

        /// <summary>Stops only the coroutines started by this name.</summary>
        public void StopCoroutine(string methodName) { EngineHost.StopRoutines(c => c.owner == this && c.method == methodName); }
        public void StopAllCoroutines() { EngineHost.StopRoutines(c => c.owner == this); }

        /// <summary>Calls the method (any visibility) after time seconds of game time, even if the object is inactive.</summary>
        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }
    }

    /// <summary>No sound device: the audio toolkit stand-in records what plays; the game only sets loop.</summary>
    public class AudioSource : Behaviour
    {
        public bool loop { get; set; }
    }
}
