// Stand-in for the game engine's services (UnityEngine, UnityEngine.Events, UnityEngine.SceneManagement):
// time, input, screen, application, prefs, resources, logging, scenes, events and attributes. The host
// program sets the input and the data folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        // One frame is 0.02 s of game time.
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static bool held, down;
        /// <summary>
        /// Both mouse queries ignore the button number and read the host-set flags, so every button
        /// reports the same state, unlike Unity, which tracks each button apart.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
    }

    public static class Screen
    {
        public static int width = 900, height = 1600;
        /// <summary>
        /// Only the size is kept; the fullscreen flag and refresh rate are ignored, where Unity
        /// applies them to the display.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int refreshRate)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, WindowsPlayer }

    public static class Application
    {
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static int targetFrameRate;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        // There is no browser: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void Save() { }
        public static void DeleteAll() => prefs.Clear();
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() => text;
    }

    public static class Resources
    {
        // Read afresh at each call from <dataPath>/Resources/<path>.json.
        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethod : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The named scene is built by the host at the start of the next frame.
        public static void LoadScene(string name) => Engine.pendingScene = name;
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction action) => listeners.Add(action);
        public void Invoke()
        {
            foreach (UnityAction action in listeners.ToArray())
                action();
        }
    }
}
