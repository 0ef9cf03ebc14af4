// Stand-in for the Unity engine's core: objects, messages, coroutines, time, input, prefs, resources and scenes, with the host API that runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Dead;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static GameObject Instantiate(GameObject original) => Engine.Copy(original);
        /// <summary>
        /// Destroys the object and its children at once, unlike Unity, which destroys it after the
        /// current frame's updates.
        /// </summary>
        public static void Destroy(GameObject o) => Engine.Destroy(o);
        public static void DontDestroyOnLoad(GameObject o) => o.kept = true;
        internal Object Clone() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        public int layer;
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Sync(this);
        }
        public T AddComponent<T>() where T : Component, new() => Engine.Add(this, new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(o => o.components).Where(c => c.on).OfType<T>().ToArray();
        IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        internal bool awoken, started, on;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; Engine.Sync(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            Engine.Advance(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in Engine.coroutines) if (coroutine.owner == this) coroutine.done = true;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal Coroutine inner;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1;
    }

    public enum KeyCode { None, G }

    public static class Input
    {
        internal static bool down, up;
        internal static KeyCode key;
        public static Vector3 mousePosition;
        /// <summary>
        /// The button number is ignored and any press counts, unlike Unity, which reports each
        /// mouse button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        /// <summary>
        /// Only the one key set for the current frame reads as pressed, and only None and G exist,
        /// unlike Unity's full set of keys.
        /// </summary>
        public static bool GetKeyDown(KeyCode code) => code == key;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080, unlike Unity, where it is the current screen or window width.
        /// </summary>
        public static int width = 1080;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int seed { set => random = new System.Random(value); }
        public static void InitState(int seed) => Random.seed = seed;
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// Values live only in this process's memory, unlike Unity, which writes them to disk;
        /// Reset empties them.
        /// </summary>
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> items = new Dictionary<string, Object>();
        /// <summary>
        /// The type argument is ignored, unlike Unity, which returns only an asset of the given
        /// type.
        /// </summary>
        public static Object Load(string path, Type type) => items.TryGetValue(path, out var o) ? o : null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    /// <summary>
    /// The host's side of the engine: scenes, resources, frames and input. Objects made inside Build
    /// get Awake and OnEnable only once the builder returns.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<(FieldInfo field, object value)> statics;
        internal static int sceneToLoad = -1;
        static bool building;
        static int frameCount;
        static float time, fixedTime;

        /// <summary>
        /// Starts afresh, as a new launch would: every object gone and every static field of the
        /// engine and the game back to its first value.
        /// </summary>
        public static void Reset(Assembly game)
        {
            statics ??= new[] { typeof(Engine).Assembly, game }.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && f.Name != nameof(statics)).Select(f => (f, f.GetValue(null))).ToList();
            objects.ForEach(o => o.destroyed = true);
            foreach (var (field, value) in statics)
            {
                if (value is IDictionary dictionary) dictionary.Clear();
                else if (value is IList list && !(value is Array)) list.Clear();
                else if (!field.IsInitOnly) field.SetValue(null, value);
            }
        }

        public static void Scene(int index, Action build) => scenes[index] = build;
        public static void Resource(string path, Object item) => Resources.items[path] = item;
        public static void Later(Action action) => later.Add(action);
        public static IEnumerable<T> All<T>() => Live().Where(c => c.on).OfType<T>();

        public static void Press(Vector3 position)
        {
            Input.mousePosition = position;
            Input.down = true;
        }
        public static void Release() => Input.up = true;
        public static void Key(KeyCode key) => Input.key = key;

        public static void Build(Action build)
        {
            building = true;
            build();
            building = false;
            foreach (var o in objects.ToArray()) if (o.transform.parent == null) Sync(o);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        public static void Frame(float seconds = 1f / 60)
        {
            frameCount++;
            var due = later.ToArray();
            later.Clear();
            for (fixedTime += seconds * Time.timeScale; fixedTime >= 0.02f - 1e-5f; fixedTime -= 0.02f)
            {
                Time.deltaTime = 0.02f;
                Broadcast("FixedUpdate");
                Physics.Step(0.02f);
            }
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Broadcast("Update");
            foreach (var c in coroutines.ToArray())
            {
                if (c.owner.Dead || !c.owner.gameObject.activeInHierarchy) c.done = true;
                if (!c.done && c.frame < frameCount && (c.inner == null || c.inner.done) && time >= c.resumeAt) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var action in due) action();
            Input.down = Input.up = false;
            Input.key = KeyCode.None;
            if (sceneToLoad >= 0) Load();
        }

        static void Load()
        {
            int index = sceneToLoad;
            sceneToLoad = -1;
            foreach (var o in objects.ToArray()) if (o.transform.parent == null && !o.kept) Destroy(o);
            Build(scenes[index]);
        }

        static Component[] Live() => objects.ToArray().SelectMany(o => o.components.ToArray()).ToArray();

        static void Broadcast(string message)
        {
            foreach (var c in Live()) if (c.on && !c.started) { c.started = true; Send(c, "Start"); }
            foreach (var c in Live()) if (c.on && c.started) Send(c, message);
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Advance(Coroutine c)
        {
            c.frame = frameCount;
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            c.inner = c.routine.Current as Coroutine;
            c.resumeAt = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static T Add<T>(GameObject o, T c) where T : Component
        {
            c.gameObject = o;
            o.components.Add(c);
            // While a builder runs, components get no Awake or OnEnable here; Build sends them
            // once the builder returns. Unity calls them inside AddComponent when the object is
            // active.
            if (!building) Sync(c);
            return c;
        }

        internal static void Sync(GameObject o)
        {
            if (building) return;
            foreach (var c in o.components.ToArray()) Sync(c);
            foreach (var t in o.transform.children.ToArray()) Sync(t.gameObject);
        }

        static void Sync(Component c)
        {
            if (c.gameObject.activeInHierarchy && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            bool on = c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
            if (on == c.on) return;
            c.on = on;
            Send(c, on ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(GameObject o)
        {
            if (o.destroyed) return;
            foreach (var c in o.components.ToArray())
            {
                bool wasOn = c.on;
                c.on = false;
                if (wasOn) Send(c, "OnDisable");
                if (c.awoken) Send(c, "OnDestroy");
            }
            foreach (var t in o.transform.children.ToArray()) Destroy(t.gameObject);
            o.destroyed = true;
            o.transform.parent = null;
            objects.Remove(o);
        }

        /// <summary>
        /// Copies the object with its children and components. A field or array element inside the
        /// copy that points into the original's hierarchy is pointed at the copy's own.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, null, map);
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            Sync(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, unlike Unity's Instantiate, which appends
            // (Clone).
            var copy = new GameObject(o.name) { layer = o.layer, active = o.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = o.transform.localPosition;
            copy.transform.localRotation = o.transform.localRotation;
            copy.transform.localScale = o.transform.localScale;
            map[o] = copy;
            map[o.transform] = copy.transform;
            foreach (var c in o.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and unserialized ones included,
                // unlike Unity's Instantiate, which copies only serialized fields.
                var clone = (Component)c.Clone();
                clone.gameObject = copy;
                clone.awoken = clone.started = clone.on = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var t in o.transform.children) CopyTree(t.gameObject, copy.transform, map);
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var type = c.GetType(); type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(c, mapped);
                    if (!(value is Object[] array)) continue;
                    array = (Object[])array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        if (array[i] is Object element && map.TryGetValue(element, out mapped)) array[i] = mapped;
                    field.SetValue(c, array);
                }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) => Engine.sceneToLoad = index;
    }
}
