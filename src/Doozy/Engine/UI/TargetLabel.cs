/*
 * Three label targets; None is 0, so unset fields target None.
 */
namespace Doozy.Engine.UI
{
    public enum TargetLabel
    {
        None,
        Text,
        TextMeshPro
    }
}
