/*
 * Three gesture kinds; Tap is 0 and so the default value.
 */
namespace Doozy.Engine.Touchy
{
    public enum GestureType
    {
        Tap,
        LongTap,
        Swipe
    }
}
