/*
 * Names three audio sources, implicitly numbered from Music at 0 to Secondary at 2.
 */
namespace LorvaTor
{
    public enum eAudioSource
    {
        Music,
        Main,
        Secondary
    }
}
