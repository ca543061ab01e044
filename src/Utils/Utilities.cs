using UnityEngine;

namespace Utils
{
    public static class Utilities
    {
        /// <summary>
        /// Maps value from [inMin, inMax] onto [outMin, outMax], clamped to the output range: 31
        /// in 2..60 gives 2.95 in 0.9..5.
        /// </summary>
        public static float LerpPart(float inMin, float inMax, float outMin, float outMax, float value)
        {
            return Mathf.Lerp(outMin, outMax, Mathf.InverseLerp(inMin, inMax, value));
        }
    }
}
