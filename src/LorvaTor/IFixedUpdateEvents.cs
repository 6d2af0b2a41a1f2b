namespace LorvaTor
{
    /// <summary>
    /// A single parameterless callback that is raised once per physics step.
    /// </summary>
    public interface IFixedUpdateEvents
    {
        void OnFixedUpdate_Update();
    }
}
