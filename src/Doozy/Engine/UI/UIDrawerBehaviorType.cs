namespace Doozy.Engine.UI
{
    /// <summary>
    /// Three drawer behaviour kinds; Open is 0 and so the default value.
    /// </summary>
    public enum UIDrawerBehaviorType
    {
        Open,
        Close,
        Drag
    }
}
