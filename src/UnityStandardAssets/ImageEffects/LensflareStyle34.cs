/*
 * Lens flare styles: Ghosting, Anamorphic or Combined, numbered 0 to 2.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum LensflareStyle34
    {
        Ghosting = 0,
        Anamorphic = 1,
        Combined = 2,
    }
}
