// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI): only what the game's
// scripts call, plus Engine, the frame loop that the start runs in the engine's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // Clones the object and its children, with their components, under parent; a clone's fields
        // keep the original's values.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = Clone(original, parent);
            clone.Wake();
            return clone;
        }

        /// <summary>
        /// References between components are copied as they are, so a clone's field that points
        /// into the original's hierarchy still points there. Unity instead remaps such references
        /// to the clone's own objects.
        /// </summary>
        static GameObject Clone(GameObject original, Transform parent)
        {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            clone.transform.position = original.transform.position;
            clone.transform.eulerAngles = original.transform.eulerAngles;
            clone.transform.parent = parent;
            foreach (Component c in original.components)
                clone.components.Add(c.CopyTo(clone));
            foreach (Transform child in original.transform)
                Clone(child.gameObject, clone.transform);
            return clone;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        /// <summary>
        /// The Transform is not in this list, so GetComponent&lt;Transform&gt;() gives null here,
        /// while Unity returns the object's Transform.
        /// </summary>
        internal List<Component> components = new List<Component>();

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only Awake is sent. Unity also sends OnEnable when an object becomes active and
        /// OnDisable when it goes inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        // Awake, once, for the components of this object and its children that are active.
        internal void Wake()
        {
            if (!activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
                if (!c.awoken)
                {
                    c.awoken = true;
                    c.Send("Awake");
                }
            foreach (Transform child in transform)
                child.gameObject.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        IEnumerable<GameObject> Tree() => transform.Cast<Transform>().SelectMany(t => t.gameObject.Tree()).Prepend(this);

        /// <summary>
        /// Names are matched whole, unlike Unity, where a name containing '/' is read as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool enabled = true;
        internal bool awoken, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = false;
            return c;
        }

        // Calls a message method by name, private ones too; an exception is printed and play goes on.
        internal void Send(string message, params object[] args)
        {
            try { GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            if (c.Step())
                Engine.routines.Add(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float wait;

        // Runs to the next yield; false when the routine has ended.
        internal bool Step()
        {
            if (!routine.MoveNext())
                return false;
            wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Position and eulerAngles are world values; a parent does not move its children.
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();
        public Vector3 position, eulerAngles;

        public Quaternion rotation => new Quaternion { eulerAngles = eulerAngles };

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

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
    }

    public class BoxCollider : Component
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
        public Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials;
        object copiesOf;

        // This renderer's own copies of its materials, made on first use.
        public Material[] materials
        {
            get
            {
                if (copiesOf != this)
                {
                    sharedMaterials = Array.ConvertAll(sharedMaterials, m => new Material { color = m.color });
                    copiesOf = this;
                }
                return sharedMaterials;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public enum RigidbodyConstraints { FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public class Camera : Component
    {
        public float depth, orthographicSize = 5;
        public int cullingMask = -1;

        // For a camera looking straight down: screen x is world x, screen y is world z.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * unit, eye.y - position.z, eye.z + (position.y - Screen.height / 2f) * unit);
        }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class Collision { }

    public static class Physics
    {
        // Straight down only: hits the highest enabled box whose top lies below the start box and whose
        // x/z footprint overlaps it.
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation)
        {
            hitInfo = new RaycastHit();
            float bottom = center.y - halfExtents.y, highest = float.MinValue;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Bounds b = box.bounds;
                float top = b.center.y + b.extents.y;
                if (box.enabled && top <= bottom + 0.001f && top > highest
                    && Math.Abs(b.center.x - center.x) < b.extents.x + halfExtents.x
                    && Math.Abs(b.center.z - center.z) < b.extents.z + halfExtents.z)
                {
                    highest = top;
                    hitInfo.point = new Vector3(center.x, top, center.z);
                }
            }
            return highest > float.MinValue;
        }

        // Drops each falling body, lowest first, to rest on what lies below it; it gets OnCollisionEnter
        // when it lands.
        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().OrderBy(r => r.transform.position.y))
            {
                BoxCollider box = body.GetComponent<BoxCollider>();
                if (body.isKinematic || !body.useGravity || box == null)
                    continue;
                Bounds b = box.bounds;
                float drop = b.center.y - b.extents.y - (BoxCast(b.center, b.extents, Vector3.down, out RaycastHit hit, new Quaternion()) ? hit.point.y : b.center.y);
                if (drop > 0.001f)
                {
                    body.transform.position.y -= drop;
                    foreach (Component c in body.gameObject.components.ToArray())
                        c.Send("OnCollisionEnter", new Collision());
                }
            }
        }
    }

    public struct LayerMask
    {
        // Layer names by number, as the project's settings hold them; the start fills it.
        public static string[] names = new string[32];
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode { C, LeftArrow, RightArrow, Mouse0 }

    public static class Input
    {
        public static Vector3 mousePosition;
        // Pressed in this frame; forgotten at its end.
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        // Any hue, saturation and value, opaque.
        public static Color ColorHSV()
        {
            float h = random.NextSingle() * 6, s = random.NextSingle(), v = random.NextSingle();
            Func<float, float> channel = n => v - v * s * Math.Clamp(Math.Min((n + h) % 6, 4 - (n + h) % 6), 0, 1);
            return new Color(channel(5), channel(3), channel(1));
        }
    }

    // Stand-in only: the engine's frame, which the start calls.
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();

        // Forgets the scene, so that another can be built.
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Component[] live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();
            // Start is sent to disabled components too, unlike Unity, which waits until a script
            // is enabled.
            foreach (Component c in live)
                if (!c.started)
                {
                    c.started = true;
                    c.Send("Start");
                }
            foreach (Component c in live)
                if (c && c.enabled && c.gameObject.activeInHierarchy)
                    c.Send("Update");
            // Coroutines keep running after their object is destroyed or deactivated, whereas
            // Unity stops them then.
            foreach (Coroutine r in routines.ToArray())
                if ((r.wait -= deltaTime) <= 0 && !r.Step())
                    routines.Remove(r);
            Physics.Step();
            foreach (GameObject o in doomed)
                Remove(o);
            doomed.Clear();
            Input.keysDown.Clear();
        }

        static void Remove(GameObject o)
        {
            foreach (Transform child in o.transform)
                Remove(child.gameObject);
            o.transform.parent = null;
            o.destroyed = true;
            objects.Remove(o);
            foreach (Component c in o.components)
            {
                if (c.awoken)
                    c.Send("OnDestroy");
                c.destroyed = true;
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(l => l(arg0));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class ToggleGroup : MonoBehaviour { }

    public class Toggle : MonoBehaviour
    {
        public ToggleGroup group;
        bool on;
        UnityEvent<bool> events;
        object eventsOf;

        // Not copied by Instantiate: a cloned toggle starts with no listeners.
        public UnityEvent<bool> onValueChanged
        {
            get
            {
                if (eventsOf != this)
                {
                    events = new UnityEvent<bool>();
                    eventsOf = this;
                }
                return events;
            }
        }

        // Turning it on turns the others of its group off first; each change fires its event.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                if (value && group)
                    foreach (Toggle t in FindObjectsOfType<Toggle>())
                        if (t != this && t.group == group)
                            t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }
}
