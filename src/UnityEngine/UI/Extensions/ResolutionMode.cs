/*
 * Resolution modes as hex constants: none, per segment, or per line.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace UnityEngine.UI.Extensions
{
    public enum ResolutionMode
    {
        None = 0x00,
        PerSegment = 0x01,
        PerLine = 0x02
    }
}
