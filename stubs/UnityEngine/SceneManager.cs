// Stand-in for the Unity engine: UnityEngine.SceneManagement. A scene's contents are whatever the host builds for
// its index (no scene is written); loading destroys the scene's objects but those kept by DontDestroyOnLoad.
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_Index;
        public int buildIndex { get { return m_Index; } }
        public string name { get { return Engine.SceneName(m_Index); } }
        /// <summary>
        /// Only the active scene counts as loaded here; in Unity a scene loaded additively is
        /// loaded as well.
        /// </summary>
        public bool isLoaded { get { return Engine.ActiveSceneIndex == m_Index; } }
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings { get { return Engine.SceneCount; } }
        public static Scene GetActiveScene() { return new Scene { m_Index = Engine.ActiveSceneIndex }; }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.RequestScene(sceneBuildIndex, mode); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(Engine.SceneIndex(sceneName), mode); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            int loadsBefore = Engine.SceneLoads;
            Engine.RequestScene(sceneBuildIndex, mode);
            return new AsyncOperation { m_IsDone = () => Engine.SceneLoads > loadsBefore };
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Engine.SceneIndex(sceneName)); }

        internal static void RaiseLoaded(int index, LoadSceneMode mode)
        {
            if (sceneLoaded != null) sceneLoaded(new Scene { m_Index = index }, mode);
        }
    }
}
