// Stand-in for the Unity engine's scene management namespace; the scripts load scenes through Application.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
