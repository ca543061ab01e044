/*
 * Two progress targets; Progress is 0 and therefore the default value.
 */
namespace Doozy.Engine.Progress
{
    public enum TargetProgress
    {
        Progress,
        InverseProgress
    }
}
