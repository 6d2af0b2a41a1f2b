// Stands in for the Unity engine: scenes. Scenes are registered by the host (EngineHost.RegisterScene)
// and built by its code at the start of the frame after a load is asked for.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        readonly Engine.SceneData m_Data;

        internal Scene(Engine.SceneData data) { m_Data = data; }

        public string name => m_Data?.Name;
        public bool isLoaded => m_Data != null && m_Data.IsLoaded;

        internal Engine.SceneData Data => m_Data;
    }

    public static class SceneManager
    {
        /// <summary>Loads at the start of the next frame; Single first unloads every scene but DontDestroyOnLoad's.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.RequestLoad(sceneName, -1, mode);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Engine.RequestLoad(null, sceneBuildIndex, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.RequestLoad(sceneName, -1, mode);

        /// <summary>Destroys the scene's objects at the start of the next frame (the scene loaded first under that name).</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Engine.RequestUnload(sceneName);

        /// <summary>The loaded scene of that name, else an invalid Scene.</summary>
        public static Scene GetSceneByName(string name) => new Scene(Engine.FindLoaded(name));

        /// <summary>Makes a loaded scene the one new objects go to.</summary>
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            Engine.s_ActiveScene = scene.Data;
            return true;
        }
    }
}
