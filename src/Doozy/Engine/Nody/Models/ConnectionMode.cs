/*
 * Two connection modes; Override is 0, so an unset field is Override.
 */
namespace Doozy.Engine.Nody.Models
{
    public enum ConnectionMode
    {
        Override,
        Multiple
    }
}
