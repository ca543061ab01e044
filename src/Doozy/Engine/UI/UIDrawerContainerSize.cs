namespace Doozy.Engine.UI
{
    /// <summary>
    /// Three container sizing modes; FullScreen is 0, the default value.
    /// </summary>
    public enum UIDrawerContainerSize
    {
        FullScreen,
        PercentageOfScreen,
        FixedSize
    }
}
