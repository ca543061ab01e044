/*
 * Eight swipe directions plus None at 0, the default value.
 */
namespace Doozy.Engine.Touchy
{
    public enum Swipe
    {
        None,
        UpLeft,
        Up,
        UpRight,
        Left,
        Right,
        DownLeft,
        Down,
        DownRight
    }
}
