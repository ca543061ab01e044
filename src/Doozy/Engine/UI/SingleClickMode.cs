/*
 * Two single click modes; Instant is 0, the default value.
 */
namespace Doozy.Engine.UI
{
    public enum SingleClickMode
    {
        Instant,
        Delayed
    }
}
