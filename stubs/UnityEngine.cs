/*
 * Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.SceneManagement,
 * UnityEngine.Rendering), written from how the game's scripts call it. It keeps one global world of
 * game objects, runs the lifecycle messages by name (Awake, OnEnable, Start, Update, OnDisable,
 * OnDestroy and the application messages), coroutines, a frame loop, Resources read from the
 * Resources folder beside the program, PlayerPrefs kept in a file and scene loading through builders
 * that the host registers. Nothing is rendered.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: building scenes and prefabs, the frame loop and the
    /// application messages.
    /// </summary>
    public static partial class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        static List<Component> pending;
        static int batchDepth;
        internal static int PrefabDepth;
        static string sceneToLoad;
        static AsyncOperation sceneOperation;

        /// <summary>Raised once a frame after Update and the coroutines (tweens, recognisers).</summary>
        public static event Action FrameUpdate;
        /// <summary>Every exception a script threw, as the console would show it.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;
        public static string ActiveScene;

        /// <summary>Runs the action on the main thread during the next frame.</summary>
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        /// <summary>The object at a hierarchy path from a root object, active or not.</summary>
        public static GameObject Find(string path)
        {
            if (path == null)
            {
                return null;
            }
            // A part "name[i]" is the i-th of the objects with that name.
            Transform found = null;
            foreach (var part in path.Split('/'))
            {
                int open = part.EndsWith("]") ? part.LastIndexOf('[') : -1;
                string name = open < 0 ? part : part.Substring(0, open);
                int index = open < 0 ? 0 : int.Parse(part.Substring(open + 1, part.Length - open - 2));
                var candidates = found == null ? Roots.Select(r => r.transform).Reverse() : found.children.Where(c => !c.destroyed);
                found = candidates.Where(c => c.name == name).Skip(index).FirstOrDefault();
                if (found == null)
                {
                    return null;
                }
            }
            return found.gameObject;
        }

        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            Prefabs[path] = prefab;
        }

        /// <summary>Objects made inside are prefab assets: they never run.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            PrefabDepth++;
            try { return build(); }
            finally { PrefabDepth--; }
        }

        /// <summary>
        /// Objects made inside get their fields first; then Awake and OnEnable run in creation order.
        /// </summary>
        public static void Build(Action build)
        {
            BeginBatch();
            try { build(); }
            finally { EndBatch(); }
        }

        internal static bool Building => batchDepth > 0;

        internal static void BeginBatch()
        {
            if (batchDepth++ == 0)
            {
                pending = new List<Component>();
            }
        }

        internal static void EndBatch()
        {
            if (--batchDepth > 0)
            {
                return;
            }
            var list = pending.OfType<MonoBehaviour>().OrderBy(b => ExecutionOrder(b.GetType())).ToList();
            pending = null;
            foreach (var b in list)
            {
                Refresh(b);
            }
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset)
            {
                return;
            }
            if (c is MonoBehaviour b)
            {
                Behaviours.Add(b);
            }
            if (pending != null)
            {
                pending.Add(c);
            }
            else if (c is MonoBehaviour mb)
            {
                Refresh(mb);
            }
        }

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed || b.gameObject.isAsset || pending != null)
            {
                return;
            }
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool live = b.gameObject.activeInHierarchy && b.enabled && !b.destroyed;
            if (live && !b.live)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
            else if (!live && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy)
            {
                b.StopAllCoroutines();
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go.isAsset || pending != null)
            {
                return;
            }
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Refresh(b);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
            {
                return found;
            }
            MethodInfo method = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name);
            }
            methods[(type, name)] = method;
            return method;
        }

        internal static void Send(Component c, string name, params object[] args)
        {
            var method = FindMethod(c.GetType(), name);
            if (method == null)
            {
                return;
            }
            var parameters = method.GetParameters();
            Guard(() => method.Invoke(c, parameters.Length == 0 ? null : args.Take(parameters.Length).ToArray()));
        }

        /// <summary>Runs a script call and logs what it throws, as the engine does.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Errors.Add(e.ToString());
                Console.WriteLine("[error] " + e);
            }
        }

        static int ExecutionOrder(Type t)
        {
            var attr = t.GetCustomAttribute<DefaultExecutionOrder>(true);
            return attr == null ? 0 : attr.order;
        }

        /// <summary>One frame: Start, Update, coroutines, stand-ins, then the destroy queue.</summary>
        public static void Step()
        {
            Time.deltaTime = 1f / 30f;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            // Input that the host delivered between frames belongs to the frame before: what it
            // destroyed is gone before this frame's scripts and coroutines run.
            FlushDestroyed();
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var action); n--)
            {
                Guard(action);
            }
            var behaviours = Behaviours.Where(b => !b.destroyed).OrderBy(b => ExecutionOrder(b.GetType())).ToList();
            foreach (var b in behaviours)
            {
                if (!b.destroyed && b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in behaviours)
            {
                if (!b.destroyed && b.isActiveAndEnabled && b.started)
                {
                    Send(b, "Update");
                }
            }
            foreach (var co in Coroutines.ToArray())
            {
                if (!co.done && co.Ready())
                {
                    co.MoveNext();
                }
            }
            Coroutines.RemoveAll(co => co.done);
            Animator.Tick();
            Guard(() => FrameUpdate?.Invoke());
            FlushDestroyed();
            Behaviours.RemoveAll(b => b.destroyed);
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                LoadSceneNow(name);
                sceneOperation.isDone = true;
            }
            Input.EndFrame();
        }

        internal static AsyncOperation RequestScene(string name)
        {
            sceneToLoad = name;
            sceneOperation = new AsyncOperation();
            return sceneOperation;
        }

        /// <summary>Destroys what is not kept across loads and builds the named scene.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (var root in Roots.ToArray())
            {
                if (!root.dontDestroy)
                {
                    DestroyNow(root);
                }
            }
            ActiveScene = name;
            Build(sceneBuilders[name]);
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in list)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                go.transform.Detach();
                Roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                b.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        /// <summary>Sends an application message to every running behaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Behaviours.ToArray())
            {
                if (!b.destroyed && b.isActiveAndEnabled)
                {
                    Send(b, message, args);
                }
            }
        }

        public static void Focus(bool focus)
        {
            Broadcast("OnApplicationFocus", focus);
        }

        public static void Pause(bool pause)
        {
            Broadcast("OnApplicationPause", pause);
        }

        public static void Quit()
        {
            if (!QuitRequested)
            {
                QuitRequested = true;
                Broadcast("OnApplicationQuit");
            }
        }

        /// <summary>Empties the world, for a fresh launch in the same process.</summary>
        public static void Reset()
        {
            // Teardown can make objects (a singleton looked up in OnDisable); they go too.
            while (Roots.Count > 0)
            {
                foreach (var root in Roots.ToArray())
                {
                    DestroyNow(root);
                }
            }
            Behaviours.Clear();
            Coroutines.Clear();
            destroyQueue.Clear();
            while (posted.TryDequeue(out _)) { }
            Errors.Clear();
            QuitRequested = false;
            sceneToLoad = null;
            Time.time = 0;
            Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.prefs = null;
            Animator.All.Clear();
        }
    }

    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        [NonSerialized]
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Unity's two-argument Instantiate keeps the copy's local position relative to the new
            // parent, as if worldPositionStays were false. This stub passes true instead, so the
            // copy keeps its world position.
            return Instantiate(original, parent, true);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var go = original as GameObject ?? (original as Component).gameObject;
            Engine.BeginBatch();
            GameObject copy;
            Dictionary<object, object> map;
            try
            {
                map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                copy = Cloner.CloneTree(go, map);
                copy.name = go.name + "(Clone)";
                copy.transform.SetParent(parent, worldPositionStays);
            }
            finally
            {
                Engine.EndBatch();
            }
            return original is GameObject ? copy as T : map[original] as T;
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component).gameObject;
            // Unity honours DontDestroyOnLoad only for a root object, and logs a warning when
            // given a child. This stub marks the root of whatever hierarchy the target sits in, so
            // that whole hierarchy survives LoadSceneNow.
            go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var root in Engine.Roots.ToArray())
            {
                var found = root.transform.FindComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    /// <summary>Copies a hierarchy the way Instantiate does: serialized fields, references remapped.</summary>
    static class Cloner
    {
        static readonly object Skip = new object();

        internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = Build(source, null, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            return copy;
        }

        static GameObject Build(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            int depth = Engine.PrefabDepth;
            Engine.PrefabDepth = 0;
            var go = new GameObject(source.name, source.transform.GetType() == typeof(RectTransform));
            Engine.PrefabDepth = depth;
            go.activeSelf0 = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            foreach (var c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = nc;
                go.Attach(nc);
                Engine.Added(nc);
            }
            foreach (var child in source.transform.children)
            {
                Build(child.gameObject, go.transform, map);
            }
            return go;
        }

        /// <summary>
        /// What the serializer gives a new component: empty strings, lists, arrays and
        /// serializable class instances instead of null.
        /// </summary>
        internal static void Fill(object obj, int depth = 0)
        {
            foreach (var f in SerializedFields(obj.GetType()))
            {
                var type = f.FieldType;
                if (f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
                {
                    continue;
                }
                if (type == typeof(string))
                {
                    f.SetValue(obj, "");
                }
                else if (type.IsArray)
                {
                    f.SetValue(obj, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(obj, Activator.CreateInstance(type));
                }
                else if (!type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && depth < 7)
                {
                    var value = Activator.CreateInstance(type, true);
                    Fill(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized || f.IsInitOnly)
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                var value = Copy(f.GetValue(from), map);
                if (value != Skip)
                {
                    f.SetValue(to, value);
                }
            }
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            var type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var result = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    var copied = Copy(item, map);
                    if (copied != Skip)
                    {
                        result.Add(copied);
                    }
                }
                return result;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                var result = Activator.CreateInstance(type, true);
                CopyFields(value, result, map);
                return result;
            }
            return Skip;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool dontDestroy;
        internal bool activeSelf0 = true;
        Transform t;

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            isAsset = Engine.PrefabDepth > 0;
            t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!isAsset)
            {
                Engine.Roots.Add(this);
            }
        }

        /// <summary>Makes a UI object, whose transform is a RectTransform.</summary>
        public static GameObject UI(string name)
        {
            return new GameObject(name, true);
        }

        public Transform transform => t;

        public GameObject gameObject => this;

        public bool activeSelf => activeSelf0;

        public bool activeInHierarchy => !destroyed && activeSelf0 && (t.parent == null || t.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf0 == value)
            {
                return;
            }
            activeSelf0 = value;
            Engine.RefreshTree(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return AddComponent(typeof(T)) as T;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.Fill(c);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // By default, Unity's SendMessage logs an error when no component on the object has
            // the method. This stub calls nothing and reports nothing in that case.
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Engine.Send(b, methodName, value);
                }
            }
        }

        /// <summary>
        /// Unity's GameObject.Find also accepts a slash-separated path. This stub compares each
        /// active object's whole name with the argument, so "A/B" only matches an object literally
        /// named "A/B".
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots.ToArray())
            {
                var found = root.transform.FindActive(name);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform => owner.transform;

        public override string name
        {
            // In Unity, setting a component's name renames its game object. Here only the getter
            // is overridden, so assigning a component's name writes the inherited field, which
            // this getter never reads.
            get { return owner.name; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            transform.CollectComponents(list);
            return list.ToArray();
        }

        public void SendMessageUpwards(string methodName, object value = null)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                t.gameObject.SendMessage(methodName, value);
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour b && b.awoken)
                {
                    Engine.Refresh(b);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Engine.Coroutines.Add(co);
            co.MoveNext();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.Coroutines.Where(c => c.owner == this))
            {
                co.done = true;
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object waitFor;
        int resumeFrame;
        float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready()
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return false;
            }
            switch (waitFor)
            {
                case WaitForSeconds _:
                    return Time.time >= resumeTime - 1e-4f;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    // Unity resumes a coroutine that yielded WaitForEndOfFrame later in the same
                    // frame. This stub treats it like yield null, so the coroutine resumes in the
                    // next Step's coroutine pass.
                    return Time.frameCount >= resumeFrame;
            }
        }

        internal void MoveNext()
        {
            bool more = false;
            Engine.Guard(() => more = routine.MoveNext());
            if (!more)
            {
                done = true;
                return;
            }
            waitFor = routine.Current;
            resumeFrame = Time.frameCount + 1;
            if (waitFor is WaitForSeconds wait)
            {
                resumeTime = Time.time + wait.seconds;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized]
        internal Transform parentTransform;
        [NonSerialized]
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField]
        Vector3 m_LocalPosition;
        [SerializeField]
        Vector3 m_LocalScale = Vector3.one;
        [SerializeField]
        Vector3 m_LocalEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            Detach();
            parentTransform = newParent;
            if (newParent == null)
            {
                if (!gameObject.isAsset)
                {
                    Engine.Roots.Add(gameObject);
                }
            }
            else
            {
                Engine.Roots.Remove(gameObject);
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            Engine.RefreshTree(gameObject);
        }

        internal void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
            else
            {
                Engine.Roots.Remove(gameObject);
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        internal Transform FindActive(string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                return null;
            }
            if (this.name == name)
            {
                return this;
            }
            foreach (var child in children.ToArray())
            {
                var found = child.FindActive(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal Component FindComponent(Type type)
        {
            if (!gameObject.activeInHierarchy)
            {
                return null;
            }
            var found = gameObject.GetComponent(type);
            if (found != null)
            {
                return found;
            }
            foreach (var child in children)
            {
                found = child.FindComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void CollectComponents<T>(List<T> list)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            list.AddRange(gameObject.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var child in children)
            {
                child.CollectComponents(list);
            }
        }

        public bool IsChildOf(Transform ancestor)
        {
            for (var t = this; t != null; t = t.parentTransform)
            {
                if (t == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        public int GetSiblingIndex()
        {
            return parentTransform == null ? Engine.Roots.IndexOf(gameObject) : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // Unity also reorders root objects within the scene. This stub returns early for a
            // root, so Engine.Roots and GetSiblingIndex stay unchanged.
            if (parentTransform == null)
            {
                return;
            }
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
        }

        /// <summary>
        /// Unity composes rotations as quaternions and reports angles in the range 0 to 360. This
        /// stub adds the parent's and the local angles component by component, without wrapping, so
        /// a parent at z 300 and a child at z 100 give z 400.
        /// </summary>
        public Vector3 eulerAngles => parentTransform == null ? m_LocalEulerAngles : parentTransform.eulerAngles + m_LocalEulerAngles;

        public Vector3 lossyScale => parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                {
                    return m_LocalPosition;
                }
                // Only the parent's Z angle is applied here, unlike Unity's full 3D transform, so
                // X and Y rotations never move children. Example: parent at (1,0,0), scale one, z
                // 90, child local (1,0,0): RotateZ gives (0,1,0), plus the parent gives world
                // (1,1,0).
                return parentTransform.position + RotateZ(Vector3.Scale(parentTransform.lossyScale, m_LocalPosition), parentTransform.eulerAngles.z);
            }
            set
            {
                if (parentTransform == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                var scale = parentTransform.lossyScale;
                var local = RotateZ(value - parentTransform.position, -parentTransform.eulerAngles.z);
                m_LocalPosition = new Vector3(Div(local.x, scale.x), Div(local.y, scale.y), Div(local.z, scale.z));
            }
        }

        static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        static Vector3 RotateZ(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad;
            return new Vector3(v.x * Mathf.Cos(r) - v.y * Mathf.Sin(r), v.x * Mathf.Sin(r) + v.y * Mathf.Cos(r), v.z);
        }

        public void Rotate(Vector3 eulers)
        {
            m_LocalEulerAngles += eulers;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Unity rotates about the given axis. This stub adds axis times angle to the Euler
            // angles, so an axis (1,1,0) with angle 10 adds 10 to both x and y.
            m_LocalEulerAngles += axis * angle;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot;

        public Vector2 anchoredPosition
        {
            // Unity measures anchoredPosition from the anchors to the pivot. This stub reads and
            // writes the x and y of localPosition, and sizeDelta and pivot play no part.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public int order;

        public DefaultExecutionOrder(int order)
        {
            this.order = order;
        }
    }
}

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var delta = target - current;
            float distance = delta.magnitude;
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return current + delta / distance * maxDistanceDelta;
        }

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

        public static implicit operator Color32(Color c) => new Color32(
            (byte)Mathf.Round(Mathf.Clamp01(c.r) * 255), (byte)Mathf.Round(Mathf.Clamp01(c.g) * 255),
            (byte)Mathf.Round(Mathf.Clamp01(c.b) * 255), (byte)Mathf.Round(Mathf.Clamp01(c.a) * 255));

        public override string ToString() => ((Color32)this).ToString();
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Unity prints Color32 as "RGBA(r, g, b, a)" with decimal bytes. This stub prints hex, so
        /// white gives "#FFFFFFFF". Color.ToString goes through this too, rather than printing
        /// Unity's float components.
        /// </summary>
        public override string ToString() => $"#{r:X2}{g:X2}{b:X2}{a:X2}";
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) => Math.Abs(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Round(float f) => (float)Math.Round(f);
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
        public static float Clamp01(float value) => Clamp(value, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

        /// <summary>
        /// Unity's float Random.Range can return max. NextDouble stays below 1, so for min &lt; max
        /// this stub never does.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Engine.Step sets this to 1/30 every frame, so game time advances exactly 1/30 per Step.
        /// Unity measures the real frame time instead.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1f / 30f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1080 by 1920 (portrait), whatever the display, so Camera.pixelRect
        /// and ScreenToWorldPoint always use these sizes.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform { IPhonePlayer, Android }

    public enum SystemLanguage { ChineseSimplified, English, Japanese, Unknown }

    public static class Application
    {
        /// <summary>PERSISTENT_DATA_PATH, else a folder in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dressup-game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// These report an Android mobile player outside the editor with no installer name,
        /// whatever the host operating system is.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static bool isMobilePlatform => true;

        public static bool isEditor => false;

        public static string installerName => null;

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Unity asks the operating system and knows many more languages. This stub looks
                // only at the LANG prefix: "ja_JP.UTF-8" gives Japanese, while "fr_FR" or an unset
                // LANG gives Unknown.
                var lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("ja"))
                {
                    return SystemLanguage.Japanese;
                }
                if (lang.StartsWith("zh"))
                {
                    return SystemLanguage.ChineseSimplified;
                }
                return lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            Engine.Quit();
        }
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        static void Set(string key, string value)
        {
            // Unity keeps PlayerPrefs changes in memory until Save or quit. This stub rewrites the
            // whole JSON file on every SetInt, SetString, DeleteKey and DeleteAll.
            Prefs[key] = value;
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void SetInt(string key, int value) => Set(key, value.ToString());

        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;

        public static void SetString(string key, string value) => Set(key, value);

        public static string GetString(string key, string defaultValue = "") =>
            Prefs.TryGetValue(key, out var v) ? v : defaultValue;

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
    }

    /// <summary>Reads the Resources folder beside the program.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        static Object Load(string path, Type type)
        {
            if (path == null)
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return Engine.Prefabs.TryGetValue(path, out var prefab) ? prefab : null;
            }
            string key = type.Name + ":" + path;
            if (!cache.TryGetValue(key, out var asset) || !asset)
            {
                asset = Read(Path.Combine(Root, path), type);
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                    cache[key] = asset;
                }
            }
            return asset;
        }

        static Object Read(string file, Type type)
        {
            if (type == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".json", ".txt" })
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllText(file + ext));
                    }
                }
                return null;
            }
            if (type == typeof(Sprite))
            {
                if (!File.Exists(file + ".png"))
                {
                    return null;
                }
                var texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file + ".png"));
                return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".json"))
            {
                var asset = ScriptableObject.CreateInstance(type);
                using (var doc = JsonDocument.Parse(File.ReadAllText(file + ".json")))
                {
                    foreach (var property in doc.RootElement.EnumerateObject())
                    {
                        var field = type.GetField(property.Name);
                        if (field != null)
                        {
                            field.SetValue(asset, FromJson(property.Value, field.FieldType));
                        }
                    }
                }
                return asset;
            }
            return null;
        }

        static object FromJson(JsonElement e, Type type)
        {
            if (type == typeof(string))
            {
                return e.GetString();
            }
            if (type == typeof(Color32))
            {
                return new Color32(Byte(e, "r"), Byte(e, "g"), Byte(e, "b"), Byte(e, "a"));
            }
            if (type.IsArray)
            {
                var items = e.EnumerateArray().ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(FromJson(items[i], type.GetElementType()), i);
                }
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Load(e.GetString(), type);
            }
            return null;
        }

        static byte Byte(JsonElement e, string name)
        {
            return e.GetProperty(name).GetByte();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unity frees unreferenced assets asynchronously. This stub returns an operation that
            // is already done, frees nothing and keeps every cached asset.
            return new AsyncOperation { isDone = true };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    public enum TextureFormat { RGB24 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>Nothing draws into it: its RGBA pixels are all zero.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
        }

        /// <summary>Copies from the active render texture, which the stand-in never draws on.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply() { }

        /// <summary>Reads the size from the PNG header; the picture itself stays blank.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            Resize(BigEndian(data, 16), BigEndian(data, 20));
            return true;
        }

        static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(new byte[width * 4], 0, width * 4);
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBigEndian(byte[] data, int offset, int value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            png.Write(head, 0, 8);
            png.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            var tail = new byte[4];
            WriteBigEndian(tail, 0, (int)~crc);
            png.Write(tail, 0, 4);
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // Unity stores the pivot and pixelsPerUnit in the sprite. This stub ignores both,
            // keeping only the rect, the texture and the texture's name.
            return new Sprite { rect = rect, name = texture.name, texture = texture };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays nothing aloud: it prints the clip it starts, pauses and resumes, and is playing while it lasts.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized]
        float startTime = float.NegativeInfinity;
        [NonSerialized]
        float pausedAt = -1;

        public bool isPlaying => pausedAt < 0 && clip != null && (loop ? startTime > float.NegativeInfinity : Time.time - startTime < clip.length);

        public void Play()
        {
            startTime = Time.time;
            pausedAt = -1;
            Console.WriteLine("[audio] " + (clip != null ? clip.name : "(no clip)"));
        }

        public void Pause()
        {
            if (pausedAt < 0)
            {
                pausedAt = Time.time;
                Console.WriteLine("[audio] paused " + clip?.name);
            }
        }

        public void UnPause()
        {
            if (pausedAt >= 0)
            {
                startTime += Time.time - pausedAt;
                pausedAt = -1;
                Console.WriteLine("[audio] resumed " + clip?.name);
            }
        }
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>
    /// Plays its clip while a bool parameter is true: the clip's events are sent to the object when
    /// their times pass.
    /// </summary>
    public class Animator : Behaviour
    {
        internal static readonly List<Animator> All = new List<Animator>();
        public List<AnimationEvent> Events = new List<AnimationEvent>();
        [NonSerialized]
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized]
        float playTime = -1;

        public Animator()
        {
            All.Add(this);
        }

        public void SetBool(string name, bool value)
        {
            bools.TryGetValue(name, out var old);
            bools[name] = value;
            if (value && !old)
            {
                playTime = 0;
            }
            else if (!value && !bools.Values.Any(v => v))
            {
                playTime = -1;
            }
        }

        internal static void Tick()
        {
            All.RemoveAll(a => a.destroyed);
            foreach (var animator in All.ToArray())
            {
                if (animator.playTime < 0 || !animator.isActiveAndEnabled || animator.gameObject.isAsset)
                {
                    continue;
                }
                float from = animator.playTime;
                animator.playTime += Time.deltaTime;
                foreach (var e in animator.Events.ToArray())
                {
                    if (e.time >= from && e.time < animator.playTime && animator.playTime >= 0)
                    {
                        animator.gameObject.SendMessage(e.functionName);
                    }
                }
            }
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    /// <summary>Draws nothing: Render leaves the target blank.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                // Unity returns the first enabled camera on an object tagged MainCamera. This stub
                // looks for an active object named "Main Camera" and returns its Camera even if
                // that Camera is disabled.
                var go = GameObject.Find("Main Camera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);

        public void Render() { }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            var p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel, p.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }
    }

    /// <summary>Reads a local file at once.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            bytes = File.ReadAllBytes(url);
        }

        public bool isDone => true;

        public byte[] bytes { get; }

        public void Dispose() { }
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, Mouse0 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Input state that the host sets; the per-frame flags last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseHeld;
        static bool mouseDown;
        static Touch[] touchArray = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool anyKey => mouseHeld || keysDown.Count > 0 || touchArray.Length > 0;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static int touchCount => touchArray.Length;

        public static Touch GetTouch(int index) => touchArray[index];

        internal static void Press()
        {
            mouseHeld = true;
            mouseDown = true;
        }

        internal static void Release()
        {
            mouseHeld = false;
        }

        internal static void Key(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>The fingers on the screen now; none lifts them.</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            touchArray = positions.Select(p => new Touch { position = p }).ToArray();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
        }

        internal static void Clear()
        {
            EndFrame();
            mouseHeld = false;
            touchArray = new Touch[0];
            multiTouchEnabled = true;
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built by the host's builder at the end of the frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestScene(sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A listener set in the inspector: a method of an object, kept through Instantiate.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasArgument;
        public int intArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized]
        protected List<Delegate> calls = new List<Delegate>();

        protected void AddPersistent(Delegate call, bool hasArgument, int intArgument)
        {
            m_PersistentCalls.Add(new PersistentCall
            {
                target = (Object)call.Target,
                methodName = call.Method.Name,
                hasArgument = hasArgument,
                intArgument = intArgument
            });
        }

        protected void InvokeAll(params object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (!call.target)
                {
                    continue;
                }
                int count = call.hasArgument ? 1 : args.Length;
                var method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .First(m => m.Name == call.methodName && m.GetParameters().Length == count);
                object[] values = args;
                if (call.hasArgument)
                {
                    var type = method.GetParameters()[0].ParameterType;
                    values = new object[] { type == typeof(bool) ? call.intArgument != 0 : (object)call.intArgument };
                }
                try
                {
                    method.Invoke(call.target, values);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            foreach (var call in calls.ToArray())
            {
                Call(call);
            }
        }

        protected abstract void Call(Delegate call);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => InvokeAll();
        protected override void Call(Delegate call) => ((UnityAction)call)();

        /// <summary>What the inspector sets: a method of a scene object, with an optional argument.</summary>
        public void AddPersistentListener(UnityAction call) => AddPersistent(call, false, 0);
        public void AddPersistentListener(UnityAction<int> call, int argument) => AddPersistent(call, true, argument);
        public void AddPersistentListener(UnityAction<bool> call, bool argument) => AddPersistent(call, true, argument ? 1 : 0);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        T0 arg0;
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            this.arg0 = arg0;
            InvokeAll(arg0);
        }

        protected override void Call(Delegate call) => ((UnityAction<T0>)call)(arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        T0 arg0;
        T1 arg1;

        public void Invoke(T0 arg0, T1 arg1)
        {
            this.arg0 = arg0;
            this.arg1 = arg1;
            InvokeAll(arg0, arg1);
        }

        protected override void Call(Delegate call) => ((UnityAction<T0, T1>)call)(arg0, arg1);
    }
}
