/*
 * Image effect option enums: antialiasing algorithm, bloom blend mode (Screen 0, Add 1), and
 * whether HDR bloom is Auto, On or Off.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public enum AAMode
    {
        FXAA2,
        FXAA3Console,
        FXAA1PresetA,
        FXAA1PresetB,
        NFAA,
        SSAA,
        DLAA,
    }

    public enum BloomScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }

    public enum HDRBloomMode
    {
        Auto,
        On,
        Off,
    }
}
