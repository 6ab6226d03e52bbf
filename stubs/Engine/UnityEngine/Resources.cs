// Stand-in for UnityEngine.Resources and the asset types (Unity engine): text files under Resources/ next to the
// build; art is missing, so a Sprite, Shader, AnimationClip, AudioClip, Material or prefab is a blank placeholder
// (a prefab is a blank effect: an object whose particle system plays for a second).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }
    public class Shader : Object { }
    public class Material : Object { public int renderQueue { get; set; } }
    public class AnimationClip : Object { public float length = 1f; }
    public class AudioClip : Object { public float length = 1f; }

    public static class Resources
    {
        static Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Root, path));
                if (!Directory.Exists(dir)) return null;
                foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) return (T)(Object)ReadText(file);
                return null;
            }
            string key = typeof(T).Name + ":" + path;
            Object found;
            // This stub gives a blank placeholder for any path, even one that names no asset,
            // unlike Unity's Resources.Load, which returns null when nothing is found.
            if (!placeholders.TryGetValue(key, out found))
            {
                string name = Path.GetFileName(path);
                if (typeof(T) == typeof(GameObject))
                {
                    GameObject prefab = new GameObject(name, false) { isAsset = true };
                    prefab.AddComponent<ParticleSystem>();
                    found = prefab;
                }
                else found = (Object)Activator.CreateInstance(typeof(T));
                found.name = name;
                placeholders[key] = found;
            }
            return (T)found;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path);
            // This stub lists only text assets and returns an empty array for any other type,
            // unlike Unity, which returns every asset of that type in the folder.
            if (typeof(T) == typeof(TextAsset) && Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files) list.Add((T)(Object)ReadText(file));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which frees assets that are no longer
        /// referenced and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        static TextAsset ReadText(string file)
        {
            return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
        }
    }

    /// <summary>Kept in a JSON file in the save folder (GAME_SAVE_DIR, default ./save), written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                return Path.Combine(string.IsNullOrEmpty(dir) ? "save" : dir, "playerprefs.json");
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                    values = File.Exists(FilePath)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                loadedFrom = FilePath;
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(GetString(key, null), out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Values));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Stand-in hook: builds a scene by name; the start registers it.</summary>
        public static Action<string> builder;

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            EngineLoop.pendingScene = sceneName;
            EngineLoop.pendingOperation = new AsyncOperation();
            return EngineLoop.pendingOperation;
        }
    }
}
