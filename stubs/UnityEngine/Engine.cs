// Stand-in for the Unity player loop, driven by the host: scenes built through BuildScene, frames
// run with Step, keys held and let go, prefabs, Instantiate, Destroy, coroutines, time, input and
// in-memory PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, float at)> doomed = new List<(Object, float)>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static AsyncOperation loading;
        static string loadingName;
        static int frame;
        internal static float time;
        internal static string sceneName = string.Empty;

        /// <summary>Builds the named scene's objects; the host registers it.</summary>
        public static Action<string> BuildScene;

        /// <summary>A fresh device: no scene, no saved prefs, every service signed out.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            later.Clear();
            loading = null;
            sceneName = string.Empty;
            time = 0;
            Time.timeScale = 1;
            Time.realtimeSinceStartup = Time.timeSinceLevelLoad = Time.deltaTime = 0;
            Input.held.Clear();
            Input.Next();
            PlayerPrefs.DeleteAll();
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.Reset();
            AppodealAds.Unity.Api.Appodeal.Reset();
            Purchasing.UnityPurchasing.Reset();
        }

        /// <summary>Takes an object and its children out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
            return prefab;
        }

        public static void Hold(KeyCode key)
        {
            if (Input.held.Add(key)) Input.down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (Input.held.Remove(key)) Input.up.Add(key);
        }

        /// <summary>One frame: scene loading, Awake and Start, FixedUpdate, Update, coroutines, LateUpdate.</summary>
        public static void Step(float seconds = 0.02f)
        {
            frame++;
            // Real time here is the sum of the Step lengths, and deltaTime is exactly seconds
            // times timeScale; Unity measures both from the clock.
            Time.realtimeSinceStartup += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            if (loading != null) AdvanceLoading();
            Wake();
            // FixedUpdate runs exactly once per Step whatever its length, sees fixedDeltaTime as
            // deltaTime, and does not run while timeScale is 0. Unity runs as many fixed steps as
            // fit into the elapsed game time, which can be none or several in one frame.
            if (Time.timeScale > 0)
            {
                float delta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Time.deltaTime = delta;
            }
            Send("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frame && time >= r.until && !Advance(r)) routines.Remove(r);
            }
            Send("LateUpdate");
            Action[] answers = later.ToArray();
            later.Clear();
            foreach (Action answer in answers) answer();
            foreach (var d in doomed.ToArray())
            {
                if (time < d.at) continue;
                doomed.Remove(d);
                Kill(d.target);
            }
            Input.Next();
        }

        internal static void Later(Action answer) => later.Add(answer);

        internal static List<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        static IEnumerable<Component> LiveComponents() => Live().SelectMany(g => g.components).ToList();

        static void Wake()
        {
            bool woken = true;
            while (woken)
            {
                woken = Awaken(LiveComponents());
                foreach (Component c in LiveComponents())
                {
                    if (c.started || c.destroyed || !c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled)) continue;
                    c.started = woken = true;
                    if (Call(c, "Start") is IEnumerator body) ((MonoBehaviour)c).StartCoroutine(body);
                }
            }
        }

        static bool Awaken(IEnumerable<Component> components)
        {
            bool any = false;
            foreach (Component c in components)
            {
                if (c.awoken || c.destroyed || !c.gameObject.activeInHierarchy) continue;
                c.awoken = any = true;
                Call(c, "Awake");
            }
            return any;
        }

        static void Send(string message)
        {
            foreach (Component c in LiveComponents())
            {
                if (c.started && !c.destroyed && c.gameObject.activeInHierarchy && c is Behaviour b && b.enabled) Call(c, message);
            }
        }

        internal static object Call(Component c, string name, object arg = null)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Object); t = t.BaseType)
                    method = t.GetMethods(Fields).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return null;
            object[] args = method.GetParameters().Length == 1 ? new[] { arg } : null;
            // An exception from a script's method leaves Step and stops the run, whereas Unity
            // logs it and goes on with the next call.
            return method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        static bool Advance(Routine r)
        {
            r.frame = frame;
            if (!r.body.MoveNext()) return false;
            r.until = r.body.Current is WaitForSeconds wait ? time + wait.seconds : time;
            return true;
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target) doomed.Add((target, time + delay));
        }

        static void Kill(Object target)
        {
            if (!target) return;
            target.destroyed = true;
            if (target is Component c)
            {
                c.gameObject.components.Remove(c);
                if (c.awoken) Call(c, "OnDestroy");
                return;
            }
            var g = (GameObject)target;
            foreach (Component part in g.components.ToArray())
            {
                part.destroyed = true;
                if (part.awoken) Call(part, "OnDestroy");
            }
            foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
            g.transform.Attach(null);
            objects.Remove(g);
        }

        internal static AsyncOperation Load(string name)
        {
            loadingName = name;
            return loading = new AsyncOperation();
        }

        static void AdvanceLoading()
        {
            // Every load here takes three Steps: progress goes from 0 to 0.45 to 0.9, and the
            // third Step swaps the scene and reports 1. Unity's timing depends on the actual load.
            if (loading.progress < 0.85f)
            {
                loading.progress += 0.45f;
                return;
            }
            foreach (GameObject g in objects.ToArray()) Kill(g);
            routines.Clear();
            doomed.Clear();
            sceneName = loadingName;
            Time.timeSinceLevelLoad = 0;
            BuildScene?.Invoke(loadingName);
            loading.progress = 1;
            loading.isDone = true;
            loading = null;
        }

        /// <summary>As Unity's serializer does, serialized strings, arrays and lists start empty.</summary>
        internal static void SerializedDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, string.Empty);
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized) yield return f;
                }
            }
        }

        /// <summary>Copies an object with its children and components; references into the original point into the copy.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
                }
            }
            Awaken(map.Values.OfType<Component>().ToList());
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.Attach(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(Remap(item, map));
                    return copy;
                case Dictionary<string, object> d:
                    return new Dictionary<string, object>(d);
                default:
                    return value;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { Space, LeftArrow, RightArrow, Z }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        internal static void Next()
        {
            down.Clear();
            up.Clear();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Only "Jump" is mapped, to Space, and any other name gives false; Unity reads the Input
        /// Manager and throws for a name that isn't set up.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && down.Contains(KeyCode.Space);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Does nothing here, where Unity writes the values to disk.
        /// </summary>
        public static void Save() { }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, OSXPlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Reports only the three desktop players, picked from the host OS, and never
        /// WindowsEditor, unlike Unity running in its editor.
        /// </summary>
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// OpenURL and Quit only print a line here: no browser opens and the process keeps running,
        /// unlike Unity's.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => Console.WriteLine("Quit");
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Load(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
