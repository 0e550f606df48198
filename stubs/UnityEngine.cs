// Stand-in for the Unity engine: only the members that the game's scripts call, and Engine, the
// stand-in's own frame loop for the host (the example and the tests). Unity itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // As in Unity, an object reads as true when it is there: if (GameObject.Find("MusicPlayer")).
        public static implicit operator bool(Object o) { return o != null; }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.repeats.Add(new Engine.Repeat { target = this, method = methodName, due = Engine.time + time, rate = repeatRate });
        }
    }

    public class GameObject : Object
    {
        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // Calls the method on each component that has it, private or not; with no receiver it logs.
        public void SendMessage(string methodName)
        {
            if (components.ToList().Count(c => Engine.Call(c, methodName)) == 0)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name); }
    }

    public class Transform
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Unity's order: about z first, then x, then y.
        public static Quaternion Euler(Vector3 euler)
        {
            return Turn(0f, 1f, 0f, euler.y) * Turn(1f, 0f, 0f, euler.x) * Turn(0f, 0f, 1f, euler.z);
        }

        static Quaternion Turn(float x, float y, float z, float degrees)
        {
            double half = degrees * Math.PI / 360.0;
            float sin = (float)Math.Sin(half);
            return new Quaternion(x * sin, y * sin, z * sin, (float)Math.Cos(half));
        }

        // a * b turns by b first, then by a.
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ", " + w + ")"; }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // The maximum is left out.
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public class Texture2D : Object { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("AudioSource on " + name + " plays");
        }
    }

    // Kept in a file whose path the host gives (Use), so that a later run sees what an earlier one saved.
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> prefs = new Dictionary<string, string>();

        public static void Use(string file)
        {
            path = file;
            prefs = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }

        public static string GetString(string key) { return prefs.TryGetValue(key, out string value) ? value : string.Empty; }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            if (path != null) { File.WriteAllText(path, JsonSerializer.Serialize(prefs)); }
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // The device's network, set by the host.
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        // Stands in for the device's browser.
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    // Stands in for the device's Google Play Games sign-in and leaderboard screen.
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();

        public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI: the leaderboard screen is open"); }
    }

    public class LocalUser
    {
        // Switched off by the host, as on a device with no account.
        public bool signInAvailable = true;

        public void Authenticate(Action<bool> callback) { Engine.Later(() => callback(signInAvailable)); }
    }

    // The stand-in's frame loop, for the host. As in a loaded scene, each new component of an active
    // object gets Awake, then Start, before its first Update; InvokeRepeating calls run when due.
    public static class Engine
    {
        internal class Repeat { public MonoBehaviour target; public string method; public float due, rate; }

        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Repeat> repeats = new List<Repeat>();
        internal static float time;
        static HashSet<Component> awoken = new HashSet<Component>();
        static HashSet<Component> started = new HashSet<Component>();
        static List<Action> later = new List<Action>();

        // Runs the action on the next frame, as the answers of services arrive.
        public static void Later(Action action) { later.Add(action); }

        // Empties the scene for a new one.
        public static void Reset()
        {
            objects.Clear();
            repeats.Clear();
            awoken.Clear();
            started.Clear();
            later.Clear();
            time = 0f;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Time.deltaTime = 1f / 60f;
                time += Time.deltaTime;

                List<Action> answers = later;
                later = new List<Action>();
                foreach (Action answer in answers) { Run(answer); }

                List<Component> live = objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
                foreach (Component c in live.Where(awoken.Add).ToList()) { Call(c, "Awake"); }
                foreach (Component c in live.Where(started.Add).ToList()) { Call(c, "Start"); }
                foreach (Component c in live) { Call(c, "Update"); }

                foreach (Repeat r in repeats.Where(r => r.due <= time && r.target.gameObject.activeSelf).ToList())
                {
                    r.due += r.rate;
                    Call(r.target, r.method);
                }
            }
        }

        internal static bool Call(object target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null) { Run(() => m.Invoke(target, null)); }
            return m != null;
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log(e is TargetInvocationException ? e.InnerException : e); }
        }
    }
}
