// Stand-in for the Unity engine (not Unity): the player loop, scenes, prefabs, Destroy/Instantiate and text output (driver API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
        internal Coroutine() { }
    }

    // The driver: runs frames, loads scenes and prints what the game shows.
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        public static float fixedDeltaTime = 0.02f;
        public static bool quit;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static string pendingScene;
        internal static string activeScene;
        static bool loading;
        static int suspend;
        static double now;

        // ---- driver API ----

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Loads now: destroys every scene root not kept by DontDestroyOnLoad, runs the builder,
        // then Awake/OnEnable for everything active.
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject r in roots.ToArray())
                if (!r.prefab && !r.dontDestroy) DestroyNow(r);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            Line("[scene] " + name);
            activeScene = name;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject r in roots.ToArray())
                if (!r.prefab && !r.destroyed) Refresh(r);
        }

        // Takes go (and its children) out of the scene; Instantiate(go) gives scene objects.
        public static GameObject Prefab(GameObject go)
        {
            if (go.tr.parentTr != null) go.tr.SetParent(null, true);
            go.prefab = true;
            return go;
        }

        // events: the pointer events the EventSystem sends this frame, before the scripts' Update.
        public static void Frame(Action events = null)
        {
            Input.NextFrame();
            // Every frame lasts exactly fixedDeltaTime of game time; in Unity deltaTime is the
            // real length of the last frame.
            Time.deltaTime = fixedDeltaTime;
            now += fixedDeltaTime;
            Time.time = (float)now;
            Time.frameCount++;
            EventSystem.current.ProcessPointer();
            if (events != null) events();

            // Only Start and Update are sent each frame; Unity also calls FixedUpdate and
            // LateUpdate.
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects(false))
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            foreach (MonoBehaviour mb in list)
                if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in list)
                if (mb.started && Live(mb)) Call(mb, "Update");

            ResumeCoroutines();

            for (int guard = 0; pendingDestroy.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }

            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                if (scenes.ContainsKey(s)) LoadScene(s);
                else Line("[error] Scene '" + s + "' couldn't be loaded: it is not registered");
            }
        }

        // Frames until that much game time has passed (stops early on Application.Quit).
        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end && !quit)
            {
                Frame();
                // a frame lasts its real time while a web request is on its way
                if (Networking.UnityWebRequest.pending > 0) System.Threading.Thread.Sleep((int)(fixedDeltaTime * 1000));
            }
        }

        // For tests: destroys everything (scene, prefabs, kept objects) without callbacks; keeps scenes and layers.
        public static void Reset()
        {
            foreach (GameObject r in roots.ToArray()) MarkDestroyed(r);
            roots.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            pendingScene = null;
            quit = false;
            loading = false;
            suspend = 0;
            now = 0;
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Screen.SetResolution(1920, 1080, false);
            Input.Clear();
            EventSystem.current.SetSelectedGameObject(null);
        }

        public static void AddLayer(string name, int index) { LayerMask.layers[name] = index; }

        // Scene objects (not prefabs), inactive ones too, in hierarchy order.
        public static IEnumerable<GameObject> AllObjects() { return SceneObjects(true); }

        // A scene object, active or not, by name or by path ("a/b" matches the end of a path, "/a/b" the whole).
        public static GameObject FindAny(string nameOrPath)
        {
            foreach (GameObject go in SceneObjects(true)) if (PathMatches(go, nameOrPath)) return go;
            return null;
        }

        // Prints the active objects of the scene, or of one subtree, indented by depth.
        public static void Print(GameObject root = null)
        {
            if (root == null)
            {
                foreach (GameObject r in roots.ToArray())
                    if (!r.prefab && !r.destroyed) PrintTree(r, 0);
            }
            else if (root.activeInHierarchy) PrintTree(root, 0);
        }

        // ---- output ----

        internal static void Line(string s) { Out.WriteLine(s); }

        internal static bool Reporting(GameObject go) { return go != null && !loading && InScene(go); }

        internal static void TextChanged(Component c, string before, string after)
        {
            if (before != after && c.go != null && Reporting(c.go))
                Line("[text] " + PathOf(c.go) + " = \"" + after + "\"");
        }

        internal static string PathOf(GameObject go)
        {
            string p = go.name;
            for (Transform t = go.tr.parentTr; t != null; t = t.parentTr) p = t.go.name + "/" + p;
            return p;
        }

        internal static bool PathMatches(GameObject go, string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            bool full = path[0] == '/';
            string[] parts = (full ? path.Substring(1) : path).Split('/');
            Transform t = go.tr;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.go.name != parts[i]) return false;
                t = t.parentTr;
            }
            return !full || t == null;
        }

        static string Num(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

        static void PrintTree(GameObject go, int depth)
        {
            if (go.destroyed || !go.activeSelf) return;
            string s = new string(' ', depth * 2) + go.name;
            foreach (Component c in go.components)
            {
                if (c.destroyed) continue;
                if (c is UI.Text t) s += " text=\"" + Esc(t.text) + "\" color=" + t.color;
                else if (c is TMPro.TMP_Text tt) s += " text=\"" + Esc(tt.text) + "\" color=" + tt.color;
                else if (c is TMPro.TMP_InputField f) s += " input=\"" + Esc(f.text) + "\"";
                else if (c is UI.Image img && img.enabled)
                    s += " image=" + (img.sprite != null ? img.sprite.name : "none") + " color=" + img.color;
                else if (c is MeshRenderer mr && mr.enabled)
                {
                    Material m = mr.sharedMaterial;
                    s += m == null ? " material=none"
                        : " texture=" + (m.mainTexture != null ? m.mainTexture.name : "none") + " color=" + m.color;
                }
            }
            Vector3 p = go.tr.position;
            s += " at (" + Num(p.x) + ", " + Num(p.y) + ", " + Num(p.z) + ")";
            Line(s);
            foreach (Transform c in go.tr.children.ToArray()) PrintTree(c.go, depth + 1);
        }

        static string Esc(string s) { return s == null ? "" : s.Replace("\n", "\\n"); }

        // ---- hierarchy ----

        internal static void AddRoot(GameObject go) { roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        static GameObject RootOf(GameObject go)
        {
            Transform t = go.tr;
            while (t.parentTr != null) t = t.parentTr;
            return t.go;
        }

        internal static bool InScene(GameObject go) { return !go.destroyed && !RootOf(go).prefab; }

        internal static List<GameObject> SceneObjects(bool inactiveToo)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject r in roots.ToArray())
                if (!r.prefab) Collect(r, inactiveToo, list);
            return list;
        }

        static void Collect(GameObject go, bool inactiveToo, List<GameObject> list)
        {
            if (go.destroyed || (!inactiveToo && !go.activeSelf)) return;
            list.Add(go);
            foreach (Transform c in go.tr.children) Collect(c.go, inactiveToo, list);
        }

        internal static void MarkDontDestroy(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go != null) RootOf(go).dontDestroy = true;
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Method(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            methods[(type, name)] = m;
            return m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return;
            object r = null;
            try { r = m.Invoke(mb, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            // A message written as a coroutine (IEnumerator Start) runs as one.
            if (r is IEnumerator ie && !mb.destroyed) StartCoroutine(mb, ie);
        }

        /// <summary>
        /// Only the exception's type and message are printed, with no stack trace as Unity's
        /// console shows.
        /// </summary>
        internal static void LogException(Exception e) { Line("[error] " + e.GetType().Name + ": " + e.Message); }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.isEnabled && mb.awoken && mb.go.activeInHierarchy && InScene(mb.go);
        }

        // Brings Awake/OnEnable/OnDisable up to date for go's subtree (or only one component of go).
        internal static void Refresh(GameObject go, Component only = null)
        {
            if (suspend > 0 || loading || !InScene(go)) return;
            RefreshTree(go, only);
        }

        static void RefreshTree(GameObject go, Component only)
        {
            Component[] comps = only != null ? new[] { only } : go.components.ToArray();
            foreach (Component c in comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (go.activeInHierarchy && !go.destroyed)
                {
                    if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                    if (!go.activeInHierarchy || mb.destroyed) continue;
                    if (mb.isEnabled && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
                    else if (!mb.isEnabled && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                }
                else
                {
                    if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                    StopCoroutines(mb);
                }
            }
            if (only == null)
                foreach (Transform t in go.tr.children.ToArray()) RefreshTree(t.go, null);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = mb };
            if (routine == null) { co.done = true; return co; }
            if (!mb.go.activeInHierarchy)
            {
                Line("[error] Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.until = now + w.seconds;
                return;
            }
        }

        /// <summary>
        /// Any yield other than a coroutine, an AsyncOperation or WaitForSeconds, including null
        /// and WaitForFixedUpdate, resumes on the next frame; Unity resumes WaitForFixedUpdate
        /// after the next FixedUpdate instead.
        /// </summary>
        static bool Ready(Coroutine co)
        {
            if (co.wait is Coroutine other) return other.done;
            if (co.wait is AsyncOperation op) return op.isDone;
            if (Time.frameCount <= co.frame) return false;
            if (co.wait is WaitForSeconds) return now >= co.until - 1e-6;
            return true;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                MonoBehaviour mb = co.owner;
                if (mb.destroyed || !mb.go.activeInHierarchy || !InScene(mb.go)) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object o)
        {
            if (o == null || pendingDestroy.Contains(o)) return;
            pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (InScene(go)) DestroyCallbacks(go);
                if (go.destroyed) return;
                if (go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr); else roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Line("[error] Destroying the transform component is not allowed"); return; }
                if (c is MonoBehaviour mb && c.go != null && InScene(c.go)) ComponentCallbacks(mb);
                c.go?.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyCallbacks(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) ComponentCallbacks(mb);
            foreach (Transform t in go.tr.children.ToArray()) DestroyCallbacks(t.go);
        }

        static void ComponentCallbacks(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
            if (mb.awoken) { mb.awoken = false; Call(mb, "OnDestroy"); }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform t in go.tr.children) MarkDestroyed(t.go);
        }

        internal static void QueueLoad(string name) { pendingScene = name; }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool posed, Pose pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // Assets other than game objects and components are shallow copies: a Material
                // copy shares its texture table with the original, so SetTexture on one shows on
                // both, while Unity's Instantiate gives an independent material.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            suspend++;
            try
            {
                root = CopyTree(src, map, parent);
                root.name = src.name + "(Clone)";
                if (posed) { root.tr.position = pose.position; root.tr.rotation = pose.rotation; }
                else if (parent == null) { root.tr.localPos = src.tr.position; root.tr.localRot = src.tr.rotation; }
                foreach (KeyValuePair<object, object> kv in map)
                    if (kv.Key is Component c && !(c is Transform)) CopyComponent(c, (Component)kv.Value, map);
            }
            finally { suspend--; }
            Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, Transform parent)
        {
            GameObject dst = src.tr is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.active = src.active;
            map[src] = dst;
            map[src.tr] = dst.tr;
            if (parent != null) dst.tr.SetParent(parent, false);
            dst.tr.localPos = src.tr.localPos;
            dst.tr.localRot = src.tr.localRot;
            dst.tr.localScl = src.tr.localScl;
            if (src.tr is RectTransform srt) ((RectTransform)dst.tr).sizeDelta = srt.sizeDelta;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(n);
                map[c] = n;
            }
            foreach (Transform t in src.tr.children)
                if (!t.go.destroyed) CopyTree(t.go, map, dst.tr);
            return dst;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;
        const BindingFlags AllFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Engine types copy all their state; scripts copy serialized fields only.
        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).isEnabled = b.isEnabled;
            for (Type k = src.GetType(); k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(AllFields))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (k.Assembly == engineAssembly)
                    {
                        object v = f.GetValue(src);
                        f.SetValue(dst, v is UnityEventBase || v is Object ? CopyValue(v, map, 0) : v);
                    }
                    else if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
            dst.AfterClone();
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType, true);
        }

        static bool SerializableType(Type t, bool collections)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return collections && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return collections && SerializableType(t.GetGenericArguments()[0], false);
            if (t.IsValueType && t.Assembly == engineAssembly) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the copy; Unity's serializer instead gives an empty
            // string, an empty array or list, or a new instance for a null serializable class
            // field.
            if (v == null) return null;
            if (v is Object o) { object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is UnityEventBase ev) return ev.Copy();
            Type t = v.GetType();
            if (t.IsPrimitive || v is string || t.IsEnum || (t.IsValueType && t.Assembly == engineAssembly)) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(CopyValue(e, map, depth));
                return n;
            }
            if (!SerializableType(t, false) || depth >= 10) return null;
            object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(AllFields))
                    if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
