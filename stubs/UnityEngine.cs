// Stand-in for the Unity engine: not the engine and no part of the game. It holds only the
// members that src/ calls, plus Engine, Input.Hold, Animator.parameters and
// SceneManager.sceneLoaded, through which the host (example/) builds a scene and drives frames.
// No rendering, no real physics engine, no editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum KeyCode
    {
        Space,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// False for null and for an object destroyed at the end of an earlier frame.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Deactivating sends no OnDisable, unlike Unity, which calls OnDisable on each enabled
        /// behaviour.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeSelf;
            activeSelf = value;
            if (value && !wasActive)
            {
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.awake).ToList())
                {
                    Engine.Send(behaviour, "OnEnable");
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Collider2D : Component
    {
    }

    /// <summary>
    /// An axis-aligned box of size centred on the transform.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>
    /// Mass 1, no gravity; nothing blocks its movement.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Animator : Component
    {
        /// <summary>
        /// Every bool and trigger as last set; a trigger stays set once set.
        /// </summary>
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        /// <summary>
        /// In Unity, a transition that fires on a trigger resets it; here it stays true until
        /// overwritten.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;

        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 for every call, in FixedUpdate and Update alike. In Unity, deltaTime is
        /// the measured time of the frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frameCount * deltaTime;
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// Host side: these keys alone are held from the next frame on, and go down in that frame.
        /// </summary>
        public static void Hold(IEnumerable<KeyCode> keys)
        {
            held = new HashSet<KeyCode>(keys);
            down = new HashSet<KeyCode>(keys);
        }

        internal static void EndFrame() => down.Clear();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Any axis name other than "Horizontal" reads the up and down arrows. Unity throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.RightArrow, KeyCode.LeftArrow)
            : Axis(KeyCode.UpArrow, KeyCode.DownArrow);

        private static float Axis(KeyCode positive, KeyCode negative) => (held.Contains(positive) ? 1 : 0) - (held.Contains(negative) ? 1 : 0);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Hits the first active collider on layerMask that overlaps the box swept from origin
        /// along direction; angle is not used.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 travel = direction * distance;
            Vector2 swept = new Vector2(size.x + Math.Abs(travel.x), size.y + Math.Abs(travel.y));
            Vector2 centre = origin + travel * 0.5f;
            return new RaycastHit2D { collider = Engine.Colliders().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Engine.Overlap(centre, swept, c)) };
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and the process goes on, whereas a Unity player shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>
    /// Host side: the scene's objects and the frame step.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frameCount;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// One frame of deltaTime: Awake and OnEnable, Start, FixedUpdate, the physics step,
        /// Update, coroutines, then the objects destroyed in it go.
        /// </summary>
        public static void Step()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awake))
            {
                behaviour.awake = Send(behaviour, "Awake");
                if (behaviour.awake)
                {
                    Send(behaviour, "OnEnable");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = Send(behaviour, "Start");
            }
            Behaviours().ForEach(b => Send(b, "FixedUpdate"));
            PhysicsStep();
            Behaviours().ForEach(b => Send(b, "Update"));
            foreach (var coroutine in coroutines.Where(c => Time.time >= c.resumeAt).ToList())
            {
                coroutines.Remove(coroutine);
                if (coroutine.owner)
                {
                    Resume(coroutine.owner, coroutine.routine);
                }
            }
            doomed.ForEach(Remove);
            doomed.Clear();
            Input.EndFrame();
            frameCount++;
        }

        internal static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            objects.Remove(obj);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        /// <summary>
        /// Calls the behaviour's method of that name, if it has one; false when its object is
        /// inactive or destroyed, and then nothing is called.
        /// </summary>
        internal static bool Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!behaviour || !behaviour.gameObject.activeSelf)
            {
                return false;
            }
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
            return true;
        }

        internal static List<BoxCollider2D> Colliders() => objects.Where(o => o.activeSelf).Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null).ToList();

        internal static bool Overlap(Vector2 centre, Vector2 size, BoxCollider2D other)
        {
            Vector2 position = other.transform.position;
            return Math.Abs(centre.x - position.x) < (size.x + other.size.x) / 2 && Math.Abs(centre.y - position.y) < (size.y + other.size.y) / 2;
        }

        private static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Moves each active Rigidbody2D by its velocity, then sends OnTriggerEnter2D to both
        /// objects of every two colliders that began to overlap.
        /// </summary>
        private static void PhysicsStep()
        {
            foreach (Rigidbody2D body in objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null))
            {
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }
            List<BoxCollider2D> colliders = Colliders();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Overlap(colliders[i].transform.position, colliders[i].size, colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Except(touching).ToList())
            {
                // Sent for any two overlapping boxes, with no isTrigger flag and no Rigidbody2D
                // required, unlike Unity, which needs a Rigidbody2D on one side and a trigger
                // collider.
                a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter2D", b));
                b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter2D", a));
            }
            touching = now;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Host side: called with the scene's name to build it, once the old objects are gone.
        /// </summary>
        public static Action<string> sceneLoaded;

        /// <summary>
        /// Clears and rebuilds at once, in the middle of the calling frame, where Unity finishes
        /// LoadScene in the next frame. sceneLoaded here is a plain field taking only the name, not
        /// Unity's event with Scene and LoadSceneMode.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.objects.Where(o => !o.kept).ToList().ForEach(Engine.Remove);
            sceneLoaded?.Invoke(sceneName);
        }
    }
}
