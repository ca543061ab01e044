/*
 * Three system event values; ActivateLoadedScenes is 0, hence the default.
 */
namespace Doozy.Engine
{
    public enum SystemGameEvent
    {
        ActivateLoadedScenes,
        ApplicationQuit,
        Back
    }
}
