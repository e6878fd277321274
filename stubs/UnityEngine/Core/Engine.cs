// Stand-in for the Unity player loop (Unity engine core): the lifecycle messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy), the frame loop with a fixed time step, scenes
// registered by the host and loaded as Unity loads them, end-of-frame destroys and Instantiate's clone.
// The host and tests drive it: Engine.RegisterScene, Engine.BuildPrefab, Engine.Boot, Engine.Frame/Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        public string name;
        public int buildIndex;
        public bool isLoaded;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public static class Engine
    {
        /// <summary>
        /// Each Frame advances the clock by exactly this step (1/30 s), so game time depends only
        /// on how many frames run, whereas in Unity deltaTime varies with the real time each frame
        /// takes.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly SceneData prefabs = new SceneData { name = "Prefabs" };
        internal static readonly SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true, buildIndex = -1 };
        internal static SceneData ActiveSceneData = new SceneData { name = "Untitled", isLoaded = true };
        static SceneData building;
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<(string name, AsyncOperation operation)> pendingLoads = new List<(string, AsyncOperation)>();

        /// <summary>How many exceptions the game's messages threw (Unity logs them and goes on).</summary>
        public static int ExceptionCount { get; private set; }

        static Engine()
        {
            loaded.Add(ActiveSceneData);
        }

        internal static SceneData SceneForNewObjects
        {
            get { return building ?? ActiveSceneData; }
        }

        internal static IEnumerable<GameObject> LoadedRoots()
        {
            return loaded.Concat(new[] { DontDestroyScene }).SelectMany(s => s.roots.ToArray());
        }

        internal static bool NeedsRectTransform(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.Namespace == "UnityEngine.UI" || t.Namespace == "TMPro")
                    return true;
            return false;
        }

        // ----- scenes -----

        /// <summary>Registers a scene: the builder creates its objects, as a scene file holds them.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!sceneOrder.Contains(name))
                sceneOrder.Add(name);
            sceneBuilders[name] = build;
        }

        /// <summary>Builds a prefab asset for Resources: never awake, never found.</summary>
        public static GameObject BuildPrefab(string path, Action<GameObject> build)
        {
            SceneData previous = building;
            building = prefabs;
            GameObject root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            root.isAsset = true;
            try
            {
                build?.Invoke(root);
            }
            finally
            {
                building = previous;
            }
            prefabs.roots.Clear();
            pendingAwake.RemoveAll(c => c.gameObject.isAsset);
            Resources.Add(path, root);
            return root;
        }

        /// <summary>Loads the first scene at once, as the player does at launch.</summary>
        public static void Boot(string sceneName)
        {
            LoadNow(sceneName);
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            pendingLoads.Add((name, operation));
            return operation;
        }

        internal static Scene ActiveScene
        {
            get { return new Scene(ActiveSceneData); }
        }

        static void LoadNow(string name)
        {
            foreach (SceneData old in loaded.ToArray())
            {
                foreach (GameObject root in old.roots.ToArray())
                    DestroyNow(root);
                old.isLoaded = false;
            }
            loaded.Clear();
            SceneData scene = new SceneData { name = name, buildIndex = sceneOrder.IndexOf(name), isLoaded = true };
            loaded.Add(scene);
            ActiveSceneData = scene;
            building = scene;
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                building = null;
            }
            pendingAwake.Clear();
            foreach (GameObject root in scene.roots.ToArray())
                Activate(root);
        }

        // ----- lifecycle -----

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name + "/" + parameterCount);
            if (methodCache.TryGetValue(key, out MethodInfo cached))
                return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            methodCache[key] = found;
            return found;
        }

        internal static bool HasMethod(Component component, string name)
        {
            return FindMethod(component.GetType(), name, 0) != null;
        }

        /// <summary>Calls a message or method by name, logging what it throws, as Unity does.</summary>
        public static object Call(Object target, string name, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionCount++;
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Added(Component component)
        {
            live.Add(component);
            if (building != null)
                pendingAwake.Add(component);
            else if (component.gameObject.activeInHierarchy)
                Wake(component);
        }

        static void Wake(Component component)
        {
            if (component.destroyed)
                return;
            if (!component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake");
            }
            if (!component.destroyed && component.IsEnabled && !component.enableCalled && component.gameObject.activeInHierarchy)
            {
                component.enableCalled = true;
                Call(component, "OnEnable");
                if (!component.started && !startQueue.Contains(component))
                    startQueue.Add(component);
            }
        }

        static void Sleep(Component component)
        {
            if (component.enableCalled && !component.destroyed)
            {
                component.enableCalled = false;
                Call(component, "OnDisable");
            }
        }

        static void Activate(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants(false).ToArray())
                foreach (Component component in go.components.ToArray())
                    if (go.activeInHierarchy)
                        Wake(component);
        }

        static void Deactivate(GameObject root)
        {
            foreach (GameObject go in root.SelfAndDescendants(true).ToArray())
            {
                foreach (Component component in go.components.ToArray())
                    Sleep(component);
                coroutines.RemoveAll(c => c.owner.gameObject == go);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (building != null)
                return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
                Activate(go);
            else if (!now && wasActive)
                Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (building != null || !behaviour.awoken || !behaviour.gameObject.activeInHierarchy)
                return;
            if (behaviour.enabled)
                Wake(behaviour);
            else
                Sleep(behaviour);
        }

        internal static IEnumerable<Object> FindActive(Type type)
        {
            if (type == typeof(GameObject))
                return LoadedRoots().SelectMany(r => r.SelfAndDescendants(false));
            return LoadedRoots().SelectMany(r => r.SelfAndDescendants(false))
                .SelectMany(go => go.components).Where(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        // ----- destroy -----

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroyQueue.Add((target, Time.time + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target == null)
                return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component component in go.components.ToArray())
                    DestroyComponent(component);
                if (go.transform.parentValue != null)
                    go.transform.parentValue.children.Remove(go.transform);
                else
                    go.sceneData?.roots.Remove(go);
                go.destroyed = true;
            }
            else if (target is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (target is Component component)
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                target.destroyed = true;
            }
        }

        static void DestroyComponent(Component component)
        {
            if (component.destroyed)
                return;
            Sleep(component);
            if (component.awoken)
                Call(component, "OnDestroy");
            component.destroyed = true;
            live.Remove(component);
            startQueue.Remove(component);
            coroutines.RemoveAll(c => c.owner == component);
            invokes.RemoveAll(i => i.owner == component);
        }

        // ----- coroutines and invokes -----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && match(c)).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Advance(Coroutine coroutine)
        {
            coroutine.stepFrame = Time.frameCount;
            coroutine.wait = null;
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    ExceptionCount++;
                    Debug.LogException(e);
                    more = false;
                    coroutine.stack.Clear();
                    break;
                }
                if (!more)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds seconds)
                    coroutine.resumeTime = Time.time + seconds.seconds;
                else if (current != null && !(current is WaitForEndOfFrame))
                    coroutine.wait = current;
                return;
            }
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        static bool Ready(Coroutine coroutine)
        {
            if (coroutine.stepFrame == Time.frameCount || Time.time < coroutine.resumeTime)
                return false;
            switch (coroutine.wait)
            {
                case Coroutine other: return other.done;
                case AsyncOperation operation: return operation.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return true;
            }
        }

        sealed class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == owner && i.method == method);
        }

        // ----- the frame loop -----

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            foreach (Component component in startQueue.ToArray())
            {
                if (component.destroyed || !component.gameObject.activeInHierarchy || !component.IsEnabled)
                    continue;
                startQueue.Remove(component);
                component.started = true;
                if (Call(component, "Start") is IEnumerator routine && component is MonoBehaviour mono)
                    StartCoroutine(mono, routine, "Start");
            }
            // No FixedUpdate is sent anywhere in this loop, unlike Unity, which calls FixedUpdate
            // on its fixed physics step before Update.
            SendToLive("Update");
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (!invokes.Contains(call) || Time.time < call.time)
                    continue;
                if (call.owner == null)
                {
                    invokes.Remove(call);
                    continue;
                }
                if (call.repeat > 0f)
                    call.time += call.repeat;
                else
                    invokes.Remove(call);
                Call(call.owner, call.method);
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (!coroutine.done && coroutines.Contains(coroutine) && Ready(coroutine))
                    Advance(coroutine);
            DG.Tweening.DOTween.EngineUpdate(Time.deltaTime);
            SendToLive("LateUpdate");
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.time > Time.time)
                    continue;
                destroyQueue.Remove(entry);
                DestroyNow(entry.target);
            }
            foreach (var load in pendingLoads.ToArray())
            {
                pendingLoads.Remove(load);
                LoadNow(load.name);
                load.operation.isDone = true;
            }
        }

        static void SendToLive(string message)
        {
            foreach (Component component in live.ToArray())
                if (component.started && !component.destroyed && component.enableCalled && HasMethod(component, message))
                    Call(component, message);
        }

        /// <summary>Runs frames for the given game seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 0.001));
            for (int i = 0; i < frames; i++)
                Frame();
        }

        /// <summary>Ends the run as the player does: OnApplicationQuit to every object, prefs saved.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent; Unity goes on to call OnDisable and OnDestroy on the
            // objects as the player shuts down, which this stub does not.
            foreach (Component component in live.ToArray())
                if (component.awoken && !component.destroyed)
                    Call(component, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Creates a component as Unity does: its constructor where it has one without
        /// arguments, then serialized strings, lists, arrays and [Serializable] objects left null are
        /// given empty values, as Unity's serializer gives them.</summary>
        internal static Component Create(Type type)
        {
            object component;
            try
            {
                component = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                component = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            foreach (FieldInfo field in SerializedFields(type))
            {
                if (field.GetValue(component) != null || typeof(Object).IsAssignableFrom(field.FieldType))
                    continue;
                if (field.FieldType == typeof(string))
                    field.SetValue(component, "");
                else if (field.FieldType.IsArray)
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                else if (!field.FieldType.IsValueType && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            }
            return (Component)component;
        }

        // ----- Instantiate -----

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                return (Object)CloneValue(original, new Dictionary<object, object>(), 0, true);
            Dictionary<object, object> map = new Dictionary<object, object>();
            SceneData previous = building;
            building = prefabs;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from)
                        CopyFields(from, (Component)pair.Value, map);
            }
            finally
            {
                building = previous;
                prefabs.roots.Clear();
            }
            copy.name = source.name + "(Clone)";
            copy.isAsset = false;
            foreach (GameObject go in copy.SelfAndDescendants(true))
                go.isAsset = false;
            copy.sceneData = null;
            if (parent != null)
            {
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
                copy.MoveToScene(parent.gameObject.sceneData);
                // Only the position is set from the source's world position; rotation and scale
                // are not touched here, whereas Unity's instantiateInWorldSpace keeps all three in
                // world space.
                if (worldSpace)
                    copy.transform.position = source.transform.position;
            }
            else
            {
                copy.MoveToScene(building ?? ActiveSceneData);
            }
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            List<Component> created = map.Values.OfType<Component>().ToList();
            pendingAwake.RemoveAll(created.Contains);
            if (building != null)
                pendingAwake.AddRange(created);
            else if (copy.activeInHierarchy)
                Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            if (source.transform is RectTransform)
                copy.ReplaceTransform(new RectTransform());
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed)
                    continue;
                Component clone = Create(component.GetType());
                copy.AttachComponent(clone);
                live.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                prefabs.roots.Remove(childCopy);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static bool Serialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsNotSerialized
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                && SerializableType(field.FieldType);
        }

        static bool SerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
                return true;
            if (typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return type.GetArrayRank() == 1 && SerializableType(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return SerializableType(type.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsPointer)
                return false;
            if (type.Namespace != null && type.Namespace.StartsWith("System"))
                return false;
            return type.IsValueType || (type.Attributes & TypeAttributes.Serializable) != 0;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(field))
                        yield return field;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
                field.SetValue(to, CloneValue(field.GetValue(from), map, 0, false));
        }

        static object CloneValue(object value, Dictionary<object, object> map, int depth, bool top)
        {
            if (value == null)
                return null;
            if (value is Object unityObject && !top)
                return map.TryGetValue(unityObject, out object mapped) ? mapped : unityObject;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
                return value;
            if (depth > 10)
                return null;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1, false), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    copy.Add(CloneValue(item, map, depth + 1, false));
                return copy;
            }
            if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine") && type.IsValueType)
                return value;
            object instance;
            try
            {
                instance = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                instance = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            // The clone of a non-GameObject asset takes the original's name as it is, unlike
            // Unity, which appends "(Clone)" to it as it does for GameObjects.
            if (top)
                ((Object)instance).name = ((Object)value).name;
            foreach (FieldInfo field in SerializedFields(type))
                field.SetValue(instance, CloneValue(field.GetValue(value), map, depth + 1, false));
            return instance;
        }
    }
}
