// Stand-in for Unity's storage and app services: PlayerPrefs (ints kept in a file that the host
// names), Application.systemLanguage, Debug.Log (to standard error), Resources.Load (files under
// Resources/ beside the program), RenderSettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string file;

        /// <summary>
        /// Reads the ints that an earlier launch saved in path; later saves go there.
        /// </summary>
        public static void Open(string path)
        {
            file = path;
            ints.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int split = line.LastIndexOf('=');
                    ints[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                }
            }
        }

        public static bool HasKey(string key) { return ints.ContainsKey(key); }

        public static int GetInt(string key)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllLines(file, ints.Select(pair => pair.Key + "=" + pair.Value));
            }
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        ChineseSimplified,
        ChineseTraditional
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// The asset in the file Resources/path.* beside the program, loaded once; null when there is
        /// none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (!loaded.TryGetValue(path, out asset))
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0)
                {
                    return null;
                }
                if (typeof(T) == typeof(GameObject))
                {
                    GameObject prefab = new GameObject(Path.GetFileName(path));
                    prefab.Unregister();
                    asset = prefab;
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(typeof(T));
                    asset.name = Path.GetFileName(path);
                }
                loaded[path] = asset;
            }
            return asset as T;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}
