// Stand-in for the Unity engine: Application, Time, Debug and PlayerPrefs (kept in a file under
// Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Unity works out persistentDataPath from the platform, company and product name, and it
        /// cannot be set there. In this stub the path starts in a folder under the system temp
        /// path.
        /// </summary>
        static readonly string defaultPath = Path.Combine(Path.GetTempPath(), "UnityStandIn");
        static string dataFolder = defaultPath;

        // The folder for saves and PlayerPrefs; the host or a test may point it elsewhere.
        public static string persistentDataPath { get { return dataFolder; } set { dataFolder = value; } }
        public static bool quitRequested { get; private set; }
        // The stand-in plays the built game, never the editor.
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// In this stub, Quit only sets a flag and reports the call, and play goes on. A Unity
        /// build closes the application here.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Runtime.Say("quit");
        }

        internal static void Reset() { quitRequested = false; }
    }

    public static class Time
    {
        internal static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset() { now = 0; deltaTime = unscaledDeltaTime = 0f; timeScale = 1f; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Runtime.Note("log", message); }
        public static void LogWarning(object message) { Runtime.Note("warning", message); }
        public static void LogError(object message) { Runtime.Note("error", message); }
        public static void LogException(Exception exception) { Runtime.Note("exception", exception); }
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Loaded on first use, and again when persistentDataPath points elsewhere.
        static Store Data
        {
            get
            {
                if (store != null && loadedFrom == FilePath) return store;
                loadedFrom = FilePath;
                store = null;
                try { if (File.Exists(loadedFrom)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom)); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message); }
                store = store ?? new Store();
                return store;
            }
        }

        static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static void DeleteAll() { Data.ints.Clear(); Data.floats.Clear(); }

        /// <summary>
        /// Only this call writes the file, and Quit here saves nothing. Unity also writes
        /// PlayerPrefs to disk when the application quits.
        /// </summary>
        public static void Save()
        {
            Store s = Data;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
        }

        // Forgets what is in memory; the next use reads the file again.
        internal static void Reset() { store = null; loadedFrom = null; }
    }
}
