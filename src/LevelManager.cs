using LorvaTor;

/// <summary>
/// Overriding LevelManagerBase functions
/// </summary>
public class LevelManager : LevelManagerBase
{
    /// <summary>
    /// The hole is won: the score and the stored level count go up by one, then the level is
    /// reported complete (FieldsManager then switches to the next field). Nothing else counts
    /// the win, so each is raised only here.
    /// </summary>
    public void LevelComplete()
    {
        Score++;
        CurrentLevel++;
        OnLevel_Complete();
    }
}
