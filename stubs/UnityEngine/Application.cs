// Stand-in for the Unity engine: application settings, PlayerPrefs (in memory), the log and
// Resources, read from the Resources folder next to the running program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate;

        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "PersistentData")).FullName;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // The same path gives the same object each time; a missing path, or a file of another
        // type, gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            var folder = Path.Combine(Root, Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
            {
                return null;
            }
            return Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Select(LoadFile).FirstOrDefault(systemTypeInstance.IsInstanceOfType);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).OrderBy(file => file, StringComparer.Ordinal).Select(LoadFile).OfType<T>().ToArray();
        }

        public static void UnloadUnusedAssets()
        {
        }

        // The extension gives the type; a prefab is an asset GameObject, outside the scene, with a
        // renderer of one material slot.
        static Object LoadFile(string file)
        {
            if (loaded.TryGetValue(file, out var asset))
            {
                return asset;
            }
            var name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".txt":
                    asset = new TextAsset { name = name, text = File.ReadAllText(file) };
                    break;
                case ".png":
                    asset = new Sprite { name = name };
                    break;
                case ".mat":
                    asset = new Material { name = name };
                    break;
                case ".prefab":
                    var prefab = new GameObject(name, false);
                    prefab.transform.localScale = Vector3.one * 100;
                    prefab.AddComponent<MeshRenderer>();
                    asset = prefab;
                    break;
            }
            return loaded[file] = asset;
        }
    }
}
