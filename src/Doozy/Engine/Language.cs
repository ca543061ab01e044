/*
 * Language values; Unknown is 0, so an unset field reads Unknown.
 */
namespace Doozy.Engine
{
    public enum Language
    {
        Unknown,
        English,
    }
}
