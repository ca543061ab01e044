// Stand-in for Opsive.UltimateCharacterController.Utility.MathUtility: layer-mask test.
namespace Opsive.UltimateCharacterController.Utility
{
    public static class MathUtility
    {
        public static bool InLayerMask(int layer, int mask) => (mask & (1 << layer)) != 0;
    }
}
