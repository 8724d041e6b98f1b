// Stand-in for the Unity engine's services: Time, Random, PlayerPrefs (in memory for the run),
// Application, Resources, Debug, Input, Screen, Display and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        // The int Range leaves out its max; the float Range takes both ends.
        public static int Range(int min, int max) => min >= max ? min : min + rng.Next(max - min);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string loadedLevelName => Engine.loadedLevel;
        public static void LoadLevel(string name) => Engine.RequestLevel(name);
        /// <summary>
        /// Only writes an OpenURL line to the log; Unity would open the address in a browser. The
        /// channel-button test reads that line back.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        // The stand-in screen is blank, so the shot is a blank PNG of the screen's size.
        public static void CaptureScreenshot(string filename) =>
            File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(GameObject));

        // A name with nothing behind it gives a blank placeholder of that name (missing art).
        public static Object Load(string path, Type type)
        {
            // A path with no asset gives a cached placeholder, so callers never get null here;
            // Unity's Resources.Load returns null.
            if (Engine.resources.TryGetValue(path, out var o) && type.IsInstanceOfType(o)) return o;
            if (placeholders.TryGetValue(path + "|" + type, out o) && o) return o;
            if (type == typeof(GameObject))
            {
                var go = new GameObject(Path.GetFileName(path));
                Engine.MakeAsset(go);
                o = go;
            }
            else
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileName(path);
            }
            return placeholders[path + "|" + type] = o;
        }

        public static Object[] LoadAll(string path) =>
            Engine.resources.Where(r => r.Key.StartsWith(path.TrimEnd('/') + "/")).Select(r => r.Value).ToArray();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Warnings and errors are printed like plain messages, with no severity attached, unlike
        /// Unity's console.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0) { }
    }

    public enum KeyCode { U }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<string> pendingKeys = new HashSet<string>();
        static readonly HashSet<string> keysDown = new HashSet<string>();
        internal static bool mouseDown;
        internal static Vector2[] target = new Vector2[0];
        static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can ever read as down; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(string name) => keysDown.Contains(name.ToLowerInvariant());
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];

        // A finger the host still holds has moved or stayed; a new one began; one let go ends for a frame.
        internal static void BeginFrame()
        {
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
            var next = new List<Touch>();
            for (int i = 0; i < Math.Max(current.Length, target.Length); i++)
            {
                bool held = i < current.Length && current[i].phase != TouchPhase.Ended;
                if (i < target.Length)
                    next.Add(new Touch
                    {
                        position = target[i],
                        phase = !held ? TouchPhase.Began : (current[i].position - target[i]).magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary
                    });
                else if (held) next.Add(new Touch { position = current[i].position, phase = TouchPhase.Ended });
            }
            current = next.ToArray();
        }

        internal static void EndFrame() => keysDown.Clear();
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class Display
    {
        /// <summary>
        /// Always a single new display sized from Screen; Unity lists every connected display.
        /// </summary>
        public static Display[] displays => new[] { new Display() };
        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;
    }

    public struct Resolution { }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
