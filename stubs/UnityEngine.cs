// Stand-in for the Unity engine (UnityEngine): only the members the plug-in calls, plus the host's
// side (SceneManager.LoadScene, Application.Quit, Engine.RunFrame). No rendering, layout or world
// positions: values are plain fields, and Destroy takes effect at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Unity puts off destruction to the end of the frame. Here the children, the OnDestroy
        /// calls and the null equality all take effect before Destroy returns.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                go.transform.Detach();
                foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
                foreach (var c in go.components.ToList()) { c.Send("OnDestroy"); c.destroyed = true; }
            }
            else if (obj is Component component)
            {
                component.Send("OnDestroy");
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Unity works only on root objects. This marks any object given, and the mark stops Single
        /// loads from removing it only if the object is a root.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            ((target as GameObject) ?? ((Component)target).gameObject).persistent = true;

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.All().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        // Of the component types, only a Transform kind (RectTransform) is understood.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var transformType = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            var t = (Transform)Activator.CreateInstance(transformType);
            t.gameObject = this;
            this.components.Add(t);
            t.SetParent(null, false);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component
        {
            // Only Awake is sent. Unity also calls OnEnable and, before the first frame, Start. No
            // frame here calls Update either.
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            c.Send("Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // "A/B/C": a root object named A, its child B, and B's child C.
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            // A name with no slash matches root objects only. Unity's Find searches the whole
            // hierarchy for it.
            var t = Transform.roots.FirstOrDefault(r => r.gameObject.name == parts[0]);
            foreach (var part in parts.Skip(1))
                t = t?.children.FirstOrDefault(c => c.gameObject.name == part);
            return t?.gameObject;
        }

        internal static IEnumerable<GameObject> All()
        {
            IEnumerable<Transform> Below(Transform t) => new[] { t }.Concat(t.children.SelectMany(Below));
            return Transform.roots.ToList().SelectMany(Below).Select(t => t.gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        // Unity's messages are found by name, whatever their access.
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Step(new Coroutine { owner = this, routine = routine });
    }

    public class Transform : Component
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored, so localPosition never changes. Unity, given true,
            // recomputes it to keep the world placement.
            Detach();
            this.parent = parent;
            (parent?.children ?? roots).Add(this);
        }

        internal void Detach() => (parent?.children ?? roots).Remove(this);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, anchorMin, anchorMax, pivot, offsetMin, offsetMax, anchoredPosition;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public sealed class WaitForEndOfFrame { }

    // The host's frame loop: coroutines that yielded null resume in the next frame, those that
    // yielded WaitForEndOfFrame at the end of the current one.
    public static class Engine
    {
        static readonly List<Coroutine> waiting = new List<Coroutine>();

        internal static Coroutine Step(Coroutine c)
        {
            if (c.owner != null && c.routine.MoveNext()) waiting.Add(c);
            return c;
        }

        public static void RunFrame()
        {
            foreach (bool endOfFrame in new[] { false, true })
            {
                // Any yield value that is not WaitForEndOfFrame resumes in the next frame,
                // including WaitForSeconds or a nested IEnumerator, which Unity would wait on.
                var due = waiting.Where(c => (c.routine.Current is WaitForEndOfFrame) == endOfFrame).ToList();
                waiting.RemoveAll(due.Contains);
                due.ForEach(c => Step(c));
            }
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Only the message is sent. Nothing quits, and every object stays in place.
            foreach (var c in GameObject.All().SelectMany(g => g.components).ToList()) c.Send("OnApplicationQuit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }
}
