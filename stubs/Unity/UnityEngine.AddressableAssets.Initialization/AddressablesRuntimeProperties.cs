// Stand-in for UnityEngine.AddressableAssets.Initialization.AddressablesRuntimeProperties: no runtime properties are evaluated here, so there is no cache to clear.
namespace UnityEngine.AddressableAssets.Initialization
{
    public static class AddressablesRuntimeProperties
    {
        public static void ClearCachedPropertyValues() { }
    }
}
