// Stand-in for UnityEngine.Resources: loads ScriptableObject assets from Resources/<path>.json beside the program; art is not shipped.
using System;
using System.Collections.Generic;
using System.IO;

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

        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
    }
}
