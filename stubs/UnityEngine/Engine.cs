// Stand-in for the Unity player loop (UnityEngine). Not Unity API: the host (example/) and the tests
// drive the game through it. It keeps the scene's objects and the scenes the host registers, and a
// frame sends Awake, Start, FixedUpdate and Update by name, runs Invoke and coroutines, sends
// point-in-box collisions and mouse picks, and applies Destroy and LoadScene at its end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string sceneToLoad;
        static readonly List<GameObject> picked = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static GameObject Prefab(string name) => new GameObject(name, false);

        // Drops every object and all input, for a new start.
        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            picked.Clear();
            sceneToLoad = null;
            Time.time = 0f;
            Application.quitRequested = false;
            Input.mousePosition = Vector3.zero;
            Input.EndFrame();
        }

        // One frame; uiEvents are the clicks the event system sends before Update.
        public static void Frame(Action uiEvents = null)
        {
            // The behaviours of the objects active as the frame begins, each checked again as it is reached.
            var live = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in live)
                if (!b.awoken && b.gameObject.activeSelf) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in live)
                if (!b.started && b.gameObject.activeSelf) { b.started = true; Send(b, "Start"); }
            foreach (var b in live)
                if (b.started && b.gameObject.activeSelf) Send(b, "FixedUpdate");
            Collide();
            Pick();
            try
            {
                uiEvents?.Invoke();
            }
            catch (Exception e)
            {
                Log(e is TargetInvocationException ? e.InnerException : e);
            }
            foreach (var b in live)
                if (b.started && b.gameObject.activeSelf) Send(b, "Update");
            foreach (var b in live)
                if (b.gameObject.activeSelf) Tick(b);
            EndFrame();
        }

        // Calls a method by name, private ones too; a throw is logged and the frame goes on.
        public static object Send(Component target, string method, params object[] args)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                for (var type = target.GetType(); info == null && type != null; type = type.BaseType)
                    info = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                               .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                methods[key] = info;
            }
            try
            {
                return info?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
                return null;
            }
        }

        static void Log(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        static void SendAll(GameObject target, string method, params object[] args)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToArray())
                Send(b, method, args);
        }

        // Each object with a Rigidbody2D is a point; entering or leaving a solid box of another object
        // sends OnCollisionEnter2D or OnCollisionExit2D with the face's normal.
        static void Collide()
        {
            var boxes = objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<BoxCollider2D>())
                               .Where(b => !b.isTrigger).ToArray();
            foreach (var o in objects.ToArray())
            {
                var body = o.GetComponent<Rigidbody2D>();
                if (body == null)
                    continue;
                if (!o.activeSelf)
                {
                    body.touching.Clear();
                    body.lastPosition = null;
                    continue;
                }
                Vector3 to = o.transform.position, from = body.lastPosition ?? to;
                foreach (var box in boxes)
                {
                    bool inside = box.Holds(to);
                    if ((!inside && body.touching.Count == 0) || box.gameObject == o || inside == body.touching.Contains(box))
                        continue;
                    var collision = new Collision2D { gameObject = box.gameObject };
                    if (inside)
                    {
                        body.touching.Add(box);
                        collision.contacts = new[] { new ContactPoint2D { normal = box.Normal(from, to) } };
                        SendAll(o, "OnCollisionEnter2D", collision);
                    }
                    else
                    {
                        body.touching.Remove(box);
                        SendAll(o, "OnCollisionExit2D", collision);
                    }
                }
                body.lastPosition = o.transform.position;
            }
        }

        // Button 0 going down sends OnMouseDown to the objects whose collider holds the pointer;
        // coming up sends OnMouseUp to the same objects.
        static void Pick()
        {
            if (Input.GetMouseButton(0) && !Input.wasHeld)
            {
                picked.Clear();
                picked.AddRange(objects.Where(o => o.activeSelf && o.GetComponents<Collider2D>().Any(c => c.Holds(Input.mousePosition))));
                foreach (var o in picked)
                    SendAll(o, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0))
            {
                foreach (var o in picked)
                    SendAll(o, "OnMouseUp");
                picked.Clear();
            }
        }

        // Coroutines and Invoke timers of one behaviour.
        static void Tick(MonoBehaviour b)
        {
            foreach (var routine in b.coroutines.ToArray())
            {
                routine.wait -= Time.deltaTime;
                if (routine.wait <= 0f && b.coroutines.Contains(routine) && !routine.Step())
                    b.coroutines.Remove(routine);
            }
        }

        static void EndFrame()
        {
            foreach (var obj in destroyQueue)
            {
                if (obj is GameObject o)
                    objects.Remove(o);
                else if (obj is Component c)
                    c.gameObject.components.Remove(c);
            }
            destroyQueue.Clear();
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                objects.RemoveAll(o => !o.keepOnLoad);
                picked.Clear();
                scenes[scene]();
            }
            Input.EndFrame();
            Time.time += Time.deltaTime;
        }

        // A copy named "NAME(Clone)" in the scene, its components copied field by field; references
        // to the original and its components point at the copy's.
        internal static GameObject Clone(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            var map = new Dictionary<Object, Object> { [original] = copy };
            copy.components.Clear();
            foreach (var c in original.components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                map[c] = n;
                copy.components.Add(n);
            }
            copy.transform = (Transform)map[original.transform];
            foreach (var c in original.components)
                for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false))
                            continue;
                        object value = f.GetValue(c);
                        f.SetValue(map[c], value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                    }
            return copy;
        }
    }
}
