// Stands in for the Unity editor's namespace: the game names it in a `using` line only, and no
// editor runs here, so the namespace holds nothing the game can reach.
namespace UnityEditor
{
    internal static class EditorNamespace
    {
    }
}
