/*
 * Social platforms, implicitly numbered Facebook 0, GooglePlay 1 and GameCenter 2.
 */
namespace LorvaTor
{
    public enum eSocialPlatform
    {
        Facebook,
        GooglePlay,
        GameCenter
    }
}
