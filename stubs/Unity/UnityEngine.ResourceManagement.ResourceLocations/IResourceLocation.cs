// Stand-in for UnityEngine.ResourceManagement.ResourceLocations.IResourceLocation: where a content catalog says an asset is; ToString() gives its InternalId.
namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
        string PrimaryKey { get; }
        string InternalId { get; }
    }

    internal sealed class ResourceLocation : IResourceLocation
    {
        internal ResourceLocation(string key, string internalId)
        {
            PrimaryKey = key;
            InternalId = internalId;
        }
        public string PrimaryKey { get; }
        public string InternalId { get; }
        public override string ToString() => InternalId;
    }
}
