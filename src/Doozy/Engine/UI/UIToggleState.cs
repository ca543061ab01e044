namespace Doozy.Engine.UI
{
    /// <summary>
    /// Two toggle states; On is 0, so an unset field reads On.
    /// </summary>
    public enum UIToggleState
    {
        On,
        Off
    }
}
