namespace Doozy.Engine.UI
{
    /// <summary>
    /// Five toggle behaviour triggers; OnClick is 0 and the default value.
    /// </summary>
    public enum UIToggleBehaviorType
    {
        OnClick,
        OnPointerEnter,
        OnPointerExit,
        OnSelected,
        OnDeselected
    }
}
