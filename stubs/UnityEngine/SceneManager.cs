// Stand-in for UnityEngine.SceneManagement (Unity engine, not rebuilt): the game imports the namespace but calls nothing in it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
