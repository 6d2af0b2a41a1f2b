namespace LorvaTor.Events_System
{
    /// <summary>
    /// What Mediator.Instance offers its callers, whatever class carries it out.
    /// </summary>
    public interface IMediator
    {
        void RestartLevel();
    }
}
