/*
 * Two ways to pick a scene; Name is 0, the default.
 */
namespace Doozy.Engine.SceneManagement
{
    public enum GetSceneBy
    {
        Name,
        BuildIndex
    }
}
