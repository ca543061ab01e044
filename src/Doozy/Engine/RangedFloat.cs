/*
 * A serializable pair of float bounds in two public fields; both start at 0.
 */
using System;

namespace Doozy.Engine
{
    [Serializable]
    public struct RangedFloat
    {
        public float MinValue;
        public float MaxValue;
    }
}
