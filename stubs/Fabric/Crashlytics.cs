// Stands in for Fabric Crashlytics: the user identifier it receives is printed through
// UnityEngine.Debug.Log.
namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void SetUserIdentifier(string i_Identifier)
        {
            UnityEngine.Debug.Log("[Crashlytics] SetUserIdentifier " + i_Identifier);
        }
    }
}
