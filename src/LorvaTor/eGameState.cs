/*
 * Game states, numbered from Idle at 0 up to IsReloading at 7.
 */
namespace LorvaTor
{
    public enum eGameState
    {
        Idle = 0,
        Playing,        
        Paused,
        QuitMenuOpened,
        GamePreOver,
        GameOver,
        Finished,
        IsReloading
    }
}
