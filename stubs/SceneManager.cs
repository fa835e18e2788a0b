// Stand-in for Unity's scene manager (not Unity's code): the host loads a scene asked for here at the start of the next frame.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    internal static string next, active;
    /// <summary>
    /// Accepts any name, unlike Unity, which refuses scenes missing from the build.
    /// </summary>
    public static void LoadScene(string sceneName) => next = sceneName;
    public static Scene GetActiveScene() => new Scene { name = active };
}
