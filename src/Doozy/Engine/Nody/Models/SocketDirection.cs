/*
 * Two socket directions; Input is 0 and thus the default value.
 */
namespace Doozy.Engine.Nody.Models
{
    public enum SocketDirection
    {
        Input,
        Output
    }
}
