/*
 * Two popup display targets; PopupCanvas is 0 and so the default.
 */
namespace Doozy.Engine.UI
{
    public enum PopupDisplayOn
    {
        PopupCanvas,
        TargetCanvas
    }
}
