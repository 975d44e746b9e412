using UnityEngine;

public class QuitButton : MonoBehaviour
{
    public void Quit()
    {
        UnityEditor.EditorApplication.isPlaying = false;
    }
}
