// Stand-in for the Unity engine: the editor's play flag.
namespace UnityEditor;

public static class EditorApplication
{
    /// <summary>The host's loop stops when the game sets this false.</summary>
    public static bool isPlaying { get; set; } = true;
}
