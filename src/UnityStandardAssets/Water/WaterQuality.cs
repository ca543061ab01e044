/*
 * Water quality with explicit values, so Low 0 < Medium 1 < High 2 despite the declaration order.
 */
namespace UnityStandardAssets.Water
{
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0,
    }
}
