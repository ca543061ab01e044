// Stand-in for the namespace DDebug: only imported, nothing used (GAPS §4); this internal marker makes the namespace exist.
namespace DDebug
{
    internal static class Namespace { }
}
