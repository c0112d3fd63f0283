// Stand-in for the Unity engine: files beside the game, prefs, JSON and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// The Assets folder beside the built game.
        /// </summary>
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");

        // Set by the host; a folder beside the game otherwise.
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "Persistent");

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("Open URL: " + url);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The file under dataPath/Resources, named without its extension; null where there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (typeof(T) == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) as T;
            return new Material(Path.GetFileName(path)) as T;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out object v) ? (int)v : 0;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out object v) ? (float)v : 0f;
        public static string GetString(string key) => prefs.TryGetValue(key, out object v) ? (string)v : "";
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    /// <summary>
    /// Public fields of [Serializable] classes, handed on to Newtonsoft.Json.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene active;

        /// <summary>
        /// The host builds the scene of that name here: scenes are not written.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Destroys the scene's objects, makes the scene of that name active and raises sceneLoaded.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && !g.asset).ToList()) Engine.DestroyNow(g);
            Physics2D.touching.Clear();
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active);
        }
    }
}
