// Stand-in for the Unity engine's scene tree and frame loop (UnityEngine, UnityEngine.SceneManagement):
// not Unity, only the members that the game's scripts and the example call. Engine is the host's side:
// it builds scenes by registered code, runs frames and calls the scripts by name as Unity does.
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

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, Quaternion.identity);

        /// <summary>
        /// The rotation argument is ignored, unlike Unity, which applies it to the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = GameObject.Copy(original);
            clone.name += "(Clone)";
            clone.transform.position = position;
            Engine.Awaken(clone);
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        bool active = true;
        internal readonly List<Component> components = new();
        public Transform transform { get; private set; }

        /// <summary>
        /// Of the listed types only RectTransform counts, and only to choose the transform, unlike
        /// Unity, which adds each listed component.
        /// </summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.roots.Add(this);
        }

        internal static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            if (copy.transform is RectTransform rect) { rect.sizeDelta = ((RectTransform)original.transform).sizeDelta; }
            foreach (var c in original.components.Where(c => c is not Transform)) { copy.Attach(c.Copy()); }
            foreach (var child in original.transform.children) { Copy(child.gameObject).transform.SetParent(copy.transform, false); }
            return copy;
        }

        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T AddComponent<T>() where T : Component, new() { var c = new T(); Attach(c); return c; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) { Engine.Awaken(this); }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }

        // As in Unity, the first step runs at once; then one step a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            // The coroutine belongs to no object and keeps running when its object is deactivated,
            // unlike Unity, which stops it, and nothing is returned where Unity returns a
            // Coroutine.
            if (routine.MoveNext()) { Engine.coroutines.Add(routine); }
        }
    }

    // Positions are held relative to the parent, with no rotation or scale, so children move with it.
    public class Transform : Component
    {
        internal Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            if (parent == null) { Engine.roots.Remove(gameObject); } else { parent.children.Remove(this); }
            parent = p;
            if (p == null) { Engine.roots.Add(gameObject); } else { p.children.Add(this); }
            if (worldPositionStays) { position = world; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new();
        public static readonly List<string> Records = new();
        public static readonly string[] Layers = new string[32];
        public static bool Echo;
        public static string SceneName { get; private set; }
        internal static List<GameObject> roots = new();
        internal static readonly List<IEnumerator> coroutines = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static string pending;
        static bool loading;

        public static float Step => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);

        public static void Log(string line)
        {
            Records.Add(line);
            if (Echo) { Console.WriteLine(line); }
        }

        // Builds the scene now; static fields and PlayerPrefs live on.
        public static void Load(string name)
        {
            roots = new();
            coroutines.Clear();
            SceneName = name;
            Log("scene: " + name);
            loading = true;
            Scenes[name]();
            loading = false;
            foreach (var root in roots.ToList()) { Awaken(root); }
        }

        internal static void LoadLater(string name) => pending = name;

        internal static void Awaken(GameObject go)
        {
            if (loading || !go.activeInHierarchy) { return; }
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList()) { b.awoken = true; Send(b, "Awake"); }
            foreach (var child in go.transform.children.ToList()) { Awaken(child.gameObject); }
        }

        public static IEnumerable<GameObject> Live() => roots.ToList().SelectMany(Live);

        static IEnumerable<GameObject> Live(GameObject go) =>
            go.activeSelf ? go.transform.children.ToList().SelectMany(c => Live(c.gameObject)).Prepend(go) : Enumerable.Empty<GameObject>();

        static List<MonoBehaviour> Scripts() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // One frame: time, Start/Update, a physics step with FixedUpdate, coroutines, then a pending scene.
        public static void Frame()
        {
            Time.time += Step;
            var scripts = Scripts();
            foreach (var b in scripts.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            // Update runs before FixedUpdate here, and FixedUpdate and the physics step run once a
            // frame, unlike Unity, which runs them before Update as often as its fixed timestep
            // needs, possibly zero times.
            foreach (var b in scripts) { if (b.gameObject.activeInHierarchy) { Send(b, "Update"); } }
            foreach (var b in Scripts()) { if (b.gameObject.activeInHierarchy) { Send(b, "FixedUpdate"); } }
            Physics.Simulate(Step);
            foreach (var routine in coroutines.ToList())
            {
                // A yielded WWW is finished within this frame, blocking until its request ends,
                // unlike Unity, where the coroutine waits as many frames as the download takes.
                if (routine.Current is WWW www) { www.Wait(); }
                if (!routine.MoveNext()) { coroutines.Remove(routine); }
            }
            Input.touch = null;
            Input.key = null;
            if (pending != null) { var name = pending; pending = null; Load(name); }
        }

        public static void Touch(TouchPhase phase, Vector2 position)
        {
            Input.touch = new Touch { phase = phase, position = position };
            Input.mousePosition = position;
        }

        public static void Key(KeyCode key) => Input.key = key;

        public static void Pause(bool pause)
        {
            foreach (var b in Scripts()) { Send(b, "OnApplicationPause", pause); }
        }

        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.LoadLater(name);
    }
}
