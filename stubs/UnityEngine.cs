// Stand-in for the Unity engine, which is not rebuilt: only the members the game's scripts call, plus
// Engine, the host side that runs frames and resets state for the example and the tests.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Routine> routines = new();
        internal static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new();
        internal static double time;
        internal static int frame, pendingScene = -1;
        public static bool quit;

        /// <summary>One frame of dt seconds: Start for new behaviours, Update, due Invokes and coroutines, then a pending scene load.</summary>
        public static void Frame(float dt = 1f / 60)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => !b.started))
                if (b.Live) { b.started = true; b.Call("Start"); }
            foreach (var b in live)
                if (b.Live && b.started) b.Call("Update");
            foreach (var call in invokes.Where(c => c.time <= time).ToList())
            {
                invokes.Remove(call);
                call.owner.Call(call.method);
            }
            foreach (var r in routines.ToList())
                if (!r.done && r.frame < frame && r.until <= time) r.Step();
            routines.RemoveAll(r => r.done);
            if (pendingScene >= 0) SceneManager.Load();
        }

        /// <summary>Frames of dt seconds for a span of seconds, or until Application.Quit.</summary>
        public static void Run(float seconds, float dt = 1f / 60)
        {
            for (int i = 0; i < Math.Ceiling(seconds / dt - 1e-4) && !quit; i++) Frame(dt);
        }

        public static void Reset()
        {
            Clear();
            time = 0;
            quit = false;
            Time.timeScale = 1f;
            Application.reachability = null;
            SceneManager.Reset();
        }

        internal static void Clear()
        {
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            pendingScene = -1;
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public double until;
        public int frame;
        public bool done;

        public void Step()
        {
            if (!body.MoveNext()) done = true;
            frame = Engine.frame;
            until = Engine.time + (body.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // SetActive here runs no OnDisable when an object goes inactive, unlike Unity; it only
            // ends the coroutines of behaviours that are now inactive.
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Wake();
            if (was && !activeInHierarchy)
                foreach (var r in Engine.routines.Where(r => !r.owner.gameObject.activeInHierarchy)) r.done = true;
        }

        void Wake()
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Enable();
            // Children that an Awake or OnEnable above switched on were woken by that SetActive.
            foreach (var child in transform.children.Where(c => c.gameObject.activeSelf).ToList())
                if (child.gameObject.activeSelf) child.gameObject.Wake();
        }

        T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Attach(new T());
            if (c is MonoBehaviour b && activeInHierarchy) b.Enable();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method, private or not, on each behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                // A message with no receiver passes silently in this stub, unlike Unity, whose
                // default SendMessage logs an error.
                var m = b.GetType().GetMethod(methodName, MonoBehaviour.Any);
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: moving a parent does not move its children here, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new();

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// Only direct children match here, while Unity's Find also takes a path such as a/b.
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.gameObject.name == n);
        public Transform GetChild(int index) => children[index];

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.World ? q * rotation : rotation * q;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it runs no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal bool started;
        bool awake;

        internal bool Live => enabled && gameObject.activeInHierarchy;

        internal object Call(string method) => GetType().GetMethod(method, Any, Type.EmptyTypes)?.Invoke(this, null);

        internal void Enable()
        {
            if (!awake) { awake = true; Call("Awake"); }
            if (enabled) Call("OnEnable");
        }

        /// <summary>
        /// Runs even on an inactive object, where Unity refuses with an error, and returns nothing
        /// where Unity returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            r.Step();
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));

        public void StopAllCoroutines()
        {
            foreach (var r in Engine.routines.Where(r => r.owner == this)) r.done = true;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        internal static NetworkReachability? reachability;

        /// <summary>Read from the machine's network interfaces unless a test sets it.</summary>
        public static NetworkReachability internetReachability
        {
            get => reachability ?? (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
                ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            set => reachability = value;
        }

        /// <summary>
        /// Only prints the address; no browser opens.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
        /// <summary>
        /// Only sets Engine.quit, which stops Engine.Run; nothing closes.
        /// </summary>
        public static void Quit() => Engine.quit = true;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so values do not outlast the process, unlike Unity's saved prefs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new();
        public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";
        public static int GetInt(string key) => prefs.GetValueOrDefault(key) as int? ?? 0;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    /// <summary>
    /// Record equality is exact, while Unity's == on Vector3 accepts tiny differences.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new(0, 0, 0);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new(0, 0, 0, 1);

        /// <summary>Rotates z degrees about Z, then x about X, then y about Y, as the engine does.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            const float rad = MathF.PI / 180;
            return From(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(To(a) * To(b));
        static System.Numerics.Quaternion To(Quaternion q) => new(q.x, q.y, q.z, q.w);
        static Quaternion From(System.Numerics.Quaternion q) => new(q.X, q.Y, q.Z, q.W);
    }

    public enum Space { World, Self }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class SerializeField : Attribute { }

    public class Rigidbody : Component
    {
        /// <summary>
        /// No physics runs here: velocity and isKinematic are stored and never act.
        /// </summary>
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Camera : Behaviour { }
    public class AudioSource : Behaviour { public bool mute; }
    public class Light : Behaviour { public float intensity = 1f; }
    public class CanvasGroup : Component { public float alpha = 1f; }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Material { }
    public class Texture { }
    public class Sprite { }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>Raised after a load so that the host builds the new scene's objects.</summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>Acts at the end of the frame: the old scene's objects are dropped.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        internal static void Load()
        {
            active.buildIndex = Engine.pendingScene;
            Engine.Clear();
            sceneLoaded?.Invoke(active);
        }

        internal static void Reset()
        {
            active = default;
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Set from the start here, while in Unity current is null until an EventSystem exists.
        /// </summary>
        public static EventSystem current = new();
        public GameObject currentSelectedGameObject;
    }
}
