namespace LorvaTor
{
    /// <summary>
    /// Game state changes that GameManagerBase forwards to every listener.
    /// </summary>
    public interface IGameLoopEvents
    {
        void OnGame_ModeSelection(eGameMode i_GameMode);
        void OnGame_Start();
        void OnGame_Reset();
        void OnGame_Pause();
        void OnGame_UnPause();
        void OnGame_Continue();
        void OnGame_OnGamePreOver();
        void OnGame_OnGameOver();
    }
}
