/*
 * Single parameterless update callback for listeners.
 */
namespace LorvaTor
{
    public interface IUpdateEvents
    {
        // Update Events
        void OnUpdate_Update();
    }
}
