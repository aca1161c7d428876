// Stand-in for UnityEngine.Resources and SceneManager. Resources.Load returns the prefab a scene
// builder registered under the path (Engine.RegisterResource). Scenes load by build index at the
// end of the frame.

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Engine.GetResource(path); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.RequestScene(sceneBuildIndex); }
    }
}
