/*
 * Bloom blend choice between Screen and Add, stored as 0 and 1.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum BloomScreenBlendMode
    {
        Screen = 0,
        Add = 1,
    }
}
