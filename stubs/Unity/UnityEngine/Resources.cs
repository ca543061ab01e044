// Stand-in for UnityEngine.Resources: loads ScriptableObject assets from Resources/<path>.json beside the program; art is not shipped, and an image file there loads as a blank Sprite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new();

        public static T Load<T>(string path) where T : Object
        {
            if (cache.TryGetValue(path, out var asset)) return asset as T;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file)) return null;
            var so = ScriptableObject.CreateInstance(typeof(T));
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            so.name = Path.GetFileName(path);
            cache[path] = so;
            return so as T;
        }

        /// <summary>The assets of type T in the folder Resources/path and its subfolders: ScriptableObjects from their JSON files, and a blank Sprite named after each image file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var root = Path.Combine(AppContext.BaseDirectory, "Resources");
            var folder = Path.Combine(root, path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(file => Path.GetExtension(file).ToLowerInvariant() switch
            {
                ".json" => Load<T>(Path.ChangeExtension(Path.GetRelativePath(root, file), null)),
                ".png" or ".jpg" or ".jpeg" when typeof(T).IsAssignableFrom(typeof(Sprite)) =>
                    new Sprite { name = Path.GetFileNameWithoutExtension(file) } as T,
                _ => null,
            }).Where(asset => asset != null).ToArray();
        }
    }
}
