// Stand-in for the Unity engine (not Unity): Object, GameObject, Component, Behaviour, MonoBehaviour, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object x ? this == x : (o == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.MarkDontDestroy(target); }
        public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, true, new Pose(position, rotation));
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, false, null);
        }
    }

    internal class Pose
    {
        public Vector3 position; public Quaternion rotation;
        public Pose(Vector3 p, Quaternion r) { position = p; rotation = r; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool prefab, dontDestroy;
        internal bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = rect ? new RectTransform() : new Transform();
            Attach(tr);
            Engine.AddRoot(this);
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        /// <summary>
        /// Any string is accepted as a tag, and FindGameObjectsWithTag gives an empty array for a
        /// tag no object has; Unity throws for a tag that is not defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any number is kept here; Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (tr.parentTr == null || tr.parentTr.go.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (tr is RectTransform && Engine.Reporting(this)) Engine.Line((value ? "[show] " : "[hide] ") + Engine.PathOf(this));
            Engine.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(this, c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        // Active scene objects only; "a/b" matches the end of an object's path, "/a/b" the whole path.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects(false))
                if (Engine.PathMatches(go, name)) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects(false)) if (go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.tr; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }

        // Engine components copy their own state when cloned; a hook lets a type fix up after the copy.
        internal virtual void AfterClone() { }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (go != null) Engine.Refresh(go, this);
            }
        }
    }

    /// <summary>
    /// Only StartCoroutine(IEnumerator) is offered; Unity's MonoBehaviour also has StopCoroutine,
    /// StopAllCoroutines, Invoke and more.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always done in this stub, so a coroutine waiting on one resumes without waiting a frame;
        /// in Unity an operation such as a scene load finishes over later frames.
        /// </summary>
        public virtual bool isDone { get { return true; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Line("[log] " + (message == null ? "Null" : message.ToString())); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        /// <summary>
        /// The size changes at once and fullscreen is ignored; Unity applies a resolution change
        /// only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        static string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-stand-in");
        /// <summary>
        /// Unity's persistentDataPath is read-only; here it is a folder under the temp path that
        /// can be set, and setting it unloads PlayerPrefs.
        /// </summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set { dataPath = value; PlayerPrefs.Unload(); }
        }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Quit and OpenURL only print a line; Quit also sets Engine.quit, which ends Engine.Run
        /// early, and no browser is opened.
        /// </summary>
        public static void Quit() { Engine.Line("[quit]"); Engine.quit = true; }
        public static void OpenURL(string url) { Engine.Line("[url] " + url); }
    }

    public static class LayerMask
    {
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        public static int NameToLayer(string layerName)
        {
            int i;
            return layerName != null && layers.TryGetValue(layerName, out i) ? i : -1;
        }
    }
}
