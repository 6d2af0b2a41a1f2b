namespace LorvaTor
{
    /// <summary>
    /// Init runs on every OnInit_Init of LifeCycleManager; AppLaunch runs once per LifeCycleManager,
    /// right after the first Init.
    /// </summary>
    public interface IInitializationEvents
    {
        void OnInit_Init();
        void OnInit_AppLaunch();
    }
}
