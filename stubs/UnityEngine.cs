// Stand-in for the Unity engine (not rebuilt): the scene objects, components and services that the menu
// scene's code calls, and the frame loop (Engine) that the host and the tests drive in place of the editor.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<Object> pending = new List<Object>();
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>A deep copy of a GameObject: its components (field by field) and its children.</summary>
        public static Object Instantiate(Object original)
        {
            // Unlike Unity, only a GameObject can be copied here, since a component fails the
            // cast; the copy also keeps the original name with no Clone suffix, and Awake waits
            // for Engine.Awake.
            GameObject from = (GameObject)original, copy = new GameObject(from.name);
            copy.self = from.self;
            copy.transform.localPosition = from.transform.localPosition;
            copy.transform.localScale = from.transform.localScale;
            copy.transform.eulerAngles = from.transform.eulerAngles;
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies fields as they are, so a component's reference to an
                // object inside the copied hierarchy still points into the original; Unity
                // redirects such references to the copy.
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in from.transform.children.ToArray())
                ((GameObject)Instantiate(child.gameObject)).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>Carried out at the end of the frame.</summary>
        public static void Destroy(Object o) { pending.Add(o); }

        internal static void DestroyPending()
        {
            for (int i = 0; i < pending.Count; i++) pending[i].Kill();
            pending.Clear();
        }

        internal virtual void Kill() { destroyed = true; }

        /// <summary>The components of type T on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in GameObject.all)
                if (go.active) foreach (Component c in go.components) if (c is T) found.Add(c as T);
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>Active in the hierarchy: itself and every parent.</summary>
        public bool active
        {
            get { return self && (transform.parent == null || transform.parent.gameObject.active); }
            set { self = value; }
        }

        public void SetActiveRecursively(bool state)
        {
            self = state;
            foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T) return (T)c;
            return null;
        }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>The components of type T on this object and its active children.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T) found.Add((T)c);
            foreach (Transform child in transform.children)
                if (child.gameObject.active) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>Calls the method so named on each component that has it.</summary>
        public void SendMessage(string method, params object[] args)
        {
            // A method that no component has is passed over silently here, where Unity's default
            // reports an error for a message with no receiver.
            foreach (Component c in components.ToArray()) Engine.Call(c, method, args);
        }

        /// <summary>The first active object so named; "parent/child" names its parent too.</summary>
        public static GameObject Find(string name)
        {
            // Only the last two parts of a path are checked here, the name and its direct parent's
            // name; Unity walks the whole path.
            string[] path = name.Split('/');
            foreach (GameObject go in all)
            {
                Transform parent = go.transform.parent;
                if (go.active && go.name == path[path.Length - 1] &&
                    (path.Length == 1 || parent != null && parent.name == path[path.Length - 2]))
                    return go;
            }
            return null;
        }

        internal override void Kill()
        {
            if (destroyed) return;
            base.Kill();
            transform.parent = null;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
            foreach (Component c in components.ToArray()) c.Kill();
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
            // OnDestroy runs here even for a behaviour that was never active or awake; Unity calls
            // it only on objects that were once active.
            if (this is MonoBehaviour) Engine.Call(this, "OnDestroy");
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool woken;
    }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one, eulerAngles;

        public Transform parent
        {
            get { return up; }
            set
            {
                // Setting a parent here keeps localPosition, so the world position moves with the
                // new parent; Unity's parent setter keeps the world position.
                if (up != null) up.children.Remove(this);
                up = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Only parent positions are added; the parent rotation and scale that Unity applies
            // are ignored, and eulerAngles is a plain field that is never combined with parents.
            get { return up == null ? localPosition : up.position + localPosition; }
            set { localPosition = up == null ? value : value - up.position; }
        }

        public int GetChildCount() { return children.Count; }
        public Transform GetChild(int index) { return children[index]; }
    }

    /// <summary>What the editor does: wakes the scene and runs its frames.</summary>
    public static class Engine
    {
        /// <summary>Calls Awake once on each behaviour of each active object.</summary>
        public static void Awake()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b.woken) continue;
                b.woken = true;
                Call(b, "Awake");
            }
        }

        /// <summary>One frame of 0.02 s: Update, then LateUpdate, then the pending Destroy calls.</summary>
        public static void Frame()
        {
            Time.deltaTime = 0.02f;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.enabled && !b.destroyed && b.gameObject.active) Call(b, "Update");
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.enabled && !b.destroyed && b.gameObject.active) Call(b, "LateUpdate");
            Object.DestroyPending();
            Input.keysDown.Clear();
        }

        /// <summary>Destroys every object, as leaving the scene does.</summary>
        public static void Clear()
        {
            foreach (GameObject go in GameObject.all.ToArray()) Object.Destroy(go);
            Object.DestroyPending();
        }

        /// <summary>Calls the method so named, public or not, declared by the target's class or a base.</summary>
        internal static void Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (m == null) continue;
                try
                {
                    m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>The keys pressed in the coming frame; the host adds to it.</summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Resources
    {
        /// <summary>The assets that the host registered, by path.</summary>
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            assets.TryGetValue(path, out asset);
            return asset;
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static string persistentDataPath = "";
        /// <summary>The scene that LoadLevel was last asked for.</summary>
        public static string levelAsked;

        public static void LoadLevel(string name)
        {
            // Unlike Unity, nothing loads and loadedLevelName stays as it was; the request is only
            // recorded and printed.
            levelAsked = name;
            Console.WriteLine("LoadLevel " + name);
        }

        public static void Quit() { Console.WriteLine("Application.Quit"); }
    }

    public class TextAsset : Object
    {
        public readonly string text;
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
    }
}
