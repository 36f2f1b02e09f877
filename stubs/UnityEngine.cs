// Stand-in for the Unity engine (UnityEngine), which is not on this machine: a plain replacement
// that runs the game's scripts. Objects and components, the frame loop (Awake, Start, Update,
// coroutines, triggers, timed Destroy, mouse events), scene loads and the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class SerializeFieldAttribute : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>
    /// A destroyed object here still differs from null, unlike Unity, whose Object overloads == so
    /// that a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>Clones the object with its children and components; fields that point inside
        /// the original point at the clone's parts.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = original.Clone(null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            var scripts = map.Values.OfType<Component>().ToList();
            scripts.ForEach(c => c.Remap(map));
            scripts.ForEach(c => Engine.Call(c, "Awake"));
            return clone;
        }

        /// <summary>
        /// Only GameObjects are destroyed here: a component passed in becomes null and is skipped,
        /// while Unity removes that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj as GameObject, Engine.time + t));

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag, while Unity also calls OnEnable or OnDisable on the object's enabled
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake runs even when the object is inactive, unlike Unity, which waits until the
            // object is first activated.
            Engine.Call(component, "Awake");
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var component in components)
            {
                var c = component.Copy();
                c.gameObject = copy;
                copy.components.Add(c);
                map[component] = c;
            }
            foreach (var child in transform.children.ToList())
            {
                child.gameObject.Clone(copy.transform, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(gameObject, methodName);

        internal Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour script)
            {
                script.started = false;
            }
            return copy;
        }

        /// <summary>Points fields (and arrays) that name parts of a cloned object at the clone's parts.</summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(this);
                    if (value is Object o && map.TryGetValue(o, out var mapped))
                    {
                        field.SetValue(this, mapped);
                    }
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy[i] != null && map.TryGetValue(copy[i], out var m)) copy[i] = m;
                        }
                        field.SetValue(this, copy);
                    }
                }
            }
        }
    }

    public class Transform : Component
    {
        Vector3 place;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A parent's rotation and scale do not reach its children here, while in Unity children
        /// turn and scale with their parent.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Children move with their parent.</summary>
        public Vector3 position
        {
            get => place;
            set
            {
                var delta = value - place;
                place = value;
                children.ForEach(c => c.position += delta);
            }
        }

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }

        /// <summary>Moves in the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// A coroutine here stops only when its object is destroyed; Unity also stops it when the
        /// object is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Coroutine { owner = this, routine = routine });

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Size is the localScale itself, while Unity's bounds come from the sprite or mesh scaled
        /// by the transform.
        /// </summary>
        public Bounds bounds => new Bounds { center = transform.position, size = transform.localScale };
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// What Unity's player does each frame: scene loads, mouse events, Start and Update, coroutines,
    /// triggers and timed Destroys. play/ and the tests drive it.
    /// </summary>
    public static class Engine
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, double at)> destroys = new List<(GameObject, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static GameObject pressed;
        internal static double time;

        /// <summary>The mouse button (the finger) is down; play/ sets it and Input.mousePosition.</summary>
        public static bool mouseHeld;

        /// <summary>The scene's active objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy).ToList();

        /// <summary>Keeps an object and its children out of the scene, only to be cloned.</summary>
        public static GameObject Prefab(GameObject root)
        {
            objects.Remove(root);
            root.transform.children.ForEach(c => Prefab(c.gameObject));
            return root;
        }

        public static void Reset()
        {
            objects.Clear();
            destroys.Clear();
            coroutines.Clear();
            touching.Clear();
            pressed = null;
            mouseHeld = false;
            SceneManager.pending = null;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Frame();
        }

        public static void Frame()
        {
            if (SceneManager.pending is int scene)
            {
                SceneManager.pending = null;
                objects.Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(Remove);
                SceneManager.builders[scene]();
            }
            time += Time.deltaTime;
            Mouse();
            var scripts = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in scripts.Where(s => s.enabled && !s.gameObject.destroyed && s.gameObject.activeInHierarchy))
            {
                Call(script, "Update");
            }
            coroutines.Where(c => time >= c.at - 1e-6).ToList().ForEach(Step);
            Triggers();
            Predicate<(GameObject obj, double at)> due = d => d.at <= time + 1e-6;
            var gone = destroys.FindAll(due);
            destroys.RemoveAll(due);
            gone.ForEach(d => Remove(d.obj));
        }

        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            if (c.owner.gameObject.destroyed || !c.routine.MoveNext()) return;
            c.at = time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            coroutines.Add(c);
        }

        static void Remove(GameObject o)
        {
            if (o == null || o.destroyed) return;
            o.destroyed = true;
            objects.Remove(o);
            o.transform.children.ForEach(c => Remove(c.gameObject));
        }

        static void Mouse()
        {
            if (mouseHeld && pressed == null)
            {
                var point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The first object in creation order whose box holds the point is pressed, with z
                // ignored, where Unity raycasts and takes the nearest collider.
                pressed = objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<Collider>() != null && Overlap(o.transform, point, new Vector3(0, 0, 0)));
                if (pressed != null) Send(pressed, "OnMouseDown");
            }
            else if (mouseHeld)
            {
                Send(pressed, "OnMouseDrag");
            }
            else if (pressed != null)
            {
                Send(pressed, "OnMouseUp");
                pressed = null;
            }
        }

        /// <summary>OnTriggerEnter, once, when two colliders (boxes of position and localScale) start to overlap.</summary>
        static void Triggers()
        {
            // Any two enabled colliders of active objects touch when their position-and-scale
            // boxes overlap in x and y, ignoring rotation; Unity also needs one of them to be a
            // trigger and one to have a Rigidbody.
            var colliders = Objects.Select(o => o.GetComponent<Collider>()).Where(c => c != null && c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!Overlap(a.transform, b.transform.position, b.transform.localScale)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Send(a.gameObject, "OnTriggerEnter", b);
                    Send(b.gameObject, "OnTriggerEnter", a);
                }
            }
            touching = now;
        }

        static bool Overlap(Transform a, Vector3 center, Vector3 size) =>
            Math.Abs(a.position.x - center.x) * 2 < a.localScale.x + size.x && Math.Abs(a.position.y - center.y) * 2 < a.localScale.y + size.y;

        internal static void Send(GameObject o, string method, params object[] args) =>
            o.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, method, args));

        /// <summary>Calls a script's method by name, as Unity does; an exception is logged, as in Unity's console.</summary>
        internal static void Call(Component c, string method, params object[] args)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                methods[key] = info = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                info?.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}
