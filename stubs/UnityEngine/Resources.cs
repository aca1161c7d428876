// Stand-in for UnityEngine.Resources and SceneManager. Resources.Load returns the prefab a scene
// builder registered under the path (Engine.RegisterResource); art that nothing registered is a
// blank placeholder of the type asked for. Scenes load by build index at the end of the frame.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Engine.GetResource(path); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Engine.GetResource(path);
            if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
            if (typeof(GameObject) == systemTypeInstance || typeof(Component).IsAssignableFrom(systemTypeInstance)) return null;
            Object blank = (Object)Activator.CreateInstance(systemTypeInstance);
            blank.name = path;
            Engine.RegisterResource(path, blank);
            return blank;
        }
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
