namespace Doozy.Engine.UI
{
    /// <summary>
    /// Play or Stop for an effect; Play is 0, the default.
    /// </summary>
    public enum UIEffectBehavior
    {
        Play,
        Stop
    }
}
