// Stands in for the Firebase app core: the dependency check always finds Google Play services
// available on this headless host.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            UnityEngine.Debug.Log("[Firebase] CheckAndFixDependenciesAsync: Available");
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
