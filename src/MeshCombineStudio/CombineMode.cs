/*
 * Chooses whether meshes are combined as static or as dynamic objects.
 */
namespace MeshCombineStudio
{
    public enum CombineMode
    {
        StaticObjects,
        DynamicObjects
    }
}
