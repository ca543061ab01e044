/*
 * Eight comparison kinds; Between is 0, so unset fields compare as Between.
 */
namespace Doozy.Engine.Progress
{
    public enum CompareType
    {
        Between,
        NotBetween,
        EqualTo,
        NotEqualTo,
        GreaterThan,
        LessThan,
        GreaterThanOrEqualTo,
        LessThanOrEqualTo
    }
}
