// Stand-in for the engine's services: Time, Input, PlayerPrefs (a file in the persistent data
// folder), Debug, Application, Screen, Resources (registered assets, else blank placeholders) and
// the yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None, LeftArrow, RightArrow, Escape }
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get { return Engine.time; } }
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
    }

    public static class Input
    {
        public static bool multiTouchEnabled;
        public static bool GetKeyDown(KeyCode key) { return key == Engine.pressedKey; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 720 by 1280 here, whereas Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// The platform is always Android here, whatever the host, while Unity reports the running
        /// platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".staircase-arcade");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Load()
        {
            if (store == null)
                store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
            return store;
        }

        /// <summary>
        /// Every SetInt or SetString writes the whole store to disk at once, whereas Unity keeps
        /// changes in memory until PlayerPrefs.Save or quit.
        /// </summary>
        static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(store)); }

        public static int GetInt(string key, int defaultValue = 0) { return Load().ints.TryGetValue(key, out int value) ? value : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Load().strings.TryGetValue(key, out string value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { Load().ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Load().strings[key] = value; Save(); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (Engine.resources.TryGetValue(path, out Object found)) return found as T;
            // A missing Sprite, Material or AudioClip yields a cached placeholder named after the
            // path, where Unity returns null.
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(Material) && typeof(T) != typeof(AudioClip)) return null;
            T placeholder = Activator.CreateInstance<T>();
            placeholder.name = path;
            Engine.resources[path] = placeholder;
            return placeholder;
        }
    }

    public class YieldInstruction { }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class AsyncOperation : YieldInstruction { }
}
