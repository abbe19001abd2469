// Stand-in for Unity's object model (UnityEngine): GameObjects holding components, found by name and
// tag, and the components the game's scripts use. Nothing is drawn and no real physics is run; the
// frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, there is no parent and child hierarchy: each scene object sits in one flat
    /// list of the Engine, and a component's transform is its object's own Transform, so a position
    /// is always a world position.
    /// </summary>
    public class Object
    {
        public string name;

        // Takes effect at the end of the frame; null is ignored, as Unity does.
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // In this stub, only a GameObject original can be copied; Unity also takes a
            // component, clones that component's whole object and returns the copy's component.
            return (T)(Object)Engine.Clone(original as GameObject);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            (copy as GameObject).transform.position = position;
            return copy;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool keepOnLoad;
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) : this(name, true) { }

        // A prefab is made outside the scene: it is never found, updated or unloaded.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
                Engine.objects.Add(this);
        }

        /// <summary>
        /// This stub only sets the flag, unlike Unity, which also sends OnEnable or OnDisable to
        /// the object's behaviours when the state changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        // The first active object of the scene with that name.
        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found)
                    return found;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Adds the components it requires first, as Unity does.
        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType))
                    AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // A RectTransform takes the place of the plain Transform.
            if (component is Transform t && transform != null)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // There is no hierarchy here, so only the object itself is searched.
        public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();

        public override string ToString() => gameObject.name + " (" + GetType().FullName + ")";
    }

    public class Transform : Component
    {
        public Vector3 position;

        public void Translate(Vector3 translation)
        {
            position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
        }

        // Only the drawing order changes in Unity, and nothing is drawn here.
        public void SetAsLastSibling() { }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        // Centred on the pivot.
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        // Kept as a coroutine that calls the method once the time is up.
        public void Invoke(string methodName, float time) => coroutines.Add(new Coroutine { steps = Later(methodName), wait = time });

        IEnumerator Later(string methodName)
        {
            Engine.Send(this, methodName);
            yield break;
        }

        // Runs at once up to the first yield, as Unity does.
        public void StartCoroutine(string methodName)
        {
            var routine = new Coroutine { name = methodName, steps = (IEnumerator)Engine.Send(this, methodName) };
            if (routine.steps != null && routine.Step())
                coroutines.Add(routine);
        }

        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.name == methodName);
    }

    internal class Coroutine
    {
        public string name;
        public IEnumerator steps;
        public float wait;

        public bool Step()
        {
            if (!steps.MoveNext())
                return false;
            // A yielded WaitForSeconds sets the delay; any other yielded value, a nested coroutine
            // too, only waits for the next tick here, while Unity waits for a yielded coroutine to
            // finish.
            wait = steps.Current is WaitForSeconds w ? w.seconds : 0f;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Camera : Behaviour
    {
        // The first active camera tagged MainCamera.
        public static Camera main => Engine.objects.Where(o => o.activeSelf && o.tag == "MainCamera")
                                                   .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // Screen and world are mapped 1:1.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public float startWidth;
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// No clip is played in this stub, and isPlaying stays true once set, unlike Unity, where
        /// it turns false again when the clip ends or Stop is called.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    // Makes its object a moving point for the Engine's collisions.
    public class Rigidbody2D : Component
    {
        [NonSerialized] internal Vector3? lastPosition;
        [NonSerialized] internal HashSet<BoxCollider2D> touching = new HashSet<BoxCollider2D>();
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract bool Holds(Vector3 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1f, 1f);

        internal override bool Holds(Vector3 p)
        {
            return Math.Abs(p.x - transform.position.x - offset.x) <= size.x / 2f
                && Math.Abs(p.y - transform.position.y - offset.y) <= size.y / 2f;
        }

        // The normal of the face a point moving from 'from' to 'to' crossed: the axis it reached last.
        internal Vector2 Normal(Vector3 from, Vector3 to)
        {
            float dx = from.x - transform.position.x - offset.x, dy = from.y - transform.position.y - offset.y;
            float tx = Entry(dx, to.x - from.x, size.x), ty = Entry(dy, to.y - from.y, size.y);
            return tx >= ty ? new Vector2(Math.Sign(dx), 0f) : new Vector2(0f, Math.Sign(dy));
        }

        static float Entry(float distance, float move, float size)
        {
            if (Math.Abs(distance) <= size / 2f || move == 0f)
                return float.NegativeInfinity;
            return (Math.Abs(distance) - size / 2f) / Math.Abs(move);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Holds(Vector3 p)
        {
            float dx = p.x - transform.position.x, dy = p.y - transform.position.y;
            // This stub's circle has no offset and is always centred on the object's position,
            // unlike Unity's CircleCollider2D, which has an offset.
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
