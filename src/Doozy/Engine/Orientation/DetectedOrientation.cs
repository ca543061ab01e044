/*
 * Orientation results; Unknown is 0, the value of any unset field.
 */
namespace Doozy.Engine.Orientation
{
    public enum DetectedOrientation
    {
        Unknown,
        Portrait,
        Landscape
    }
}
