// Stand-in for UnityEngine.ResourceManagement.ResourceManager: holds the InternalId transform applied to each location when it is loaded.
using System;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace UnityEngine.ResourceManagement
{
    public class ResourceManager
    {
        public Func<IResourceLocation, string> InternalIdTransformFunc { get; set; }
        internal string TransformInternalId(IResourceLocation location) => InternalIdTransformFunc == null ? location.InternalId : InternalIdTransformFunc(location);
    }
}
