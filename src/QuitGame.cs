/*
 * Ends a run with a loss or win screen and can then show the evaluated log. Both end methods first
 * raise GameOverEvent, then clear PState.playing, freeze time, swap the game canvases for an end
 * canvas and free the cursor. Only the loss also swaps the background audio for the end clip and
 * stops the music.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    public PlayerState PState;
    public Canvas mainUI;
    public Canvas pauseMenu;
    public Canvas endMenu;
    public Canvas winMenu;
    public Canvas logDisplay;
    public AudioSource backgroundSource;
    public AudioSource musicSource;
    public AudioClip endClip;

    public Logger logger;
    public EvaluatorPanelManager evalManager;

    public delegate void OnGameOverDelegate();
    public event OnGameOverDelegate GameOverEvent;

    public void GameOverMenu()
    {
        // The null check skips the call when nothing has subscribed to the event.
        if(GameOverEvent != null)
        {
            GameOverEvent();
        }

        PState.playing = false;
        Time.timeScale = 0f;
        mainUI.gameObject.SetActive(false);
        pauseMenu.gameObject.SetActive(false);
        endMenu.gameObject.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        backgroundSource.clip = endClip;
        backgroundSource.Play();
        backgroundSource.loop = false;
        musicSource.Stop();
    }
    public void WinMenu()
    {
        if (GameOverEvent != null)
        {
            GameOverEvent();
        }

        PState.playing = false;
        Time.timeScale = 0f;
        mainUI.gameObject.SetActive(false);
        pauseMenu.gameObject.SetActive(false);
        winMenu.gameObject.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    public void DisplayLog()
    {
        endMenu.gameObject.SetActive(false);
        winMenu.gameObject.SetActive(false);
        logDisplay.gameObject.SetActive(true);
        evalManager.ProcessLog(logger.events, logger.shots);
    }
}
