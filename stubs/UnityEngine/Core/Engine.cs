// Stand-in for the Unity engine's native runtime (engine not available here): the frame loop, object life cycle,
// coroutines, scene loading, scene-file wiring and Instantiate, driven by a host through UnityEngine.Host.Engine.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.Host
{
    public static class Engine
    {
        // Host settings.
        public static Action<string> SceneBuilder;
        public static List<string> SceneNames;
        public static Func<string, Type, Object> ResourceProvider;
        public static readonly Dictionary<Type, Type[]> RequiredComponents = new Dictionary<Type, Type[]>();
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PlayerPrefsPath = "playerprefs.json";
        public static string PersistentDataPath = Path.GetFullPath("PersistentData");
        public static string Version = "1.0.0";
        public static string DeviceId = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static Action<LogType, string> LogHandler;
        public static volatile bool QuitRequested;
        public static string LastOpenedUrl;
        public const int WireDepth = 6;
        private const float MaximumDeltaTime = 1f / 3f;
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly Stopwatch Clock = Stopwatch.StartNew();
        internal static readonly List<SceneData> s_Scenes = new List<SceneData>();
        internal static SceneData s_ActiveScene;
        private static SceneData s_DontDestroy = NewScene("DontDestroyOnLoad", -1);
        private static SceneData s_Building;
        private static int s_NextHandle;
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<List<Component>> s_Held = new List<List<Component>>();
        private static int s_AssetDepth;
        private static readonly List<Component> s_StartQueue = new List<Component>();
        private static readonly List<Routine> s_Routines = new List<Routine>();
        private static readonly List<Invocation> s_Invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<SceneOp> s_SceneOps = new List<SceneOp>();
        private static readonly Dictionary<Type, GameObject> s_PrefabByType = new Dictionary<Type, GameObject>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<Assembly, bool> s_UnityAware = new Dictionary<Assembly, bool>();
        private static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();
        private static Dictionary<string, Type> s_GameTypes;
        private static readonly MainThreadContext s_Context = new MainThreadContext();
        private static int s_MainThread;
        private static double s_LastFrame = -1;
        private static bool s_HasQuit;

        public static Scene DontDestroyOnLoadScene => new Scene(s_DontDestroy);
        internal static bool IsMainThread => s_MainThread == 0 || Environment.CurrentManagedThreadId == s_MainThread;

        // One frame: time, input, scene loads, Start, FixedUpdate, Update, posted continuations, Invoke,
        // coroutines, LateUpdate, end-of-frame coroutines, deferred Destroy.
        public static void Tick()
        {
            s_MainThread = Environment.CurrentManagedThreadId;
            if (SynchronizationContext.Current != s_Context)
            {
                SynchronizationContext.SetSynchronizationContext(s_Context);
            }
            double now = Clock.Elapsed.TotalSeconds;
            float dt = s_LastFrame < 0 ? 0.02f : (float)Math.Min(now - s_LastFrame, MaximumDeltaTime);
            s_LastFrame = now;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.NextFrame();
            RunSceneOps();
            RunStarts();
            // FixedUpdate runs once per frame here, on the frame's variable time. Unity runs it
            // zero or more times per frame on a fixed time step.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            s_Context.Pump();
            RunInvokes();
            RunRoutines(false);
            Broadcast("LateUpdate");
            RunRoutines(true);
            RunDestroys();
            if (QuitRequested && !s_HasQuit)
            {
                Quit();
            }
            s_Objects.RemoveAll(go => go.m_Destroyed || go.m_IsAsset);
            s_Components.RemoveAll(c => c.m_Destroyed || c.m_GameObject.m_Destroyed || c.m_GameObject.m_IsAsset);
            s_Routines.RemoveAll(r => r.Handle.m_Done);
            s_Invokes.RemoveAll(i => i.Cancelled);
        }

        // Where the host's pointer is, in screen pixels; a mouse button is pressed with PressKey(KeyCode.Mouse0 + button).
        public static void MoveMouse(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void PressKey(KeyCode key)
        {
            lock (Input.s_Pending)
            {
                Input.s_Pending.Add(key);
            }
        }

        // Holds a key (or mouse button) down from the next frame on, until it is let go (hold false).
        public static void HoldKey(KeyCode key, bool hold)
        {
            if (hold)
            {
                Input.s_Kept.Add(key);
                PressKey(key);
            }
            else
            {
                Input.s_Kept.Remove(key);
            }
        }

        // Turns the mouse wheel for one frame (positive away from the user).
        public static void Scroll(float delta)
        {
            lock (Input.s_Pending)
            {
                Input.s_PendingScroll += delta;
            }
        }

        // Calls OnApplicationQuit on every active object, then destroys everything (OnDisable, OnDestroy).
        public static void Quit()
        {
            if (s_HasQuit)
            {
                return;
            }
            s_HasQuit = true;
            QuitRequested = true;
            foreach (Component c in s_Components.ToArray())
            {
                if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy)
                {
                    Send(c, "OnApplicationQuit", null);
                }
            }
            DestroyAll();
        }

        // Back to an empty engine, so a test can start again in the same process (game statics are kept).
        public static void Reset()
        {
            DestroyAll();
            s_Objects.Clear();
            s_Components.Clear();
            s_Scenes.Clear();
            s_ActiveScene = null;
            s_DontDestroy = NewScene("DontDestroyOnLoad", -1);
            s_Building = null;
            s_Held.Clear();
            s_AssetDepth = 0;
            s_StartQueue.Clear();
            s_Routines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_SceneOps.Clear();
            s_PrefabByType.Clear();
            Resources.ClearCache();
            Input.Clear();
            s_Context.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            s_LastFrame = -1;
            s_HasQuit = false;
            QuitRequested = false;
        }

        private static void DestroyAll()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
        }

        // ---- objects and life cycle ----

        internal static void Register(GameObject go)
        {
            if (s_AssetDepth > 0)
            {
                go.m_IsAsset = true;
                return;
            }
            if (s_ActiveScene == null && s_Building == null)
            {
                s_ActiveScene = NewScene("", -1);
                s_Scenes.Add(s_ActiveScene);
            }
            go.m_Scene = s_Building ?? s_ActiveScene;
            s_Objects.Add(go);
        }

        internal static GameObject[] LiveObjects() => s_Objects.Where(go => !go.m_Destroyed && !go.m_IsAsset).ToArray();

        internal static IEnumerable<Object> FindObjects(Type type, bool firstOnly, bool includeInactive = false)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy && !includeInactive)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type) => AddComponent(go, type, true);

        private static Component AddComponent(GameObject go, Type type, bool addRequired)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type) && go.transform != null)
            {
                return go.transform;
            }
            // [RequireComponent] types, and those the host's scene files always put beside this type, come first.
            if (addRequired)
            {
                var required = type.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>().SelectMany(rc => new[] { rc.m_Type0, rc.m_Type1 }).ToList();
                if (RequiredComponents.TryGetValue(type, out Type[] extra))
                {
                    required.AddRange(extra);
                }
                foreach (Type t in required)
                {
                    if (t != null && !t.IsAbstract && go.GetComponent(t) == null)
                    {
                        AddComponent(go, t, true);
                    }
                }
            }
            Component c;
            try
            {
                c = (Component)Create(type);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (go.m_IsAsset || c is Transform)
            {
                return c;
            }
            s_Components.Add(c);
            if (s_Held.Count > 0)
            {
                s_Held[s_Held.Count - 1].Add(c);
            }
            else if (go.activeInHierarchy)
            {
                Awake(c);
                Enable(c);
            }
            return c;
        }

        // While held (scene build, Wire, Instantiate) new components get no messages; on release the active ones
        // get Awake and OnEnable in creation order.
        private static void Hold() => s_Held.Add(new List<Component>());

        private static void Release()
        {
            List<Component> list = s_Held[s_Held.Count - 1];
            s_Held.RemoveAt(s_Held.Count - 1);
            if (s_Held.Count > 0)
            {
                s_Held[s_Held.Count - 1].AddRange(list);
                return;
            }
            foreach (Component c in list)
            {
                if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy)
                {
                    Awake(c);
                    Enable(c);
                }
            }
        }

        private static void Awake(Component c)
        {
            if (!c.m_Awoken && !c.m_Destroyed)
            {
                c.m_Awoken = true;
                Send(c, "Awake", null);
            }
        }

        private static void Enable(Component c)
        {
            if (c.m_Destroyed || c.m_EnableCalled || (c is Behaviour b && !b.m_Enabled) || !c.m_GameObject.activeInHierarchy)
            {
                return;
            }
            c.m_EnableCalled = true;
            Send(c, "OnEnable", null);
            if (!c.m_Started)
            {
                s_StartQueue.Add(c);
            }
        }

        private static void Disable(Component c)
        {
            if (c.m_EnableCalled)
            {
                c.m_EnableCalled = false;
                Send(c, "OnDisable", null);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value)
            {
                return;
            }
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            Refresh(go, was);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.m_Enabled == value)
            {
                return;
            }
            b.m_Enabled = value;
            if (s_Held.Count > 0 || b.m_GameObject == null || !b.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (value)
            {
                Awake(b);
                Enable(b);
            }
            else
            {
                Disable(b);
            }
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            GameObject go = t.m_GameObject;
            bool was = go.activeInHierarchy;
            t.m_Parent?.m_Children.Remove(t);
            t.m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(t);
                ForTree(go, g =>
                {
                    g.m_IsAsset |= parent.m_GameObject.m_IsAsset;
                    g.m_Scene = g.m_IsAsset ? null : parent.m_GameObject.m_Scene;
                });
            }
            Refresh(go, was);
        }

        private static void Refresh(GameObject go, bool wasActive)
        {
            if (s_Held.Count > 0)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                Activate(go);
            }
            else if (wasActive && !now)
            {
                ForTree(go, g =>
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        Disable(c);
                        if (c is MonoBehaviour mb)
                        {
                            StopCoroutines(mb, null, null, true);
                        }
                    }
                });
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                Awake(c);
                Enable(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.activeInHierarchy)
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        private static void ForTree(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                ForTree(child.m_GameObject, action);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go == null || go.m_IsAsset)
            {
                return;
            }
            if (go.transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            ForTree(go, g => g.m_Scene = s_DontDestroy);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is GameObject go && go.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is not null)
            {
                s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                var due = s_Destroys.Where(d => d.Value <= Time.time).ToList();
                if (due.Count == 0)
                {
                    return;
                }
                s_Destroys.RemoveAll(d => d.Value <= Time.time);
                foreach (KeyValuePair<Object, float> d in due)
                {
                    DestroyNow(d.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                ForTree(go, tree.Add);
                var components = tree.SelectMany(g => g.m_Components).ToList();
                components.ForEach(Disable);
                foreach (Component c in components)
                {
                    if (c.m_Awoken)
                    {
                        Send(c, "OnDestroy", null);
                    }
                }
                components.ForEach(c => c.m_Destroyed = true);
                tree.ForEach(g => g.m_Destroyed = true);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                Disable(c);
                if (c.m_Awoken)
                {
                    Send(c, "OnDestroy", null);
                }
                c.m_Destroyed = true;
                c.m_GameObject?.m_Components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Send(obj, "OnDisable", null);
                    Send(obj, "OnDestroy", null);
                }
                obj.m_Destroyed = true;
            }
        }

        // ---- messages ----

        // Calls a message method found by name on the object's class or its bases, whatever its access; an
        // exception is logged and the caller goes on. Returns what the method returned.
        internal static object Send(object target, string method, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), method, arg == null ? 0 : 1);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static MethodInfo FindMethod(Type type, string name, int maxParameters)
        {
            var key = (type, name, maxParameters);
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out MethodInfo found))
                {
                    return found;
                }
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && !m.IsAbstract && !m.IsGenericMethod && m.GetParameters().Length <= maxParameters);
                }
                s_Methods[key] = found;
                return found;
            }
        }

        private static void Broadcast(string message)
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (c.m_Started && !c.m_Destroyed && !(c is Behaviour b && !b.m_Enabled) && c.m_GameObject.activeInHierarchy)
                {
                    Send(c, message, null);
                }
            }
        }

        // Also run by the player before it hands on input, as Unity calls Start before the frame's input is handled.
        public static void RunStarts()
        {
            for (int pass = 0; pass < 8 && s_StartQueue.Count > 0; pass++)
            {
                Component[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (Component c in batch)
                {
                    if (c.m_Destroyed || c.m_Started || !c.m_EnableCalled)
                    {
                        continue;
                    }
                    c.m_Started = true;
                    if (Send(c, "Start", null) is IEnumerator routine && c is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        // ---- coroutines and Invoke ----

        private sealed class Routine
        {
            internal MonoBehaviour Owner;
            internal IEnumerator Root;
            internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            internal readonly Coroutine Handle = new Coroutine();
            internal object Wait;
            internal float ResumeAt;
            internal int Frame;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { Owner = owner, Root = routine };
            r.Stack.Push(routine);
            s_Routines.Add(r);
            Step(r);
            return r.Handle;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator (also a CustomYieldInstruction) runs nested.
        private static void Step(Routine r)
        {
            while (!r.Handle.m_Done)
            {
                IEnumerator top = r.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    r.Handle.m_Done = true;
                    return;
                }
                if (!more)
                {
                    r.Stack.Pop();
                    if (r.Stack.Count == 0)
                    {
                        r.Handle.m_Done = true;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    r.Stack.Push(nested);
                    continue;
                }
                r.Wait = y;
                r.Frame = Time.frameCount;
                r.ResumeAt = y is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
                return;
            }
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in s_Routines.ToArray())
            {
                if (r.Handle.m_Done)
                {
                    continue;
                }
                if (r.Owner.m_Destroyed)
                {
                    r.Handle.m_Done = true;
                    continue;
                }
                object w = r.Wait;
                bool ready = w is WaitForEndOfFrame ? endOfFrame
                    : endOfFrame ? false
                    : w is WaitForSeconds ? Time.time >= r.ResumeAt && Time.frameCount > r.Frame
                    : w is Coroutine c ? c.m_Done
                    : w is AsyncOperation op ? op.isDone
                    : Time.frameCount > r.Frame;
                if (ready)
                {
                    Step(r);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine handle, IEnumerator routine, bool all = false)
        {
            foreach (Routine r in s_Routines)
            {
                if (r.Owner == (object)owner && (all || (handle != null && r.Handle == handle) || (routine != null && r.Root == routine)))
                {
                    r.Handle.m_Done = true;
                }
            }
        }

        private sealed class Invocation
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float Due;
            internal float Repeat;
            internal bool Cancelled;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (i.Cancelled || Time.time < i.Due)
                {
                    continue;
                }
                if (i.Owner.m_Destroyed || FindMethod(i.Owner.GetType(), i.Method, 0) == null)
                {
                    if (!i.Owner.m_Destroyed)
                    {
                        Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
                    }
                    i.Cancelled = true;
                    continue;
                }
                if (i.Repeat > 0f)
                {
                    i.Due += i.Repeat;
                }
                else
                {
                    i.Cancelled = true;
                }
                Send(i.Owner, i.Method, null);
            }
        }

        // ---- main-thread continuations ----

        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => _queue.Enqueue((d, state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                    return;
                }
                using var done = new ManualResetEventSlim();
                Post(s =>
                {
                    try
                    {
                        d(s);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, state);
                done.Wait();
            }

            public override SynchronizationContext CreateCopy() => this;

            internal void Pump()
            {
                for (int n = _queue.Count; n > 0 && _queue.TryDequeue(out var item); n--)
                {
                    try
                    {
                        item.Item1(item.Item2);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }

            internal void Clear() => _queue.Clear();
        }

        internal static void Post(Action action) => s_Context.Post(_ => action(), null);

        // ---- scenes ----

        private sealed class SceneOp
        {
            internal string Name;
            internal LoadSceneMode Mode;
            internal bool Unload;
            internal AsyncOperation Operation;
        }

        private static SceneData NewScene(string name, int buildIndex)
        {
            return new SceneData { Name = name, Handle = ++s_NextHandle, BuildIndex = buildIndex, IsLoaded = true };
        }

        internal static AsyncOperation QueueSceneOp(string name, LoadSceneMode mode, bool unload)
        {
            if (!unload && SceneNames != null && !SceneNames.Contains(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            if (unload && !s_Scenes.Any(s => s.Name == name) && !s_SceneOps.Any(o => o.Name == name && !o.Unload))
            {
                Debug.LogError("Scene to unload is invalid: " + name);
                return null;
            }
            var op = new SceneOp { Name = name, Mode = mode, Unload = unload, Operation = new AsyncOperation() };
            s_SceneOps.Add(op);
            return op.Operation;
        }

        private static void RunSceneOps()
        {
            // Each queued load or unload finishes whole at the start of the next frame, async ones
            // included, while Unity spreads an async load over several frames. A load held back by
            // allowSceneActivation false stops the loop, so the operations queued behind it wait
            // too.
            for (int n = s_SceneOps.Count; n > 0 && (s_SceneOps[0].Unload || s_SceneOps[0].Operation.allowSceneActivation); n--)
            {
                SceneOp op = s_SceneOps[0];
                s_SceneOps.RemoveAt(0);
                if (op.Unload)
                {
                    SceneData scene = s_Scenes.FirstOrDefault(s => s.Name == op.Name);
                    if (scene != null)
                    {
                        UnloadScene(scene);
                    }
                }
                else
                {
                    LoadScene(op.Name, op.Mode);
                }
                op.Operation.SetDone();
            }
        }

        private static void UnloadScene(SceneData scene)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.m_Scene == scene && go.transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            scene.IsLoaded = false;
            s_Scenes.Remove(scene);
            if (s_ActiveScene == scene)
            {
                s_ActiveScene = s_Scenes.FirstOrDefault();
            }
        }

        // Builds the scene's roots through SceneBuilder, wires them, then wakes the new components.
        private static void LoadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in s_Scenes.ToArray())
                {
                    UnloadScene(s);
                }
            }
            SceneData scene = NewScene(name, SceneNames != null ? SceneNames.IndexOf(name) : -1);
            s_Scenes.Add(scene);
            if (mode == LoadSceneMode.Single || s_ActiveScene == null)
            {
                s_ActiveScene = scene;
            }
            Hold();
            s_Building = scene;
            try
            {
                if (SceneBuilder == null)
                {
                    Debug.LogError("No scene builder: scene '" + name + "' is empty.");
                }
                else
                {
                    SceneBuilder(name);
                }
                foreach (GameObject root in new Scene(scene).GetRootGameObjects())
                {
                    Wire(root);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building = null;
                Release();
            }
        }

        // ---- wiring (what a scene or prefab file would hold) ----

        // Fills each null serialized field of the components under root: a component type gets a child object
        // named after the field (a game component the scene already has is reused), a GameObject a child object,
        // a field named "...prefab..." a prefab asset, art a blank placeholder, a ScriptableObject a new instance,
        // strings "", arrays and lists empty, [Serializable] classes a filled instance, UnityEvents a new event.
        public static void Wire(GameObject root)
        {
            // Unity itself leaves an unset object reference in a scene or prefab null. Only the
            // string, array, list, serializable-class and event cases match what its deserializer
            // gives for empty fields.
            if (root == null || root.m_Wired)
            {
                return;
            }
            bool asset = root.m_IsAsset;
            if (asset)
            {
                s_AssetDepth++;
            }
            Hold();
            try
            {
                WireObject(root, 0);
            }
            finally
            {
                Release();
                if (asset)
                {
                    s_AssetDepth--;
                }
            }
        }

        private static void WireObject(GameObject go, int depth)
        {
            if (go.m_Wired)
            {
                return;
            }
            go.m_Wired = true;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.GetType().Assembly != typeof(Object).Assembly)
                {
                    WireFields(c, go, depth);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                WireObject(child.m_GameObject, depth + 1);
            }
        }

        // Several fields of one type on one object get different objects.
        private static void WireFields(object target, GameObject owner, int depth)
        {
            var taken = new HashSet<object>();
            foreach (FieldInfo f in JsonUtility.SerializedFields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.FieldType.IsValueType || f.GetValue(target) != null)
                {
                    continue;
                }
                object value = MakeValue(f.FieldType, f.Name, owner, depth, taken);
                if (value != null)
                {
                    f.SetValue(target, value);
                    taken.Add(value);
                }
            }
        }

        private static object MakeValue(Type type, string name, GameObject owner, int depth, HashSet<object> taken)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                return type.IsAbstract ? null : Activator.CreateInstance(type, true);
            }
            bool prefab = owner == null || name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            if (type == typeof(GameObject))
            {
                return prefab ? CreatePrefab(name) : depth < WireDepth ? NewChild(owner, name, depth, null).m_GameObject : null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                Type concrete = Concrete(type);
                if (concrete == null)
                {
                    return null;
                }
                if (prefab)
                {
                    return PrefabFor(concrete).GetComponent(type);
                }
                if (IsGameType(concrete) && !owner.m_IsAsset)
                {
                    Component found = FindInScene(type, owner.m_Scene, taken);
                    if (found != null)
                    {
                        return found;
                    }
                }
                if (depth >= WireDepth)
                {
                    return null;
                }
                return NewChild(owner, name, depth, concrete);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                {
                    return null;
                }
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = name;
                if (depth < WireDepth)
                {
                    WireFields(so, null, depth + 1);
                }
                return so;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return CreatePlaceholder(type, name);
            }
            if (type.IsClass && !type.IsAbstract && (type.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(type) && IsUnityAware(type.Assembly) && depth < WireDepth)
            {
                object value = Create(type);
                WireFields(value, owner, depth + 1);
                return value;
            }
            return null;
        }

        private static Component NewChild(GameObject parent, string name, int depth, Type component)
        {
            var child = new GameObject(name);
            Reparent(child.transform, parent.transform);
            Component c = component != null ? AddComponent(child, component) : child.transform;
            WireObject(child, depth + 1);
            return c;
        }

        private static Component FindInScene(Type type, SceneData scene, HashSet<object> taken)
        {
            foreach (GameObject go in LiveObjects())
            {
                if ((go.m_Scene == scene || go.m_Scene == s_DontDestroy) && go.GetComponent(type) is Component c && !c.m_Destroyed && !taken.Contains(c))
                {
                    return c;
                }
            }
            return null;
        }

        // An abstract component type is filled with its first concrete subclass (by name) from its assembly.
        private static Type Concrete(Type type)
        {
            if (!type.IsAbstract && !type.IsInterface)
            {
                return type;
            }
            lock (s_Concrete)
            {
                if (!s_Concrete.TryGetValue(type, out Type concrete))
                {
                    concrete = type.Assembly.GetTypes().Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && type.IsAssignableFrom(t))
                        .OrderBy(t => t.Name, StringComparer.Ordinal).FirstOrDefault();
                    s_Concrete[type] = concrete;
                }
                return concrete;
            }
        }

        // Makes a prefab asset: an object in no scene that gets no messages until it is instantiated.
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            s_AssetDepth++;
            try
            {
                var go = new GameObject(name);
                foreach (Type t in components)
                {
                    AddComponent(go, t);
                }
                Wire(go);
                return go;
            }
            finally
            {
                s_AssetDepth--;
            }
        }

        private static GameObject PrefabFor(Type type)
        {
            if (s_PrefabByType.TryGetValue(type, out GameObject go) && go)
            {
                return go;
            }
            s_AssetDepth++;
            try
            {
                go = new GameObject(type.Name);
                AddComponent(go, type);
                s_PrefabByType[type] = go;
                Wire(go);
                return go;
            }
            finally
            {
                s_AssetDepth--;
            }
        }

        internal static Object CreatePlaceholder(Type type, string name)
        {
            if (type.IsAbstract || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name ?? "";
            return o;
        }

        // As Unity does, a class without a parameterless constructor is made without running one.
        private static object Create(Type type)
        {
            return type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        // Assemblies built against the engine (the engine itself, the packages, the game).
        private static bool IsUnityAware(Assembly a)
        {
            lock (s_UnityAware)
            {
                if (!s_UnityAware.TryGetValue(a, out bool aware))
                {
                    aware = a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == typeof(Object).Assembly.GetName().Name);
                    s_UnityAware[a] = aware;
                }
                return aware;
            }
        }

        private static bool IsGameType(Type t) => IsUnityAware(t.Assembly) && t.Assembly != typeof(Object).Assembly && t.Assembly.GetName().Name != "Packages";

        // A component class of the game (Assembly-CSharp) by full or simple name, or null.
        public static Type FindGameType(string name)
        {
            if (s_GameTypes == null)
            {
                var types = new Dictionary<string, Type>();
                try
                {
                    foreach (Type t in Assembly.Load("Assembly-CSharp").GetTypes())
                    {
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsGenericTypeDefinition)
                        {
                            types.TryAdd(t.Name, t);
                            types[t.FullName] = t;
                        }
                    }
                }
                catch (Exception e) when (e is FileNotFoundException || e is ReflectionTypeLoadException)
                {
                }
                s_GameTypes = types;
            }
            return name != null && s_GameTypes.TryGetValue(name, out Type found) ? found : null;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (source == null)
            {
                Object copy = original is ScriptableObject ? (Object)Activator.CreateInstance(original.GetType(), true) : original.ShallowCopy();
                if (original is ScriptableObject)
                {
                    CopyFields(original, copy, original.GetType(), map);
                    Send(copy, "Awake", null);
                    Send(copy, "OnEnable", null);
                }
                copy.name = original.name + "(Clone)";
                return copy;
            }
            int assetDepth = s_AssetDepth;
            s_AssetDepth = 0;
            Hold();
            try
            {
                GameObject root = CloneTree(source, map);
                foreach (KeyValuePair<object, object> pair in map.ToArray())
                {
                    if (pair.Key is Component c)
                    {
                        CopyFields(c, pair.Value, c.GetType(), map);
                        if (c is Behaviour b)
                        {
                            ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                        }
                    }
                }
                root.name = source.name + "(Clone)";
                root.m_Wired = true;
                if (parent != null)
                {
                    Reparent(root.transform, parent);
                }
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation.Value;
                }
                else if (parent != null && worldPositionStays)
                {
                    root.transform.position = source.transform.position;
                    root.transform.rotation = source.transform.rotation;
                }
                return original is GameObject ? root : (Object)map[original];
            }
            finally
            {
                s_AssetDepth = assetDepth;
                Release();
            }
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.m_Wired = true;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.m_LocalPosition = source.transform.m_LocalPosition;
            copy.transform.m_LocalRotation = source.transform.m_LocalRotation;
            copy.transform.m_LocalScale = source.transform.m_LocalScale;
            foreach (Component c in source.m_Components)
            {
                if (!(c is Transform))
                {
                    map[c] = AddComponent(copy, c.GetType(), false);
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                Reparent(CloneTree(child.m_GameObject, map).transform, copy.transform);
            }
            return copy;
        }

        private static bool IsEngineBase(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
            || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object);

        // Copies every instance field: references into the copied hierarchy point at the copies, arrays, lists
        // and [Serializable] classes are copied, UnityEvent listeners and delegates bound to a copied object are
        // re-bound; other objects are shared, except where the new instance already built its own.
        private static void CopyFields(object source, object copy, Type type, Dictionary<object, object> map)
        {
            // Every instance field is copied here, private unserialized ones included. Unity's
            // Instantiate copies only serialized fields, so in Unity a copy's other fields keep
            // what its own initializers set.
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (!f.IsLiteral)
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(source), f.GetValue(copy), map, 0));
                    }
                }
            }
        }

        private static object CopyValue(object value, object fresh, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                    return value;
                case UnityEventBase e:
                    return e.CloneWith(d => Rebind(d, map));
                case Delegate d:
                    return Rebind(d, map);
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object seen))
            {
                return seen;
            }
            if (value is Array array && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), null, map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, null, map, depth + 1));
                }
                return copy;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && IsUnityAware(type.Assembly) && depth < 8)
            {
                object copy = Create(type);
                map[value] = copy;
                CopyFields(value, copy, type, map);
                return copy;
            }
            return fresh != null && fresh.GetType() == type ? fresh : value;
        }

        private static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] parts = d.GetInvocationList();
            if (parts.Length > 1)
            {
                return Delegate.Combine(parts.Select(p => Rebind(p, map)).ToArray());
            }
            return d.Target != null && map.TryGetValue(d.Target, out object target)
                ? Delegate.CreateDelegate(d.GetType(), target, d.Method, false) ?? d
                : d;
        }
    }
}
