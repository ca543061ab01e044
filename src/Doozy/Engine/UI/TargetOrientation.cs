namespace Doozy.Engine.UI
{
    /// <summary>
    /// Three orientation targets; Portrait is 0 and so the default, not Any.
    /// </summary>
    public enum TargetOrientation
    {
        Portrait, 
        Landscape,
        Any
    }
}
