/*
 * Three progressor quantities; Value is 0 and so the default choice.
 */
namespace Doozy.Engine.Progress
{
    public enum ProgressorVariable
    {
        Value,
        Progress,
        InverseProgress
    }
}
