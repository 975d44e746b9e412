using UnityEngine;

public class ResetData : MonoBehaviour
{
    public PlayerState PState;
    public EnemyState EState;

    /// <summary>
    /// Pausing, GameOverMenu and WinMenu leave timeScale at 0, and it persists across scene loads.
    /// </summary>
    private void Start()
    {
        PState.Reset();
        EState.Reset();
        //As the game is now started, disable paused mode.
        Time.timeScale = 1;
    }
}
