// Stand-in for the namespace Opsive.UltimateCharacterController.Character.Abilities: only imported, nothing used (GAPS §4); this internal marker makes the namespace exist.
namespace Opsive.UltimateCharacterController.Character.Abilities
{
    internal static class Namespace { }
}
