// Stand-in for the Unity engine: only the members that the game's scripts, the example and the tests
// call, and a frame loop (Engine) that runs the scripts as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;
        internal bool destroyed;

        static Object Alive(Object obj) => obj is { destroyed: false } ? obj : null;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Effects are art: the copy keeps only the name, position and rotation.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// The cast throws for anything but a GameObject, whereas Unity can also destroy a single
        /// component. Here destruction happens at the end of the first Run frame whose time reaches
        /// it, and all children go with it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((Engine.time + (decimal)t, (GameObject)obj));

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag;
        public readonly Transform transform;
        readonly List<Component> components = new();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Sync(Engine.objects.Where(g => g.transform.IsChildOf(transform)));
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Unity calls Awake and OnEnable at once when a script is added to an active object; here
        /// they wait for the next Sync, such as the next frame or a SetActive.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation, localRotation;
        public Transform parent;

        public Transform FindChild(string name) => Engine.objects.Find(g => g.transform.parent == this && g.name == name)?.transform;
        public bool IsChildOf(Transform ancestor) => ReferenceEquals(this, ancestor) || parent is not null && parent.IsChildOf(ancestor);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true, awake;
        internal bool running, started;

        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; Sync(); }
        }

        // Awake once before the first OnEnable; OnEnable or OnDisable when the script starts or stops running.
        internal void Sync()
        {
            // Here Awake runs only when the script first starts running, so a disabled script on
            // an active object gets no Awake, unlike in Unity.
            if (running == (isEnabled && gameObject.activeInHierarchy)) return;
            running = !running;
            if (running && !awake) { awake = true; Call("Awake"); }
            Call(running ? "OnEnable" : "OnDisable");
        }

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public static void print(object message) => Console.WriteLine(message);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random source = new();
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept only in memory for this process, and only ints are stored, unlike Unity,
        /// which saves them to disk.
        /// </summary>
        static readonly Dictionary<string, int> saved = new();
        public static int GetInt(string key, int defaultValue = 0) => saved.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine("Camera animation: " + name);
    }

    public class AudioListener : Behaviour { }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Browser opens " + url);
        /// <summary>
        /// The scene is replaced at once inside this call, whereas Unity finishes the load on a
        /// later frame.
        /// </summary>
        public static void LoadLevel(int index) => Engine.Load(index);
    }

    // Not Unity's: the frame loop that the host drives.
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public decimal until; }

        public static Action<int> loader;
        public static readonly List<GameObject> objects = new();
        public static readonly HashSet<KeyCode> held = new();
        internal static decimal time;
        internal static readonly List<(decimal at, GameObject target)> destroys = new();
        static readonly List<Routine> routines = new();

        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds * 10); frame++)
            {
                time += 0.1m * (decimal)Time.timeScale;
                Sync(objects);
                foreach (var script in Scripts(objects))
                    if (script.running && !script.started) { script.started = true; script.Call("Start"); }
                foreach (var script in Scripts(objects))
                    if (script.running) script.Call("Update");
                held.Clear();
                foreach (var routine in routines.ToList())
                    if (!routine.owner.gameObject.activeInHierarchy || time >= routine.until && !Step(routine))
                        routines.Remove(routine);
                foreach (var due in destroys.Where(d => time >= d.at).ToList())
                {
                    destroys.Remove(due);
                    Kill(objects.Where(g => g.transform.IsChildOf(due.target.transform)).ToList());
                }
            }
        }

        internal static void Load(int scene)
        {
            Kill(objects.ToList());
            routines.Clear();
            destroys.Clear();
            loader(scene);
        }

        internal static void Sync(IEnumerable<GameObject> gameObjects) => Scripts(gameObjects).ForEach(script => script.Sync());

        static List<Behaviour> Scripts(IEnumerable<GameObject> gameObjects) => gameObjects.ToList().SelectMany(g => g.GetComponents<Behaviour>()).ToList();

        static void Kill(List<GameObject> doomed)
        {
            doomed.ForEach(g => g.destroyed = true);
            Sync(doomed);
            objects.RemoveAll(doomed.Contains);
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine)) routines.Add(routine);
        }

        // Runs the routine on to its next yield; a WaitForSeconds waits in scaled time.
        static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.until = time + (routine.body.Current is WaitForSeconds wait ? (decimal)wait.seconds : 0);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(pair => pair.Key + " = " + pair.Value)));
    }
}

namespace UnityEngine.Advertisements { }
