// Stand-in for the Unity engine (namespace UnityEngine): only the members that the game's scripts
// and the example's engine part call. Engine, at the end, is the frame loop that the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Excludes max, since NextDouble is below 1, unlike Unity, whose float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time;
        public static float timeScale = 1;
        /// <summary>
        /// A fixed frame time scaled by timeScale, unlike Unity, where deltaTime is the measured
        /// frame time.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float timeSinceLevelLoad => time;
    }

    public static class Application
    {
        /// <summary>The level last asked for, for the host.</summary>
        public static string RequestedLevel;
        /// <summary>
        /// Only records the name; nothing here clears or builds a scene, unlike Unity's LoadLevel,
        /// which replaces the loaded scene.
        /// </summary>
        public static void LoadLevel(string name) { RequestedLevel = name; }
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> All = new SortedDictionary<string, object>();
        public static int GetInt(string key) => All.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) { All[key] = value; }
        public static string GetString(string key) => All.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) { All[key] = value ?? ""; }
    }

    public enum KeyCode { LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        /// <summary>The keys that the host holds in this frame.</summary>
        public static readonly HashSet<string> Held = new HashSet<string>();
        public static bool GetKey(string name) => Held.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(key.ToString().Replace("Arrow", "").ToLowerInvariant());
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        /// <summary>Host: puts a prefab under Resources, out of the scene.</summary>
        public static void Add(string path, GameObject prefab) { prefabs[path] = Engine.Prefab(prefab); }
        public static Object Load(string path, Type type) => prefabs.TryGetValue(path, out GameObject o) && type.IsInstanceOfType(o) ? o : null;
        internal static void Clear() { prefabs.Clear(); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here, and any other original throws
            // InvalidCastException. Unity also clones a component together with its object and
            // returns the copied component.
            GameObject copy = Engine.Clone((GameObject)original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroys.Add((Time.time + t, obj)); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public GameObject gameObject => this;
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public bool active { get => activeSelf; set => SetActive(value); }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public Component GetComponentInChildren(Type type) =>
            GetComponent(type) ?? transform.children.Select(c => c.gameObject.GetComponentInChildren(type)).FirstOrDefault(c => c != null);

        public void SendMessage(string method)
        {
            // A component without the method is skipped silently, unlike Unity, whose SendMessage
            // logs an error when no receiver is found.
            foreach (Component c in components.ToArray())
                Engine.Call(c, method);
        }

        /// <summary>A name, or a path "A/B" ending at the object; active objects only.</summary>
        public static GameObject Find(string path) =>
            Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && ("/" + Engine.PathOf(o)).EndsWith("/" + path));
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
        public bool active { get => gameObject.active; set => gameObject.active = value; }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
        internal Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>position is the world position; moving a transform moves its children.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 worldPosition;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Only moves reach the children: localScale and localRotation never change a child's world
        /// position. In Unity, the parent's scale and rotation also apply.
        /// </summary>
        public Vector3 position { get => worldPosition; set => Move(value - worldPosition); }

        void Move(Vector3 delta)
        {
            worldPosition += delta;
            foreach (Transform child in children)
                child.Move(delta);
        }

        /// <summary>Keeps the world position and puts the child last.</summary>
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
        public Transform FindChild(string childName) => children.FirstOrDefault(c => c.name == childName);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Engine.Print(message.ToString()); }
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public void Play() { PlayOneShot(clip); }
        /// <summary>
        /// Plays nothing and only prints a line; the tests check sounds through this text.
        /// </summary>
        public void PlayOneShot(AudioClip sound) { Engine.Print("play " + sound?.name + " on " + name); }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>A push over one physics step of 0.02 s on a mass of 1; it moves the body each frame.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force * 0.02f; }
    }

    /// <summary>The host's part: the scene, the frame loop, coroutines and deferred destroys.</summary>
    public static class Engine
    {
        public static float FrameTime = 0.05f;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<(float due, Object obj)> Destroys = new List<(float, Object)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
        static int frame;

        public static void Print(string line) { Console.WriteLine(line); }

        /// <summary>Empties the scene, time, prefs, input and prefabs, for the next scene.</summary>
        public static void Reset()
        {
            Objects.Clear(); Destroys.Clear(); routines.Clear(); awoken.Clear(); started.Clear();
            PlayerPrefs.All.Clear(); Input.Held.Clear(); Resources.Clear();
            Time.time = 0; Time.timeScale = 1; frame = 0; Application.RequestedLevel = null;
        }

        /// <summary>Takes an object and its children out of the scene, as a prefab.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            Objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
                Prefab(child.gameObject);
            return prefab;
        }

        public static string PathOf(GameObject o) => o.transform.parent == null ? o.name : PathOf(o.transform.parent.gameObject) + "/" + o.name;

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.parent = parent;
            foreach (Component c in original.components)
            {
                Component component = c.Copy();
                component.gameObject = copy;
                copy.components.Add(component);
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>Calls a method by name, whatever its access; an exception is printed and the frame goes on.</summary>
        internal static void Call(object target, string method)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Print(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Print(e.GetType().Name + ": " + e.Message);
                return;
            }
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            routines.Add((owner, routine, Time.time + wait, frame));
        }

        /// <summary>One frame: Awake and Start for what is new, Update, bodies, due coroutines, due destroys.</summary>
        public static void Step()
        {
            MonoBehaviour[] scripts = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour s in scripts)
                if (s && s.gameObject.activeInHierarchy && awoken.Add(s)) Call(s, "Awake");
            foreach (MonoBehaviour s in scripts)
                if (s && s.gameObject.activeInHierarchy && s.enabled && started.Add(s)) Call(s, "Start");
            foreach (MonoBehaviour s in scripts)
                if (s && s.gameObject.activeInHierarchy && s.enabled && started.Contains(s)) Call(s, "Update");

            foreach (GameObject o in Objects.Where(o => o.activeInHierarchy).ToArray())
                if (o.rigidbody) o.transform.position += o.rigidbody.velocity * Time.deltaTime;

            var due = routines.Where(r => r.frame < frame && r.due <= Time.time).ToArray();
            foreach (var r in due)
            {
                routines.Remove(r);
                if (r.owner) Resume(r.owner, r.routine);
            }

            foreach (var d in Destroys.Where(d => d.due <= Time.time).ToArray())
            {
                Destroys.Remove(d);
                if (d.obj is GameObject o) DestroyObject(o);
                else if (d.obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }

            Time.time += Time.deltaTime;
            frame++;
        }

        static void DestroyObject(GameObject o)
        {
            if (o.destroyed) return;
            o.transform.parent = null;
            foreach (Transform child in o.transform.children.ToArray())
                DestroyObject(child.gameObject);
            o.destroyed = o.transform.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            Objects.Remove(o);
        }
    }
}
