// Stand-in for UnityEngine.AddressableAssets.ResourceLocators.IResourceLocator: finds the locations of a key in a loaded content catalog.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace UnityEngine.AddressableAssets.ResourceLocators
{
    public interface IResourceLocator
    {
        IEnumerable<object> Keys { get; }
        bool Locate(object key, Type type, out IList<IResourceLocation> locations);
    }

    /// <summary>A content catalog in its plain form: {"locations": [{"key": "Intro", "internalId": "Assets/Math/Fractions/Intro.unity"}, ...]}; internalId defaults to the key. Every entry is a scene, so the type is not checked.</summary>
    internal sealed class ContentCatalog : IResourceLocator
    {
        readonly Dictionary<string, IResourceLocation> map = new Dictionary<string, IResourceLocation>();

        internal ContentCatalog(string json)
        {
            foreach (var e in JObject.Parse(json)["locations"])
            {
                string key = (string)e["key"];
                map[key] = new ResourceLocation(key, (string)e["internalId"] ?? key);
            }
        }

        public IEnumerable<object> Keys => map.Keys;

        public bool Locate(object key, Type type, out IList<IResourceLocation> locations)
        {
            locations = key is string s && map.TryGetValue(s, out var l) ? new List<IResourceLocation> { l } : null;
            return locations != null;
        }
    }
}
