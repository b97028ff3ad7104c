// Stand-in for the Unity engine: only the members that the scripts, the host in example/ and the tests call.
// No renderer, physics, audio or path-finding; objects, components, their lifecycle, coroutines, Invoke
// timers, scene loads, PlayerPrefs and the vector math run for real. EngineLoop and Input.Hold are the
// host's handle, not engine API.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

[assembly: InternalsVisibleTo("example")]

#pragma warning disable CS0660, CS0661 // == stands for the engine's "destroyed is null"; identity stays the default
namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool destroyed;

        public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;
        public static bool operator ==(Object a, Object b) => a || b ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Immediate: the object gets no more calls, and reads as null from then on.</summary>
        public static void Destroy(Object obj)
        {
            // Destruction here is immediate. Unity instead defers it to the end of the current
            // frame.
            if (!obj) return;
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                g.transform.parent = null;
                foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var c in g.components.ToArray()) Destroy(c);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                EngineLoop.components.Remove(c);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) =>
            EngineLoop.components.Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) =>
            EngineLoop.components.OfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy) Wake();
        }

        void Wake()
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToArray()) c.Wake();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Wake();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type));
            if (activeInHierarchy && c is MonoBehaviour b) b.Wake();
            return c;
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            EngineLoop.components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Calls the named method, private too, on each script of an active object.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                if (b) b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake");
        }

        internal object Call(string methodName, params object[] args)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        /// <summary>Runs to the first yield at once; the rest runs in later frames while this object lives.</summary>
        public void StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
        /// <summary>
        /// Unity's StartCoroutine returns a Coroutine handle, while this one returns nothing.
        /// </summary>
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));
        public void Invoke(string methodName, float time) => EngineLoop.timers.Add((this, methodName, EngineLoop.time + time));
    }

    public class Transform : Component
    {
        /// <summary>
        /// In Unity, a child's world position follows its parent. Here it is set only directly.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>Position and rotation are world values: a parent's move doesn't carry its children.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Transform GetChild(int index) => children[index];
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            float degrees = 180 / MathF.PI;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees, MathF.Atan2(d.x, d.z) * degrees, 0);
        }
    }

    public class Rigidbody : Component { public bool isKinematic; }
    public class Collider : Component { }
    public class Camera : Behaviour { public float fieldOfView = 60; }
    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Animation : Behaviour
    {
        string clip;
        public void CrossFade(string animation) => clip = animation;
        public bool IsPlaying(string animation) => clip == animation;
    }

    public class CanvasRenderer
    {
        float alpha = 1;
        public void SetAlpha(float value) => alpha = value;
        public float GetAlpha() => alpha;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees; turns about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) => About(0, 1, 0, y) * About(1, 0, 0, x) * About(0, 0, 1, z);
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        static Quaternion About(float ax, float ay, float az, float degrees)
        {
            float s = MathF.Sin(degrees * MathF.PI / 360);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(degrees * MathF.PI / 360));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class PlayerPrefs
    {
        /// <summary>One value a key, an int or a float; each Get reads only its own kind.</summary>
        internal static readonly Dictionary<string, object> saved = new Dictionary<string, object>();
        public static int GetInt(string key) => saved.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => saved.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static KeyCode? held;
        public static bool GetKey(KeyCode key) => held == key;

        /// <summary>The host's handle: holds the key through the next frame.</summary>
        public static void Hold(KeyCode key) => held = key;
        internal static void Release() => held = null;
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static int loadedLevel => Array.IndexOf(SceneManager.buildScenes, SceneManager.GetActiveScene().name);
        public static void LoadLevel(int index) => SceneManager.LoadScene(SceneManager.buildScenes[index]);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>The host's handle: runs frames of 1/60 s each.</summary>
    public static class EngineLoop
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> timers = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static double time;
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double since;
        }

        /// <summary>Runs the frames of that span of game time, at least one.</summary>
        public static void Run(float seconds)
        {
            for (int n = Math.Max(1, (int)MathF.Round(seconds * 60)); n > 0; n--) Frame();
        }

        static void Frame()
        {
            frame++;
            // Every frame lasts a fixed 1/60 s scaled by timeScale, unlike Unity's measured frame
            // time. A timeScale of 0 therefore freezes coroutine waits and Invoke timers.
            Time.deltaTime = Time.timeScale / 60;
            time += Time.deltaTime;
            foreach (var op in loads.ToArray())
            {
                // Unity raises progress as the data loads. Here it jumps to 0.9 on the first frame
                // and the scene loads on the next.
                if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
                loads.Remove(op);
                SceneManager.LoadScene(op.scene);
                op.progress = 1;
                op.isDone = true;
            }
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                if (b.Call("Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (var b in Live().Where(b => b.started)) b.Call("Update");
            foreach (var r in routines.ToArray())
            {
                if (!r.owner) routines.Remove(r);
                else if (r.frame < frame && r.body.Current switch
                {
                    WaitForSeconds wait => time - r.since >= wait.seconds - 1e-4,
                    AsyncOperation op => op.isDone,
                    _ => true
                }) Step(r);
            }
            foreach (var t in timers.ToArray().Where(t => time >= t.due - 1e-4))
            {
                timers.Remove(t);
                if (t.owner) t.owner.Call(t.method);
            }
            Input.Release();
        }

        static IEnumerable<MonoBehaviour> Live() =>
            components.OfType<MonoBehaviour>().ToArray().Where(b => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            r.frame = frame;
            r.since = time;
            if (!r.body.MoveNext()) routines.Remove(r);
        }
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
        /// <summary>The build's scene list, set by the host; Application.loadedLevel indexes it.</summary>
        public static string[] buildScenes = { };
        public static event Action<Scene> sceneLoaded;
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            if (!buildScenes.Contains(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Unity completes a LoadScene call in the next frame. Here the old objects are
            // destroyed and sceneLoaded is raised within the call.
            foreach (var t in EngineLoop.components.OfType<Transform>().ToArray()) Object.Destroy(t.gameObject);
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!buildScenes.Contains(sceneName))
            {
                LoadScene(sceneName);
                return null;
            }
            var op = new AsyncOperation { scene = sceneName };
            EngineLoop.loads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        float current;
        public float value { get => current; set => current = Math.Clamp(value, 0, 1); }
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

        /// <summary>No renderer: the alpha is set at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }

    public class Text : Behaviour { public string text = ""; }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;

        /// <summary>Keeps the destination; no path-finding.</summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}

// Named by the scripts' usings only.
namespace UnityEngine.Advertisements { }
