// Stand-in for the Unity engine's player loop, which the host (the example, a test) drives:
// Engine.Frame runs one frame, Engine.Reset empties the scene. Also Time, Screen, Application,
// PlayerPrefs and Debug.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal const double Epsilon = 1e-4; // float game time against double due times
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
        internal static double clock;
        internal static int frameCount;
        internal static bool levelPending;

        public static void Reset()
        {
            foreach (var o in objects.ToList())
                if (o) o.Remove();
            coroutines.Clear(); invokes.Clear(); doomed.Clear();
            clock = 0;
            levelPending = false;
            Time.timeScale = 1;
            Screen.width = 1024;
            Screen.height = 768;
            Application.loadedLevelName = "";
            PlayerPrefs.DeleteAll();
            GUI.touch = null;
        }

        // One frame of the given length: Start where due, FixedUpdate, Update, coroutines and Invoke
        // calls that are due, LateUpdate, the removals that are due (before rendering, as in Unity),
        // OnGUI, then a level load.
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            foreach (var behaviour in Live().Where(b => !b.started).ToList())
                if (Runs(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            // FixedUpdate runs once per frame here, whatever the frame length, whereas Unity calls
            // it zero or more times per frame on a fixed timestep.
            Each("FixedUpdate");
            Each("Update");
            foreach (var coroutine in coroutines.ToList())
                if (coroutine.owner && !coroutine.done && coroutine.Ready) coroutine.Step();
            coroutines.RemoveAll(c => c.done || !c.owner);
            foreach (var call in invokes.Where(i => i.due <= clock + Epsilon).ToList())
            {
                invokes.Remove(call);
                if (call.owner) call.owner.Call(call.method);
            }
            Each("LateUpdate");
            foreach (var removal in doomed.Where(d => d.due <= clock + Epsilon).ToList())
            {
                doomed.Remove(removal);
                if (removal.target) removal.target.Remove();
            }
            GUI.drawn.Clear();
            Each("OnGUI", GUI.Reset);
            GUI.touch = null;
            if (levelPending) LoadLevel();
        }

        // Runs frames of 0.05 s for the given seconds (before Time.timeScale).
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += 0.05f) Frame(0.05f);
        }

        static IEnumerable<MonoBehaviour> Live() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());
        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;
        static void Each(string method, Action before = null)
        {
            foreach (var behaviour in Live())
                if (behaviour.started && Runs(behaviour))
                {
                    before?.Invoke();
                    behaviour.Call(method);
                }
        }

        // Everything but the objects under a DontDestroyOnLoad root goes; those get OnLevelWasLoaded.
        static void LoadLevel()
        {
            levelPending = false;
            foreach (var o in objects.Where(o => !o.transform.root.gameObject.keep).ToList())
                if (o) o.Remove();
            foreach (var root in objects.Where(o => o.transform.parent == null).ToList())
                root.BroadcastMessage("OnLevelWasLoaded", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.clock;
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields here, set by Reset to 1024 by 768. In Unity they are read-only
        /// and follow the real display.
        /// </summary>
        public static int width = 1024, height = 768;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            Engine.levelPending = true;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are stored, and they live in memory. Unity's PlayerPrefs also store floats and
        /// strings and persist them to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing here, while Unity draws a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}
