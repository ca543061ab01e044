/*
 * Five target variables; Value is 0, the default for unset fields.
 */
namespace Doozy.Engine.Progress
{
    public enum TargetVariable
    {
        Value,
        MinValue,
        MaxValue,
        Progress,
        InverseProgress
    }
}
