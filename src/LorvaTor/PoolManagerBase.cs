namespace LorvaTor
{
    /// <summary>
    /// Base of the game's PoolManager; the game keeps no pools yet, so it has no members.
    /// </summary>
    public class PoolManagerBase : LifeCycleAttacher
    {
    }
}
