/*
 * Callbacks fired with a LevelData when a level starts, completes or fails.
 */
namespace LorvaTor
{
    public interface ILevelEvents
    {
        void OnLevel_Start(LevelData i_Level);
        void OnLevel_Complete(LevelData i_Level);
        void OnLevel_Fail(LevelData i_Level);
    }
}
