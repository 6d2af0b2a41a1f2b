// Stands in for the Unity engine: the player loop. EngineHost is the host's handle on it (not
// Unity's API); Engine holds the live objects, the scenes, time, invokes, coroutines and messages.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host (the player, the scene files, the device) does to the engine.</summary>
    public static class EngineHost
    {
        /// <summary>Registers a scene; its build index is the order of registration. The build runs when the scene loads.</summary>
        public static void RegisterScene(string i_Name, Action i_Build) => Engine.s_Registered.Add(new Engine.RegisteredScene { Name = i_Name, Build = i_Build });

        /// <summary>
        /// Runs one frame: scene loads → Start → fixed steps (FixedUpdate, physics) → Update → tweens →
        /// Invoke → coroutines → main-thread posts → LateUpdate → Destroy → key presses cleared. Does
        /// nothing after a quit.
        /// </summary>
        public static void RunFrame() => Engine.RunFrame();

        /// <summary>Runs frames until that much unscaled time has passed, or until the application quits.</summary>
        public static void RunSeconds(float i_Seconds)
        {
            int frames = (int)Math.Ceiling(i_Seconds / Engine.k_FrameTime - 1e-4);
            for (int i = 0; i < frames && !Engine.s_HasQuit; i++)
                Engine.RunFrame();
        }

        public static bool HasQuit => Engine.s_HasQuit;

        /// <summary>Destroys every object (OnDisable/OnDestroy) and forgets all engine state, then raises Resetting.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Raised at the end of Reset; stand-ins with static state clear it here.</summary>
        public static event Action Resetting;

        public static void SetPersistentDataPath(string i_Path) => Engine.s_PersistentDataPath = i_Path;

        public static void RegisterResource(string i_Path, Object i_Asset) => Engine.s_Resources[i_Path] = i_Asset;

        public static void SetLayerName(int i_Layer, string i_Name) => Engine.s_LayerNames[i_Layer] = i_Name;

        public static void SetMousePosition(Vector3 i_Position) => Engine.s_MousePosition = i_Position;

        /// <summary>The key reads as pressed (GetKeyDown) during the next frame.</summary>
        public static void PressKey(KeyCode i_Key) => Engine.s_KeysDown.Add(i_Key);

        /// <summary>Sends OnApplicationPause(paused) to the components of active objects.</summary>
        public static void SetApplicationPause(bool i_Paused) => Engine.Broadcast("OnApplicationPause", i_Paused);

        /// <summary>Sends OnApplicationFocus(focused) to the components of active objects.</summary>
        public static void SetApplicationFocus(bool i_Focused) => Engine.Broadcast("OnApplicationFocus", i_Focused);
    }

    internal static class Engine
    {
        internal const float k_FrameTime = 1f / 60f;

        internal sealed class RegisteredScene
        {
            public string Name;
            public Action Build;
        }

        internal sealed class SceneData
        {
            public string Name;
            public bool IsLoaded;
        }

        sealed class SceneOp
        {
            public bool Load;
            public string Name;
            public int BuildIndex = -1;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public double Due;
            public long Order;
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => s_Posts.Enqueue(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
        }

        // Objects
        static long s_Serial;
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();

        // Scenes
        internal static readonly List<RegisteredScene> s_Registered = new List<RegisteredScene>();
        internal static readonly List<SceneData> s_LoadedScenes = new List<SceneData>();
        internal static SceneData s_ActiveScene;
        static SceneData s_DontDestroyScene;
        static SceneData s_BuildScene;
        static readonly List<SceneOp> s_SceneOps = new List<SceneOp>();
        static bool s_Building;
        static List<MonoBehaviour> s_Held = new List<MonoBehaviour>();

        // Time
        internal static double s_Time, s_UnscaledTime, s_FixedTime;
        internal static long s_FrameCount;
        internal static bool s_InFixedStep;
        internal static float s_TimeScale = 1f;
        internal const float k_FixedDeltaTime = 0.02f;

        // Invokes, coroutines, posts
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static long s_InvokeOrder;
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly ConcurrentQueue<Action> s_Posts = new ConcurrentQueue<Action>();
        static readonly MainThreadContext s_Context = new MainThreadContext();

        // Host state
        internal static bool s_HasQuit;
        internal static string s_PersistentDataPath = string.Empty;
        internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<int, string> s_LayerNames = new Dictionary<int, string>();
        internal static Vector3 s_MousePosition;
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        // Reflection caches
        static readonly Dictionary<Type, int> s_ExecutionOrders = new Dictionary<Type, int>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        #region Frame

        internal static void RunFrame()
        {
            if (s_HasQuit)
                return;
            SynchronizationContext.SetSynchronizationContext(s_Context);
            if (s_FrameCount > 0)
            {
                // Each frame moves time forward by exactly 1/60 s, and game time by 1/60 ×
                // timeScale, however much real time passed. Unity instead advances time by the
                // measured real length of the frame.
                s_UnscaledTime += k_FrameTime;
                s_Time += k_FrameTime * s_TimeScale;
            }
            s_FrameCount++;

            ProcessSceneOps();
            CallStart();
            while (s_FixedTime + k_FixedDeltaTime <= s_Time + 1e-7)
            {
                s_FixedTime += k_FixedDeltaTime;
                s_InFixedStep = true;
                try
                {
                    SendToStarted("FixedUpdate");
                    Physics.Step(k_FixedDeltaTime);
                }
                finally
                {
                    s_InFixedStep = false;
                }
            }
            SendToStarted("Update");
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            RunInvokes();
            RemoteSettings.Tick();
            RunCoroutines();
            RunPosts();
            SendToStarted("LateUpdate");
            ProcessDestroyQueue();
            s_KeysDown.Clear();
        }

        static void CallStart()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed || mb.m_Held)
                        continue;
                    mb.m_Started = true;
                    any = true;
                    Send(mb, "Start");
                }
                if (!any)
                    return;
            }
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed)
                    Send(mb, message);
        }

        /// <summary>Sends a message with one argument to every awake behaviour on an active object.</summary>
        internal static void Broadcast(string message, object argument)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Awoken && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                    Send(mb, message, argument);
        }

        static void RunPosts()
        {
            int count = s_Posts.Count;
            for (int i = 0; i < count && s_Posts.TryDequeue(out Action post); i++)
            {
                try
                {
                    post();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>Runs the action on the frame thread at the main-thread posts point of a frame.</summary>
        internal static void Post(Action action) => s_Posts.Enqueue(action);

        internal static void Quit()
        {
            if (s_HasQuit)
                return;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Awoken && !mb.m_Destroyed)
                    Send(mb, "OnApplicationQuit");
            // Quitting here only sends OnApplicationQuit and stops all later frames. No OnDisable
            // or OnDestroy follows. Unity, after OnApplicationQuit, goes on to disable and destroy
            // every object.
            s_HasQuit = true;
        }

        internal static void Reset()
        {
            s_SceneOps.Clear();
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform != null && go.m_Transform.m_Parent == null)
                    DestroyNow(go);
            foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
                DestroyNow(so);
            s_GameObjects.Clear();
            s_ScriptableObjects.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            while (s_Posts.TryDequeue(out _)) { }
            s_Registered.Clear();
            s_LoadedScenes.Clear();
            s_ActiveScene = s_DontDestroyScene = s_BuildScene = null;
            s_Building = false;
            s_Held = new List<MonoBehaviour>();
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_TimeScale = 1f;
            s_HasQuit = false;
            s_Resources.Clear();
            s_LayerNames.Clear();
            s_MousePosition = Vector3.zero;
            s_KeysDown.Clear();
            Random.ResetState();
            RemoteSettings.ResetState();
            Physics.ResetState();
            UnityEngine.Purchasing.StoreStandIn.ResetState();
        }

        #endregion

        #region Messages

        /// <summary>Calls the named method (public or not, declared on the class or a base) if the object has it; exceptions are logged.</summary>
        internal static void Send(Object target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length);
            if (method == null)
                return;
            ParameterInfo[] parameters = args.Length == 0 ? Array.Empty<ParameterInfo>() : method.GetParameters();
            if (parameters.Length == 0)
                Call(target, method, Array.Empty<object>());
            else if (args[0] == null || parameters[0].ParameterType.IsInstanceOfType(args[0]))
                Call(target, method, args);
        }

        static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>The most derived method of that name taking no parameters or (when maxParameters is 1) one.</summary>
        static MethodInfo FindMethod(Type type, string name, int maxParameters)
        {
            (Type, string, int) key = (type, name, maxParameters);
            if (s_Methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            s_Methods[key] = found;
            return found;
        }

        static int ExecutionOrderOf(Type type)
        {
            if (s_ExecutionOrders.TryGetValue(type, out int order))
                return order;
            order = 0;
            foreach (object attribute in type.GetCustomAttributes(false))
            {
                // The order comes only from an attribute whose type is named
                // ExecutionOrderAttribute and that has an int field ExecutionOrder; without one it
                // is 0. Unity takes the order from the project's script execution order settings
                // and from [DefaultExecutionOrder], and this stub reads neither.
                if (attribute.GetType().Name != "ExecutionOrderAttribute")
                    continue;
                FieldInfo field = attribute.GetType().GetField("ExecutionOrder");
                if (field != null && field.GetValue(attribute) is int value)
                    order = value;
            }
            s_ExecutionOrders[type] = order;
            return order;
        }

        static int CompareOrder(MonoBehaviour a, MonoBehaviour b)
        {
            int c = ExecutionOrderOf(a.GetType()).CompareTo(ExecutionOrderOf(b.GetType()));
            // Behaviours with equal execution order run in creation order here, by serial number.
            // Unity gives no guaranteed order between such scripts.
            return c != 0 ? c : a.m_Serial.CompareTo(b.m_Serial);
        }

        #endregion

        #region Objects

        internal static void RegisterGameObject(GameObject go)
        {
            go.m_Scene = s_BuildScene ?? ActiveScene();
            s_GameObjects.Add(go);
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = go;
            component.m_Serial = ++s_Serial;
            go.m_Components.Add(component);
            Serializer.FillDefaults(component);
            if (component is Collider || component is Rigidbody)
                Physics.Register(component);
            return component;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type) || typeof(Transform).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent failed: " + (type == null ? "null type" : type.Name) + " can't be added.");
                return null;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(require.m_Type) == null)
                    AddComponent(go, require.m_Type);

            Component component = CreateComponent(go, type);
            if (component is MonoBehaviour mb)
            {
                int index = s_Behaviours.BinarySearch(mb, Comparer<MonoBehaviour>.Create(CompareOrder));
                s_Behaviours.Insert(index < 0 ? ~index : index, mb);
                if (s_Building)
                {
                    mb.m_Held = true;
                    s_Held.Add(mb);
                }
                else
                {
                    Refresh(new List<MonoBehaviour> { mb });
                }
            }
            return component;
        }

        internal static ScriptableObject CreateScriptableObject(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(so);
            s_ScriptableObjects.Add(so);
            Send(so, "Awake");
            if (!so.m_Destroyed)
            {
                so.m_Enabled = true;
                Send(so, "OnEnable");
            }
            return so;
        }

        internal static void RefreshBehaviour(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour mb)
                Refresh(new List<MonoBehaviour> { mb });
        }

        /// <summary>An object's active-in-hierarchy state changed: coroutines of deactivated behaviours stop, and OnDisable, Awake and OnEnable run as due.</summary>
        internal static void HierarchyActivationChanged(GameObject go)
        {
            MonoBehaviour[] behaviours = go.GetComponentsInChildren<MonoBehaviour>(true);
            if (!go.activeInHierarchy)
                StopCoroutines(c => !c.m_Owner.m_GameObject.activeInHierarchy);
            Refresh(behaviours);
        }

        /// <summary>
        /// Brings each behaviour's messages up to date with its state: OnDisable for those no longer
        /// active and enabled (hierarchy order), then Awake (first activation) and OnEnable in
        /// execution order, each re-checked just before it is sent.
        /// </summary>
        static void Refresh(IEnumerable<MonoBehaviour> behaviours)
        {
            List<MonoBehaviour> enable = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_Destroyed || mb.m_Held)
                    continue;
                bool active = mb.m_GameObject.activeInHierarchy;
                bool wanted = active && mb.m_Enabled;
                if (mb.m_OnEnableCalled && !wanted)
                {
                    mb.m_OnEnableCalled = false;
                    Send(mb, "OnDisable");
                }
                else if ((active && !mb.m_Awoken) || (wanted && !mb.m_OnEnableCalled))
                {
                    enable.Add(mb);
                }
            }
            enable.Sort(CompareOrder);
            foreach (MonoBehaviour mb in enable)
            {
                if (mb.m_Destroyed || mb.m_Held || !mb.m_GameObject.activeInHierarchy)
                    continue;
                if (!mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    Send(mb, "Awake");
                }
                if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_OnEnableCalled && mb.m_GameObject.activeInHierarchy)
                {
                    mb.m_OnEnableCalled = true;
                    Send(mb, "OnEnable");
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            HashSet<Object> seen = new HashSet<Object>();
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
                    continue;
                if (type.IsInstanceOfType(go) && seen.Add(go))
                    yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c) && seen.Add(c))
                        yield return c;
            }
            foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
                if (!so.m_Destroyed && type.IsInstanceOfType(so) && seen.Add(so))
                    yield return so;
            if (includeInactive)
                foreach (Object asset in s_Resources.Values)
                    if (asset != null && type.IsInstanceOfType(asset) && seen.Add(asset))
                        yield return asset;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null)
                s_DestroyQueue.Add(obj);
        }

        static void ProcessDestroyQueue()
        {
            for (int pass = 0; pass < 8 && s_DestroyQueue.Count > 0; pass++)
            {
                Object[] due = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object obj in due)
                    DestroyNow(obj);
            }
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy (awake ones only), then the object reads as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                Transform[] all = go.GetComponentsInChildren<Transform>(true);
                SendDestroyMessages(go.GetComponentsInChildren<MonoBehaviour>(true));
                foreach (Transform t in all)
                {
                    foreach (Component c in t.m_GameObject.m_Components)
                        c.m_Destroyed = true;
                    t.m_GameObject.m_Destroyed = true;
                }
                RemoveDestroyed();
                go.m_Transform.m_Parent?.m_Children.RemoveAll(x => ReferenceEquals(x, go.m_Transform));
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroy: a Transform can't be destroyed on its own; destroy its GameObject.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mb)
                    SendDestroyMessages(new[] { mb });
                component.m_Destroyed = true;
                RemoveDestroyed();
                component.m_GameObject.m_Components.RemoveAll(x => ReferenceEquals(x, component));
            }
            else if (obj is ScriptableObject so)
            {
                if (so.m_Enabled)
                {
                    so.m_Enabled = false;
                    Send(so, "OnDisable");
                }
                Send(so, "OnDestroy");
                s_ScriptableObjects.RemoveAll(x => ReferenceEquals(x, so));
                so.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        /// <summary>OnDisable to the enabled behaviours, then OnDestroy to the awake ones.</summary>
        static void SendDestroyMessages(MonoBehaviour[] behaviours)
        {
            foreach (MonoBehaviour mb in behaviours)
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Send(mb, "OnDisable");
                }
            foreach (MonoBehaviour mb in behaviours)
                if (mb.m_Awoken && !mb.m_Destroyed)
                    Send(mb, "OnDestroy");
        }

        /// <summary>Drops what was just destroyed from the engine's lists: objects, behaviours, their invokes and coroutines, physics.</summary>
        static void RemoveDestroyed()
        {
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            s_Invokes.RemoveAll(e => e.Owner.m_Destroyed);
            StopCoroutines(c => c.m_Owner.m_Destroyed);
            Physics.RemoveDestroyed();
        }

        #endregion

        #region Scenes

        internal static SceneData ActiveScene()
        {
            if (s_ActiveScene == null)
            {
                s_ActiveScene = new SceneData { Name = "Untitled", IsLoaded = true };
                s_LoadedScenes.Add(s_ActiveScene);
            }
            return s_ActiveScene;
        }

        internal static SceneData SceneOf(GameObject go)
        {
            Transform t = go.m_Transform;
            while (t != null && t.m_Parent != null)
                t = t.m_Parent;
            return t == null ? go.m_Scene : t.m_GameObject.m_Scene;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad: '" + go.name + "' has a parent, so it is not kept; only a top-level object can be.");
                return;
            }
            if (s_DontDestroyScene == null)
                s_DontDestroyScene = new SceneData { Name = "DontDestroyOnLoad", IsLoaded = true };
            go.m_Scene = s_DontDestroyScene;
        }

        internal static AsyncOperation RequestLoad(string name, int buildIndex, LoadSceneMode mode)
        {
            RegisteredScene registered = FindRegistered(name, buildIndex);
            if (registered == null)
            {
                Debug.LogError("LoadScene: no scene '" + (name ?? buildIndex.ToString()) + "' is registered.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            s_SceneOps.Add(new SceneOp { Load = true, Name = registered.Name, BuildIndex = s_Registered.IndexOf(registered), Mode = mode, Operation = operation });
            return operation;
        }

        internal static AsyncOperation RequestUnload(string name)
        {
            if (FindLoaded(name) == null)
            {
                Debug.LogError("UnloadScene: no loaded scene '" + name + "'.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            s_SceneOps.Add(new SceneOp { Load = false, Name = name, Operation = operation });
            return operation;
        }

        static RegisteredScene FindRegistered(string name, int buildIndex)
        {
            if (name == null)
                return buildIndex >= 0 && buildIndex < s_Registered.Count ? s_Registered[buildIndex] : null;
            return s_Registered.Find(r => r.Name == name);
        }

        internal static SceneData FindLoaded(string name)
        {
            foreach (SceneData scene in s_LoadedScenes)
                if (scene.IsLoaded && scene.Name == name)
                    return scene;
            return null;
        }

        static void ProcessSceneOps()
        {
            SceneOp[] ops = s_SceneOps.ToArray();
            s_SceneOps.Clear();
            foreach (SceneOp op in ops)
            {
                if (op.Load)
                    LoadNow(op);
                else
                    UnloadNow(FindLoaded(op.Name));
                op.Operation.m_IsDone = true;
            }
        }

        static void LoadNow(SceneOp op)
        {
            if (op.Mode == LoadSceneMode.Single)
                foreach (SceneData loaded in s_LoadedScenes.ToArray())
                    UnloadNow(loaded);
            SceneData scene = new SceneData { Name = op.Name };
            s_LoadedScenes.Add(scene);
            if (op.Mode == LoadSceneMode.Single || s_ActiveScene == null || !s_ActiveScene.IsLoaded)
                s_ActiveScene = scene;
            SceneData previousBuildScene = s_BuildScene;
            s_BuildScene = scene;
            s_Building = true;
            try
            {
                s_Registered[op.BuildIndex].Build?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building = false;
                s_BuildScene = previousBuildScene;
            }
            scene.IsLoaded = true;
            List<MonoBehaviour> held = s_Held;
            s_Held = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in held)
                mb.m_Held = false;
            Refresh(held);
        }

        static void UnloadNow(SceneData scene)
        {
            if (scene == null || !scene.IsLoaded)
                return;
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_Scene == scene)
                    DestroyNow(go);
            scene.IsLoaded = false;
            s_LoadedScenes.Remove(scene);
            if (s_ActiveScene == scene)
                s_ActiveScene = s_LoadedScenes.Count > 0 ? s_LoadedScenes[0] : null;
        }

        #endregion

        #region Invoke and coroutines

        internal static void ScheduleInvoke(MonoBehaviour owner, string methodName, float time)
        {
            if (FindMethod(owner.GetType(), methodName, 0) == null)
            {
                Debug.LogError("Invoke: " + owner.GetType().Name + " has no method " + methodName + " without parameters.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { Owner = owner, Name = methodName, Due = s_Time + Math.Max(0f, time), Order = ++s_InvokeOrder });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName) =>
            s_Invokes.RemoveAll(e => e.Owner == (object)owner && e.Name == methodName);

        static void RunInvokes()
        {
            List<InvokeEntry> due = s_Invokes.FindAll(e => e.Due <= s_Time + 1e-7);
            due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Order.CompareTo(b.Order));
            foreach (InvokeEntry entry in due)
            {
                if (!s_Invokes.Remove(entry))
                    continue;
                Call(entry.Owner, FindMethod(entry.Owner.GetType(), entry.Name, 0), Array.Empty<object>());
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (methodName != null)
            {
                MethodInfo method = FindMethod(owner.GetType(), methodName, 0);
                if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
                {
                    Debug.LogError("StartCoroutine: " + owner.GetType().Name + " has no coroutine method " + methodName + ".");
                    return null;
                }
                routine = (IEnumerator)method.Invoke(owner, Array.Empty<object>());
            }
            if (routine == null)
                return null;
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine: '" + owner.name + "' is inactive or destroyed, so nothing was started.");
                return null;
            }
            Coroutine coroutine = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines)
                if (match(c))
                    c.m_Done = true;
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && c.m_WaitFrame < s_FrameCount && IsReady(c))
                    Step(c);
        }

        static bool IsReady(Coroutine c)
        {
            switch (c.m_Wait)
            {
                case WaitForSeconds _: return s_Time + 1e-7 >= c.m_ResumeTime;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case AsyncOperation operation: return operation.isDone;
                // Any other yielded value counts as ready, and that includes a nested iterator.
                // The coroutine then resumes next frame and the nested iterator never runs. Unity
                // runs a yielded IEnumerator as a nested coroutine and resumes the outer one only
                // when it ends.
                default: return true;
            }
        }

        /// <summary>Advances the coroutine to its next yield; a stop from inside ends it at that yield.</summary>
        static void Step(Coroutine c)
        {
            bool moved;
            try
            {
                moved = c.m_Root.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                moved = false;
            }
            if (c.m_Done)
                return;
            if (!moved)
            {
                c.m_Done = true;
                s_Coroutines.Remove(c);
                return;
            }
            c.m_Wait = c.m_Root.Current;
            c.m_WaitFrame = s_FrameCount;
            if (c.m_Wait is WaitForSeconds wait)
                c.m_ResumeTime = s_Time + wait.m_Seconds;
        }

        #endregion
    }
}
