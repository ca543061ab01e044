namespace Doozy.Engine.UI
{
    /// <summary>
    /// Ten button behaviour triggers; OnClick is 0, and OnRightClick, the last, is 9.
    /// </summary>
    public enum UIButtonBehaviorType
    {
        OnClick,
        OnDoubleClick,
        OnLongClick,
        OnPointerEnter,
        OnPointerExit,
        OnPointerDown,
        OnPointerUp,
        OnSelected,
        OnDeselected,
        OnRightClick
    }
}
