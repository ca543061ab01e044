// Stand-in for the namespace MyBox: only imported, nothing used (GAPS §4); this internal marker makes the namespace exist.
namespace MyBox
{
    internal static class Namespace { }
}
