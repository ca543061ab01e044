/*
 * Reset choices marked Serializable; Disabled is 0, so it is the default.
 */
using System;

namespace Doozy.Engine.Progress
{
    [Serializable]
    public enum ResetValue
    {
        Disabled,
        ToMinValue,
        ToMaxValue,
        ToCustomValue
    }
}
