// Stands in for the Unity engine: scenes. Scenes are registered by the host (EngineHost.RegisterScene)
// and built by its code at the start of the frame after a load is asked for.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public partial struct Scene
    {
        readonly Engine.SceneData m_Data;

        internal Scene(Engine.SceneData data) { m_Data = data; }

        public string name => m_Data?.Name;
        public int buildIndex => m_Data?.BuildIndex ?? -1;
        public bool isLoaded => m_Data != null && m_Data.IsLoaded;

        public bool IsValid() => m_Data != null;

        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
        public override bool Equals(object other) => other is Scene s && s.m_Data == m_Data;
        public override int GetHashCode() => m_Data?.Handle ?? 0;

        internal Engine.SceneData Data => m_Data;
    }

    public static partial class SceneManager
    {
        /// <summary>Loads at the start of the next frame; Single first unloads every scene but DontDestroyOnLoad's.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.RequestLoad(sceneName, -1, mode);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Engine.RequestLoad(null, sceneBuildIndex, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.RequestLoad(sceneName, -1, mode);

        /// <summary>Destroys the scene's objects at the start of the next frame (the scene loaded first under that name).</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Engine.RequestUnload(sceneName, -1);

        /// <summary>The loaded scene of that name, else an invalid Scene.</summary>
        public static Scene GetSceneByName(string name) => new Scene(Engine.FindLoaded(name, -1));

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene());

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
