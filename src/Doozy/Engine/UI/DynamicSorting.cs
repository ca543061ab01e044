/*
 * Four sorting modes; Disabled is 0, so unset fields are Disabled.
 */
namespace Doozy.Engine.UI
{
    public enum DynamicSorting
    {
        Disabled,
        InFront,
        Behind,
        Custom
    }
}
