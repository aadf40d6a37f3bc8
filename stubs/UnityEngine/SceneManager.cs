// Stand-in for the Unity engine's scene loading: the current scene's objects are destroyed and the
// scene the host registered under that name is built at the start of the next frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadScene(sceneName);
        }
    }
}
