// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): time, screen, application, log,
// PlayerPrefs in a plain text file, random numbers, touch input fed by the host, scene loading, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>The frame time times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whereas Unity reports the platform the player actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Unity shuts the player down here; this stub only prints "quit" and sets
        /// Engine.QuitRequested.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.QuitRequested = true;
        }

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    /// <summary>Saved values, kept in the text file Engine.PrefsFile (one "key=int:value" or "key=float:value" a line).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == Engine.PrefsFile) return values;
                values = new Dictionary<string, object>();
                loadedFrom = Engine.PrefsFile;
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom))
                    {
                        int eq = line.LastIndexOf('='), colon = line.IndexOf(':', eq + 1);
                        if (eq < 0 || colon < 0) continue;
                        string type = line.Substring(eq + 1, colon - eq - 1), text = line.Substring(colon + 1);
                        values[line.Substring(0, eq)] = type == "int" ? int.Parse(text, CultureInfo.InvariantCulture) : (object)float.Parse(text, CultureInfo.InvariantCulture);
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        /// <summary>
        /// This stub rewrites the whole file on every set, whereas Unity keeps changes in memory
        /// until PlayerPrefs.Save or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add(pair.Key + "=" + (pair.Value is int ? "int:" : "float:") + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(loadedFrom, lines);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }
        /// <summary>The top is excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>Both ends can come out.</summary>
        public static float Range(float min, float max) => min + (max - min) * (random.Next(16777217) / 16777216f);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The touch that the host fed for this frame.</summary>
    public static class Input
    {
        /// <summary>
        /// This stub has at most one touch, unlike Unity, which reports every finger on the screen.
        /// </summary>
        public static int touchCount => Engine.touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => index < touchCount ? Engine.touch.Value : throw new ArgumentException("Index out of bounds.");
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
    }
}
