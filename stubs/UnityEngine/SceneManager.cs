// Stand-in for the Unity engine: scene loading.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    /// <summary>Host API: the builder creates the scene's objects.</summary>
    public static void RegisterScene(int index, System.Action build) => Scene.builders[index] = build;

    /// <summary>
    /// Carried out at the end of the current frame; called between frames (e.g. the host's
    /// first load), at the end of the next Step.
    /// </summary>
    public static void LoadScene(int sceneBuildIndex) => Scene.pendingLoad = sceneBuildIndex;
}
