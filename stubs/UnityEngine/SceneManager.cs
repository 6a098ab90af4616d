// Stand-in for UnityEngine.SceneManagement: at the end of the frame Engine destroys every object
// and builds scene 0 again.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.reload = true;
    }
}
