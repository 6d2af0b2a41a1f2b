namespace LorvaTor
{
    /// <summary>
    /// Each name, through ToString(), must equal a tag set on the scene objects.
    /// </summary>
    public enum eTags
    {
        Ball,
        Ground,
        Cushion,
        Triangle,
        Booster,
        Hole,
        FlatHole,
        GameCompleteTrigger,
        Obstacle,
        Water
    }
}
