namespace LorvaTor
{
    /// <summary>
    /// The game has one mode; Default is 0, the value an unset mode reads as.
    /// </summary>
    public enum eGameMode
    {
        Default
    }
}
