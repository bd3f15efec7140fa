// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only
// the members that the game's scripts, stubs/ and the host call, and the player loop (Player) that
// the host runs. Nothing is drawn and no sound is heard: a device only keeps what it was given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public enum KeyCode { None, Escape }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60;
    }

    public static class Input
    {
        // Set by the host: where the touch is, whether it is held, and the key pressed this frame.
        public static Vector3 mousePosition;
        public static bool touching;
        public static KeyCode key;

        public static bool GetKeyDown(KeyCode k) => key == k;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        // Player settings, at Unity's defaults, since the project's settings are not here.
        public static string identifier = "com.DefaultCompany.Game", companyName = "DefaultCompany";

        public static void Quit() => Player.quit = true;

        // No browser or store app here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine(url);
    }

    public static class PlayerPrefs
    {
        // A key=value text file, so progress lasts from one launch to the next.
        public static string path = "playerprefs.txt";

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var values = Read();
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Sprite
    {
        public string name;
    }

    public class AudioClip { }

    public class Collider { }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class GameObject
    {
        public string name;
        public Transform transform;
        public bool activeSelf = true;
        internal bool awake;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Player.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                transform = t;
            }
            else
            {
                components.Add(component);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method of that name, private too, on each component that has one.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToList())
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localEulerAngles, localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        // One value: nothing here has a turned parent.
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }

        // Adds the angles as given, with no wrap, so whole turns can be counted.
        public void Rotate(float x, float y, float z) => localEulerAngles = new Vector3(localEulerAngles.x + x, localEulerAngles.y + y, localEulerAngles.z + z);

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Player.Step(routine);

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null));
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void PlayOneShot(AudioClip clip) { }
    }

    // The player loop, for the host: it registers what each scene name builds and runs the frames.
    public static class Player
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static bool quit;
        internal static string pending;
        static readonly List<(IEnumerator routine, float at)> coroutines = new List<(IEnumerator, float)>();
        static float time;
        static bool touched;

        // The current scene's component of the named type.
        public static Component Find(string type) => objects.SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == type);

        // Runs a coroutine to its next yield; a bare yield waits one frame.
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime)));
            }
        }

        public static void Frame()
        {
            time += Time.deltaTime;
            var live = objects.ToList();
            var fresh = live.Where(o => o.activeInHierarchy && !o.awake).ToList();
            fresh.ForEach(o => o.awake = true);
            fresh.ForEach(o => o.SendMessage("Awake"));
            fresh.ForEach(o => o.SendMessage("Start"));
            var message = Input.touching ? (touched ? "OnMouseDrag" : "OnMouseDown") : (touched ? "OnMouseUp" : null);
            touched = Input.touching;
            foreach (var o in live.Where(o => message != null && o.activeInHierarchy))
            {
                o.SendMessage(message);
            }
            foreach (var o in live.Where(o => o.activeInHierarchy))
            {
                o.SendMessage("Update");
            }
            Input.key = KeyCode.None;
            var due = coroutines.FindAll(c => c.at <= time);
            coroutines.RemoveAll(c => c.at <= time);
            due.ForEach(c => Step(c.routine));
            if (pending != null)
            {
                Load(pending);
            }
        }

        // The named scene replaces the current one, its objects and its coroutines.
        public static void Load(string name)
        {
            objects.Clear();
            coroutines.Clear();
            scene = name;
            pending = null;
            scenes[name]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        float fill = 1;
        public Sprite sprite;

        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The named scene replaces the current one at the end of the frame.
        public static void LoadScene(string sceneName) => Player.pending = sceneName;

        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);
    }
}
