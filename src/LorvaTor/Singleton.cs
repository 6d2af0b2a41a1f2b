using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// One reachable instance per type: the last one to Awake. A destroyed instance compares equal
    /// to null through Unity's overloaded ==, until a new one wakes.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        public virtual void Awake()
        {
            Instance = this as T;
        }
    }
}
