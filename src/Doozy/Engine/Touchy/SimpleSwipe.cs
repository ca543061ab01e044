/*
 * Four swipe directions plus None, which is 0 and the default.
 */
namespace Doozy.Engine.Touchy
{
    public enum SimpleSwipe
    {
        None,
        Left,
        Right,
        Up,
        Down
    }
}
