namespace LorvaTor
{
    /// <summary>
    /// One round of the game: Awake after init, Start one frame later, End when the main scene
    /// unloads, Reset on a restart in place.
    /// </summary>
    public interface ICoreLoopEvents
    {
        void OnCoreLoop_Awake();
        void OnCoreLoop_Start();
        void OnCoreLoop_End();
        void OnCoreLoop_Reset();
    }
}
