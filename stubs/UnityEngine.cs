// Stand-in for the Unity engine (UnityEngine): objects and components, the lifecycle messages,
// coroutines, plain sphere physics and the frame step, with only what the game's scripts and the
// example host use. It draws nothing and plays no sound. Engine is the host's handle on the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static GameObject Instantiate(GameObject original)
        {
            // Awake and OnEnable of the clone wait for the next Step, where Unity runs them inside
            // Instantiate for an active clone; components are copied shallowly, so a list field is
            // shared with the original, where Unity gives the clone its own copy.
            GameObject clone = new GameObject(original.name + "(Clone)", false);
            clone.tag = original.tag;
            clone.activeSelf = original.activeSelf;
            foreach (Component c in original.components)
            {
                Component copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour m)
                {
                    m.awoken = m.started = false;
                    m.routines = new List<Routine>();
                }
                clone.Attach(copy);
            }
            return clone;
        }

        public static void Destroy(Object o)
        {
            // Takes effect at once, so == null holds right after the call; Unity destroys at the
            // end of the frame.
            o.destroyed = true;
            if (o is GameObject g)
            {
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
        }

        /// <summary>
        /// Does nothing: Engine.Reset still destroys the object, where Unity keeps it across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                Attach(new Transform { gameObject = this });
            }
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        internal void Attach(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Engine.behaviours.Add(m);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            Attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            // Only this object's own components; Unity also searches its children.
            return components.OfType<T>().ToArray();
        }

        public void SetActive(bool value)
        {
            // Deactivating calls no OnDisable, and activating wakes only this object's behaviours,
            // not its children's; Unity does both.
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling && Time.frameCount > 0)
            {
                components.OfType<MonoBehaviour>().ToList().ForEach(Engine.Enable);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    internal class Routine
    {
        public string name;
        public IEnumerator body;
        public float wake;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        public void StartCoroutine(string methodName)
        {
            Begin(methodName, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Begin(null, routine);
        }

        public void StopCoroutine(string methodName)
        {
            routines.RemoveAll(r => r.name == methodName);
        }

        void Begin(string name, IEnumerator body)
        {
            Routine r = new Routine { name = name, body = body };
            routines.Add(r);
            Advance(r);
        }

        void Advance(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
            }
            else if (r.body.Current is WaitForSeconds wait)
            {
                r.wake = Time.time + wait.seconds;
            }
        }

        internal void Resume()
        {
            foreach (Routine r in routines.ToList())
            {
                if (routines.Contains(r) && Time.time >= r.wake)
                {
                    Advance(r);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Unloads the scene: every object is destroyed and time starts again.
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            behaviours.Clear();
            Physics.touching.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
        }

        public static void Step()
        {
            // Every frame is 0.02 s and runs FixedUpdate exactly once; in Unity deltaTime varies
            // and FixedUpdate can run any number of times per frame.
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour m in behaviours.ToList())
            {
                if (!m.awoken && m.gameObject.activeInHierarchy)
                {
                    Enable(m);
                }
            }
            foreach (MonoBehaviour m in behaviours.ToList())
            {
                if (!m.started && m.isActiveAndEnabled)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
            Each("FixedUpdate");
            Physics.Simulate();
            Each("Update");
            // Coroutines pause while their behaviour is disabled or its object inactive and resume
            // later; Unity stops them when the object is deactivated and keeps them running on a
            // disabled behaviour.
            behaviours.Where(m => m.isActiveAndEnabled).ToList().ForEach(m => m.Resume());
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in behaviours.ToList())
            {
                if (m.started && m.isActiveAndEnabled)
                {
                    Send(m, message);
                }
            }
        }

        internal static void Enable(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled)
            {
                Send(m, "OnEnable");
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, name)] = method;
            }
            return method;
        }

        // Calls the message on the behaviour when its script has it; an exception is logged, as Unity does.
        internal static void Send(MonoBehaviour m, string message, object argument = null)
        {
            MethodInfo method = Method(m.GetType(), message);
            try
            {
                method?.Invoke(m, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        /// <summary>
        /// Ignores the parents' scale, which Unity multiplies in.
        /// </summary>
        public Vector3 lossyScale => localScale;
        public Transform parent;

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 eulers)
        {
            rotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;

        public void AddForce(Vector3 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    // Every collider is a sphere of this radius about the object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public readonly GameObject gameObject;

        internal Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<T> Active<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static bool Overlap(Vector3 a, Vector3 b, float distance)
        {
            return (a - b).magnitude < distance;
        }

        public static bool CheckSphere(Vector3 position, float radius)
        {
            return Active<Collider>().Any(c => Overlap(c.transform.position, position, c.radius + radius));
        }

        internal static void Simulate()
        {
            foreach (Rigidbody body in Active<Rigidbody>().Where(b => !b.isKinematic))
            {
                if (body.useGravity)
                {
                    body.velocity += gravity * Time.deltaTime;
                }
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = Active<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (Overlap(a.transform.position, b.transform.position, a.radius + b.radius))
                    {
                        now.Add((a, b));
                    }
                }
            }
            List<(Collider, Collider)> begun = now.Where(pair => !touching.Contains(pair)).ToList();
            touching = now;
            foreach ((Collider a, Collider b) in begun)
            {
                Hit(a, b);
                Hit(b, a);
            }
        }

        /// <summary>
        /// Any two overlapping colliders get the message, with or without a Rigidbody, and they
        /// pass through each other; Unity needs a Rigidbody for these events, a non-kinematic one
        /// for OnCollisionEnter, and pushes solid bodies apart.
        /// </summary>
        static void Hit(Collider self, Collider other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (trigger)
                {
                    Engine.Send(m, "OnTriggerEnter", other);
                }
                else
                {
                    Engine.Send(m, "OnCollisionEnter", new Collision(other.gameObject));
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    // The host presses keys here: held while down, pressed in the frame they went down.
    public static class Input
    {
        public static readonly HashSet<string> held = new HashSet<string>();
        public static readonly HashSet<string> pressed = new HashSet<string>();

        public static bool GetKey(string name)
        {
            return held.Contains(name);
        }

        public static bool GetKeyDown(string name)
        {
            return pressed.Contains(name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 9f / 16f;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // A perspective view: viewport (0,0) is the bottom left, z the distance from the camera.
        public Vector3 ViewportToWorldPoint(Vector3 point)
        {
            float half = point.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            Vector3 local = new Vector3((point.x * 2f - 1f) * half * aspect, (point.y * 2f - 1f) * half, point.z);
            return transform.position + transform.rotation * local;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "sunflower");

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
            }
        }

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message);
            }
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Ignores the value; Unity sets the named parameter.
        /// </summary>
        public void SetBool(string name, bool value)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop; in Unity it turns false when a clip that does not loop
        /// ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
