/*
 * Module values; Unknown is 0 and so is the default value.
 */
namespace Doozy.Engine
{
    public enum Module
    {
        Unknown,
        Nody,
        Touchy,
        Soundy,
        UI
    }
}
