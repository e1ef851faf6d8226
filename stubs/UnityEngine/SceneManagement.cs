// Stand-in for the engine's scene loading: the load happens at the end of the frame and runs the
// builder that the host registered for that scene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
    }
}
