/*
 * Level outcome states: Started is 0, Completed 1 and Failed 2.
 */
namespace LorvaTor
{
    public enum eLevelStatus
    {
        Started = 0,
        Completed,
        Failed        
    }
}
