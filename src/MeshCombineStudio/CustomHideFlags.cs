/*
 * Hide flag values, each a distinct power of two, so they can be combined bitwise.
 */
namespace MeshCombineStudio
{
    public enum CustomHideFlags
    {
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32
    }
}
