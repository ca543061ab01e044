/*
 * Six node kinds; Start is 0, so it is the default.
 */
namespace Doozy.Engine.Nody.Models
{
    public enum NodeType
    {
        Start,
        Enter,
        Exit,
        SubGraph,
        General,
        Global
    }
}
