/*
 * HDR bloom setting: Auto at 0, On at 1 or Off at 2.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum HDRBloomMode
    {
        Auto = 0,
        On = 1,
        Off = 2,
    }
}
