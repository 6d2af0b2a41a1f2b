namespace LorvaTor
{
    /// <summary>
    /// Compared by name with LayerMask.LayerToName, so the value itself is not a layer index.
    /// </summary>
    public enum eLayers
    {
        PowerMultiplier
    }
}
