/*
 * Parameterless login callbacks, one each for Facebook, Game Center and Google Play.
 */
namespace LorvaTor
{
    // -----------------------------------------------
    // Provides events for the social component.
    // -----------------------------------------------
    public interface ISocialEvents
    {
        void OnSocial_FacebookLogin();
        void OnSocial_GameCenterLogin();
        void OnSocial_GooglePlayLogin();        
    }
}
