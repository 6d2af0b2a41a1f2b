/*
 * Tracked event kinds; Score and HighScore follow implicitly as 7 and 8, and FacebookIds is 10.
 */
namespace LorvaTor
{
    public enum eEventType
    {
        GameLaunch = 1,
        CurrentLevel = 2,
        CurrentScore = 3,
        SessionAttempts = 4,
        TotalSessionAttempts = 5,
        TotalVideosWatched = 6,
        Score,
        HighScore,
        FacebookIds = 10
    }
}
