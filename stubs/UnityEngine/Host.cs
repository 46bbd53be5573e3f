// Stand-in for the Unity engine's player loop: the host-side API (frames, scenes, resources, reset)
// and the script life cycle it drives; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        // ---------- host-side settings ----------

        public static float FrameStep = 1f / 30f;
        public static Action<string> BuildScene;
        public static List<string> SceneNames = new List<string>();
        public static bool QuitRequested;
        /// <summary>
        /// Unity picks a per-platform user data folder for Application.persistentDataPath. Here it
        /// comes from the GAME_DATA_PATH environment variable, or else a "data" folder under the
        /// program's base directory.
        /// </summary>
        public static string PersistentDataPath = DefaultPersistentDataPath();
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>
        /// Fixed and settable here, starting as local-network reachable, while Unity reports the
        /// device's actual network state.
        /// </summary>
        public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// English until the host sets another value, while Unity's Application.systemLanguage
        /// reports the operating system's language.
        /// </summary>
        public static SystemLanguage SystemLanguage = SystemLanguage.English;

        // Every exception thrown by a script message, coroutine or invoke (also logged with Debug.LogError).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // ---------- scene state ----------

        private static readonly List<GameObject> _sceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<Object, double>> _delayedDestroy = new List<KeyValuePair<Object, double>>();
        private static string _pendingLevel;
        private static AsyncOperation _pendingLevelOperation;
        private static bool _inFrame;

        private static string DefaultPersistentDataPath()
        {
            string fromEnvironment = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (!string.IsNullOrEmpty(fromEnvironment))
            {
                return fromEnvironment;
            }
            return Path.Combine(AppContext.BaseDirectory, "data");
        }

        // ---------- host API ----------

        public static void RegisterResource(string path, Object obj)
        {
            Resources.Register(path, obj);
        }

        // A root object of the scene that is a blank placeholder (answers GetComponent by adding).
        public static GameObject CreatePlaceholder(string name)
        {
            GameObject go = new GameObject(name, false);
            go._placeholder = true;
            go._inScene = true;
            AddSceneObject(go);
            return go;
        }

        // An object outside the scene, as a prefab is: no life cycle; Instantiate gives live clones.
        public static GameObject CreatePrefab(string name, bool placeholder = false)
        {
            GameObject go = new GameObject(name, false);
            go._placeholder = placeholder;
            return go;
        }

        public static bool IsPlaceholder(GameObject go)
        {
            return (object)go != null && go._placeholder;
        }

        // One frame of FrameStep seconds (Time.deltaTime is that, scaled by Time.timeScale).
        public static void Frame()
        {
            if (_inFrame)
            {
                throw new InvalidOperationException("Host.Frame called from inside a frame");
            }
            _inFrame = true;
            try
            {
                Time.BeginFrame(FrameStep);
                Input.BeginFrame();

                foreach (MonoBehaviour mb in _behaviours.ToArray())
                {
                    if (mb._onEnableCalled && !mb._destroyed)
                    {
                        EnsureStarted(mb);
                    }
                }

                RunFixedSteps();
                RunPass(t => t.Update);
                Coroutines.RunUpdatePass();
                Invokes.RunPass();
                Animation.SendAllEvents();
                RunPass(t => t.LateUpdate);

                GUI.BeginFrame();
                try
                {
                    RunPass(t => t.OnGUI);
                }
                finally
                {
                    GUI.EndFrame();
                }

                // Objects destroyed in the frame are gone before its end-of-frame coroutines run.
                ProcessDestroys();
                Coroutines.RunEndOfFramePass();
                ProcessDestroys();
                ProcessLevelLoad();
            }
            finally
            {
                _inFrame = false;
            }
        }

        // Sends OnApplicationPause(paused) to every script of the active objects.
        public static void Pause(bool paused)
        {
            SendToAll(t => t.OnApplicationPause, new object[] { paused });
        }

        // For tests: a blank world, clock, input and device state, and PlayerPrefs read again from the given folder.
        // The host's configuration (FrameStep, BuildScene, SceneNames, ResourcesRoot) is kept.
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in _sceneObjects.ToArray())
            {
                if (Object.IsAlive(go) && (object)go.transform._parent == null)
                {
                    DestroyNow(go);
                }
            }
            _sceneObjects.Clear();
            _behaviours.Clear();
            _pendingDestroy.Clear();
            _delayedDestroy.Clear();
            _pendingLevel = null;
            _pendingLevelOperation = null;
            _inFrame = false;
            Coroutines.Clear();
            Invokes.Clear();
            PhysicsWorld.Clear();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Application.ResetState();
            QuitRequested = false;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            SystemLanguage = SystemLanguage.English;
            Exceptions.Clear();
            if (!string.IsNullOrEmpty(persistentDataPath))
            {
                PersistentDataPath = persistentDataPath;
            }
            PlayerPrefs.Reload();
        }

        // ---------- internal: reporting ----------

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.ToString());
        }

        // ---------- internal: scene lists ----------

        internal static void AddSceneObject(GameObject go)
        {
            _sceneObjects.Add(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> alive = new List<GameObject>();
            foreach (GameObject go in _sceneObjects)
            {
                if (!go._destroyed)
                {
                    alive.Add(go);
                }
            }
            return alive;
        }

        internal static IEnumerable<Object> FindSceneObjects(Type type, bool firstOnly)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go._components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c._destroyed)
                    {
                        yield return c;
                        if (firstOnly)
                        {
                            yield break;
                        }
                    }
                }
            }
        }

        private static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        private static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform._children.ToArray())
            {
                AddSubtree(child._gameObject, list);
            }
        }

        // ---------- internal: components and life cycle ----------

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            if (type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("Cannot add component of abstract type " + type.Name + " to " + go.name);
                return null;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && (object)go.FindComponent(required) == null)
                    {
                        Type concrete = Placeholders.ConcreteType(required);
                        if (concrete != null)
                        {
                            AddComponent(go, concrete);
                        }
                    }
                }
            }

            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
                return null;
            }
            c._gameObject = go;
            go._components.Add(c);
            Serialization.InitializeFields(c);
            if (go._placeholder)
            {
                Placeholders.FillFields(go, c);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && go._inScene && !go._destroyed)
            {
                AddBehaviour(mb);
                RefreshBehaviour(mb);
            }
            return c;
        }

        private static void AddBehaviour(MonoBehaviour mb)
        {
            if (!mb._inBehaviourList)
            {
                mb._inBehaviourList = true;
                _behaviours.Add(mb);
            }
        }

        private static void RemoveBehaviour(MonoBehaviour mb)
        {
            if (mb._inBehaviourList)
            {
                mb._inBehaviourList = false;
                _behaviours.Remove(mb);
            }
        }

        // Awake once when first active, then OnEnable/OnDisable as activation and enabled change.
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (mb._destroyed || (object)mb._gameObject == null || mb._gameObject._destroying)
            {
                return;
            }
            GameObject go = mb._gameObject;
            if (go.activeInHierarchy && !mb._awoken)
            {
                mb._awoken = true;
                Messages.CallMessage(mb, Messages.Table(mb.GetType()).Awake, null);
                if (mb._destroyed)
                {
                    return;
                }
            }
            bool active = go.activeInHierarchy;
            bool shouldRun = active && mb._enabled && mb._awoken;
            if (shouldRun && !mb._onEnableCalled)
            {
                mb._onEnableCalled = true;
                Messages.CallMessage(mb, Messages.Table(mb.GetType()).OnEnable, null);
            }
            else if (!shouldRun && mb._onEnableCalled)
            {
                mb._onEnableCalled = false;
                Messages.CallMessage(mb, Messages.Table(mb.GetType()).OnDisable, null);
            }
            if (!go.activeInHierarchy)
            {
                Coroutines.StopAll(mb);
            }
        }

        internal static void RefreshActivation(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go._components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        RefreshBehaviour(mb);
                    }
                }
            }
        }

        // Puts a hierarchy into the scene (Instantiate, parenting under a scene object) or takes it out.
        internal static void SetInScene(GameObject root, bool inScene)
        {
            List<GameObject> tree = Subtree(root);
            if (inScene)
            {
                foreach (GameObject go in tree)
                {
                    if (!go._inScene)
                    {
                        go._inScene = true;
                        _sceneObjects.Add(go);
                    }
                    foreach (Component c in go._components)
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null && !mb._destroyed)
                        {
                            AddBehaviour(mb);
                        }
                    }
                }
                RefreshActivation(root);
            }
            else
            {
                foreach (GameObject go in tree)
                {
                    go._inScene = false;
                }
                RefreshActivation(root);
                foreach (GameObject go in tree)
                {
                    _sceneObjects.Remove(go);
                    foreach (Component c in go._components)
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null)
                        {
                            RemoveBehaviour(mb);
                        }
                    }
                }
            }
        }

        internal static void OnParentChanged(GameObject go)
        {
            if ((object)go == null || go._destroyed)
            {
                return;
            }
            Transform parent = go.transform._parent;
            bool inScene = (object)parent == null ? go._inScene : parent._gameObject._inScene;
            if (inScene != go._inScene)
            {
                SetInScene(go, inScene);
            }
            else if (go._inScene)
            {
                RefreshActivation(go);
            }
        }

        private static void EnsureStarted(MonoBehaviour mb)
        {
            if (!mb._started)
            {
                mb._started = true;
                Messages.CallMessage(mb, Messages.Table(mb.GetType()).Start, null);
            }
        }

        private static void RunPass(Func<MessageTable, System.Reflection.MethodInfo> message)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb._onEnableCalled || mb._destroyed)
                {
                    continue;
                }
                System.Reflection.MethodInfo m = message(Messages.Table(mb.GetType()));
                if (m == null)
                {
                    continue;
                }
                EnsureStarted(mb);
                if (mb._onEnableCalled && !mb._destroyed)
                {
                    Messages.CallMessage(mb, m, null);
                }
            }
        }

        private static void RunFixedSteps()
        {
            int steps = 0;
            while (Time._fixedTimeD + Time._fixedDeltaTime <= Time._timeD + 1e-6)
            {
                // Catch-up is capped at 20 fixed steps per frame. Past that, fixed time jumps
                // straight to the frame time and the skipped steps never run. Unity bounds
                // catch-up with Time.maximumDeltaTime instead of a step count.
                if (steps++ >= 20)
                {
                    Time._fixedTimeD = Time._timeD;
                    break;
                }
                Time._fixedTimeD += Time._fixedDeltaTime;
                Coroutines.FixedStepCount++;
                Time._inFixedStep = true;
                try
                {
                    RunPass(t => t.FixedUpdate);
                    PhysicsWorld.Step(Time._fixedDeltaTime);
                    Coroutines.RunFixedPass();
                }
                finally
                {
                    Time._inFixedStep = false;
                }
            }
        }

        // A message to every script on the active objects, enabled or not.
        internal static void SendToAll(Func<MessageTable, System.Reflection.MethodInfo> message, object[] args)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._destroyed || !mb._awoken || !mb._gameObject.activeInHierarchy)
                {
                    continue;
                }
                Messages.CallMessage(mb, message(Messages.Table(mb.GetType())), args);
            }
        }

        // ---------- internal: destruction ----------

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (t > 0f)
            {
                _delayedDestroy.Add(new KeyValuePair<Object, double>(obj, Time._timeD + t));
            }
            else if (!_pendingDestroy.Contains(obj))
            {
                _pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name +
                    "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj._destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                if (mb._onEnableCalled)
                {
                    mb._onEnableCalled = false;
                    Messages.CallMessage(mb, Messages.Table(mb.GetType()).OnDisable, null);
                }
                if (mb._awoken && !mb._destroyed)
                {
                    Messages.CallMessage(mb, Messages.Table(mb.GetType()).OnDestroy, null);
                }
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
                RemoveBehaviour(mb);
            }
            c._destroyed = true;
            if ((object)c._gameObject != null)
            {
                c._gameObject._components.Remove(c);
            }
        }

        // OnDisable on the whole hierarchy, then OnDestroy, then every part is gone.
        private static void DestroyGameObject(GameObject root)
        {
            if (root._destroying)
            {
                return;
            }
            List<GameObject> tree = Subtree(root);
            foreach (GameObject go in tree)
            {
                go._destroying = true;
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb._onEnableCalled && !mb._destroyed)
                    {
                        mb._onEnableCalled = false;
                        Messages.CallMessage(mb, Messages.Table(mb.GetType()).OnDisable, null);
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb._awoken && !mb._destroyed)
                    {
                        Messages.CallMessage(mb, Messages.Table(mb.GetType()).OnDestroy, null);
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null)
                    {
                        Coroutines.StopAll(mb);
                        Invokes.Cancel(mb, null);
                        RemoveBehaviour(mb);
                    }
                    c._destroyed = true;
                }
                go._destroyed = true;
                _sceneObjects.Remove(go);
            }
            Transform parent = root.transform._parent;
            if ((object)parent != null)
            {
                parent._children.Remove(root.transform);
            }
        }

        private static void ProcessDestroys()
        {
            for (int i = 0; i < _delayedDestroy.Count; i++)
            {
                if (_delayedDestroy[i].Value <= Time._timeD + 1e-6)
                {
                    QueueDestroy(_delayedDestroy[i].Key, 0f);
                    _delayedDestroy.RemoveAt(i);
                    i--;
                }
            }
            int rounds = 0;
            while (_pendingDestroy.Count > 0 && rounds++ < 100)
            {
                Object[] batch = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        // ---------- internal: level loading ----------

        internal static AsyncOperation QueueLevelLoad(string name)
        {
            _pendingLevel = name;
            _pendingLevelOperation = new AsyncOperation();
            return _pendingLevelOperation;
        }

        private static void ProcessLevelLoad()
        {
            if (_pendingLevel == null)
            {
                return;
            }
            string name = _pendingLevel;
            AsyncOperation operation = _pendingLevelOperation;
            _pendingLevel = null;
            _pendingLevelOperation = null;

            // Roots that scripts make while the scene closes (from OnDestroy) close with it, as Unity
            // cleans them up.
            bool closed;
            do
            {
                closed = false;
                foreach (GameObject go in _sceneObjects.ToArray())
                {
                    if (Object.IsAlive(go) && (object)go.transform._parent == null && !go._dontDestroyOnLoad)
                    {
                        DestroyNow(go);
                        closed = true;
                    }
                }
            }
            while (closed);
            ProcessDestroys();

            Application.SetLoadedLevel(name);
            Time._levelLoadTimeD = Time._timeD;
            if (BuildScene != null)
            {
                try
                {
                    BuildScene(name);
                }
                catch (Exception e)
                {
                    ReportException(e);
                }
            }
            SendToAll(t => t.OnLevelWasLoaded, new object[] { Application.loadedLevel });
            operation._isDone = true;
            operation._progress = 1f;
        }

        internal static void SendApplicationQuit()
        {
            SendToAll(t => t.OnApplicationQuit, null);
        }
    }
}
