/*
 * Callbacks for Unity scene loading and unloading, passing the scene and, on load, the load mode.
 */
using UnityEngine.SceneManagement;

namespace LorvaTor
{
    public interface ISceneEvents
    {
        void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode);
        void OnScene_UnLoaded(Scene i_Scene);
    }
}
