// Stand-in for the Unity engine: the frame loop, messages by name, time, input, logging and the stand-in-only calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's own calls for the host and the tests: run a frame, press keys, register scenes
    /// and resources, make a prefab, and reset the world.
    /// </summary>
    public static class StandIn
    {
        /// <summary>
        /// Runs one frame: Start for new behaviours, then FixedUpdate, Update and the engine's own
        /// components (animators, audio), each with the frame's scaled delta time.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            Time.time += Time.deltaTime;

            List<MonoBehaviour> behaviours = Engine.Behaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.isActiveAndEnabled && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Engine.Send(b, "Start");
                }
            }
            // Runs FixedUpdate exactly once per frame with the frame's delta time; Unity runs it
            // on the fixed timestep, which can mean zero or several calls in one frame.
            foreach (MonoBehaviour b in behaviours) if (b.isActiveAndEnabled && !b.destroyed) Engine.Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in behaviours) if (b.isActiveAndEnabled && !b.destroyed) Engine.Send(b, "Update");
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    var ticked = c as Engine.ITicked;
                    if (ticked != null && ((Behaviour)c).enabled && !c.destroyed) ticked.Tick(Time.deltaTime);
                }
            }
            Input.EndFrame();
        }

        public static void Frames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Frame(deltaTime);
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ReleaseKey(KeyCode key) { Input.Release(key); }

        /// <summary>
        /// SceneManager.LoadSceneAsync(sceneName) runs the builder; objects it makes are awoken once it
        /// has finished, as a loaded scene's are.
        /// </summary>
        public static void RegisterScene(string sceneName, Action builder) { Engine.scenes[sceneName] = builder; }

        /// <summary>
        /// Resources.LoadAsync(path) serves the asset.
        /// </summary>
        public static void RegisterResource(string path, Object asset) { Engine.resources[path] = asset; }

        /// <summary>
        /// Takes the object out of the world, as an asset: no messages, not found, kept by scene loads.
        /// Instantiate makes live copies of it.
        /// </summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        /// <summary>
        /// Destroys every object and clears time, input, the registries and the kept preferences.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.roots.ToArray()) Object.Destroy(go);
            Engine.roots.Clear();
            Engine.scenes.Clear();
            Engine.resources.Clear();
            Engine.reset?.Invoke();
            Time.timeScale = 1f;
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.unscaledTime = 0f;
            Input.Clear();
            Application.quitRequested = false;
            Application.isEditor = false;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.openedURL = null;
        }
    }

    internal static class Engine
    {
        internal interface ITicked
        {
            void Tick(float deltaTime);
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static Action reset;
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static int suspended;

        internal static List<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Walk(root, list);
            return list;
        }

        static void Walk(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, list);
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            }
            return list;
        }

        internal static void Send(Component target, string message)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    // Only parameterless methods are found, and their return value is ignored, so
                    // an IEnumerator Start does not run as a coroutine here the way it does in
                    // Unity.
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(message + " of " + target.name + ": " + e.InnerException);
            }
        }

        internal static void Awake(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || b.awoken || suspended > 0) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (suspended > 0 || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Awake(c);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void Suspend(Action build)
        {
            suspended++;
            try { build(); }
            finally { suspended--; }
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var go = new GameObject(source.name);
            go.layer = source.layer;
            go.tag = source.tag;
            if (!source.activeSelf) go.SetActive(false);
            Transform t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localEulerAngles = source.transform.localEulerAngles;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                CopySerialized(c, copy);
                copy.gameObject = go;
                go.components.Add(copy);
            }
            if (parent != null) t.SetParent(parent);
            foreach (Transform child in source.transform.children) Clone(child.gameObject, t);
            return go;
        }

        /// <summary>
        /// Copies the fields the engine serializes: public ones and those marked SerializeField; lists
        /// and arrays into new containers.
        /// </summary>
        internal static void CopySerialized(Component from, Component to)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    object value = f.GetValue(from);
                    // Nested objects other than arrays and lists are copied by reference; Unity's
                    // Instantiate gives copies their own instances of serializable class fields.
                    if (value is Array) value = ((Array)value).Clone();
                    else if (value != null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        value = Activator.CreateInstance(f.FieldType, value);
                    f.SetValue(to, value);
                }
            }
        }

        internal static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            Transform parent = go.transform.parent;
            if (parent != null) parent.children.Remove(go.transform);
            roots.Remove(go);
            go.destroyed = true;
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform) return;
            if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send(c, "OnDestroy");
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
    }

    /// <summary>
    /// Keys pressed with StandIn.PressKey are down for the next frame and held until released.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        internal static void Release(KeyCode key) { held.Remove(key); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); }
    }

    /// <summary>
    /// Writes each message to the console, prefixed with its kind.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// The context argument is ignored; in Unity it ties the message to that object in the
        /// editor console.
        /// </summary>
        public static void Log(object message, Object context = null) { Write("Log", message); }
        public static void LogWarning(object message, Object context = null) { Write("Warning", message); }
        public static void LogError(object message, Object context = null) { Write("Error", message); }

        static void Write(string type, object message)
        {
            Console.WriteLine(type + ": " + message);
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static partial class Application
    {
        /// <summary>
        /// False, as in a built player; a test may set it to act as the editor.
        /// </summary>
        public static bool isEditor { get; set; }
        /// <summary>
        /// Always true here; in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Fixed here; Unity reports the platform the code actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>
        /// Set by Quit; the host stops when it sees it.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Only sets a flag that the host reads; a Unity player quits, and the editor ignores the
        /// call.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Mesh : Object { }

    public class MeshFilter : Component { }
}
