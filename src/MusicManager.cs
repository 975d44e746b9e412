/*
 * Plays music from one of four clip pools chosen by the AI's currentState, from 0 calm through 3
 * furious. Update fades the volume up toward 1. When the state changes it switches to a random
 * clip from the new pool at volume 0.2. After a clip ends it waits a random 10 to 30 seconds, then
 * starts a different clip from the same pool from silence.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioClip[] calmMusic;
    public AudioClip[] alertedMusic;
    public AudioClip[] enragedMusic;
    public AudioClip[] furiousMusic;

    public AI enemyAI;

    /// <summary>
    /// The state seen last frame. It is compared with enemyAI.currentState to detect a change and
    /// also picks the pool when a gap ends.
    /// </summary>
    public int oldState;

    /// <summary>
    /// Seconds left in the silent gap between clips; 0 means no gap is running.
    /// </summary>
    public float timer;
    /// <summary>
    /// Volume gained per second while fading in. At 0.5, a clip started at 0.2 reaches full volume
    /// after 1.6 seconds.
    /// </summary>
    public float musicGain;

    private void Start()
    {
        oldState = 0;
        musicSource.clip = calmMusic[Random.Range(0, calmMusic.Length)];
        musicSource.Play();
        musicSource.volume = 0f;
    }

    private void Update()
    {

        if (musicSource.volume < 1f)
        {
            float newVol = musicSource.volume + (musicGain * Time.deltaTime);
            // Clamping keeps a large deltaTime from pushing the volume past 1.
            musicSource.volume = (newVol < 1f ? newVol : 1f);
        }

        if (enemyAI.currentState != oldState)
        {
            switch (enemyAI.currentState)
            {
                case 0:
                    musicSource.volume = 0.2f;
                    musicSource.clip = calmMusic[Random.Range(0, calmMusic.Length)];
                    musicSource.Play();
                    // Resetting the timer cancels any gap in progress, since the new clip is
                    // already playing.
                    timer = 0f;
                    break;
                case 1:
                    musicSource.volume = 0.2f;
                    musicSource.clip = alertedMusic[Random.Range(0, alertedMusic.Length)];
                    musicSource.Play();
                    timer = 0f;
                    break;
                case 2:
                    musicSource.volume = 0.2f;
                    musicSource.clip = enragedMusic[Random.Range(0, enragedMusic.Length)];
                    musicSource.Play();
                    timer = 0f;
                    break;
                case 3:
                    musicSource.volume = 0.2f;
                    musicSource.clip = furiousMusic[Random.Range(0, furiousMusic.Length)];
                    musicSource.Play();
                    timer = 0f;
                    break;
                // Any other state leaves the current clip playing. oldState is still updated
                // below, so the change is seen only once.
                default:

                    break;
            }
        }
        oldState = enemyAI.currentState;

        if(timer > 0f)
        {
            float newTime = timer - Time.deltaTime;
            if(newTime <= 0f)
            {
                AudioClip newClip = musicSource.clip;
                switch (oldState)
                {
                    case 0:
                        newClip = calmMusic[Random.Range(0, calmMusic.Length)];
                        // Draws again until the clip differs from the one just played, unless the
                        // pool holds a single clip.
                        while(newClip == musicSource.clip && calmMusic.Length > 1)
                        {
                            newClip = calmMusic[Random.Range(0, calmMusic.Length)];
                        }
                        break;
                    case 1:
                        newClip = alertedMusic[Random.Range(0, alertedMusic.Length)];
                        while (newClip == musicSource.clip && alertedMusic.Length > 1)
                        {
                            newClip = alertedMusic[Random.Range(0, alertedMusic.Length)];
                        }
                        break;
                    case 2:
                        newClip = enragedMusic[Random.Range(0, enragedMusic.Length)];
                        while (newClip == musicSource.clip && enragedMusic.Length > 1)
                        {
                            newClip = enragedMusic[Random.Range(0, enragedMusic.Length)];
                        }
                        break;
                    case 3:
                        newClip = furiousMusic[Random.Range(0, furiousMusic.Length)];
                        while (newClip == musicSource.clip && furiousMusic.Length > 1)
                        {
                            newClip = furiousMusic[Random.Range(0, furiousMusic.Length)];
                        }
                        break;
                    // For an unknown state, newClip keeps the current clip, so that clip is
                    // replayed.
                    default:

                        break;
                }
                musicSource.clip = newClip;
                musicSource.volume = 0f;
                musicSource.Play();
            }

            timer = (newTime > 0f ? newTime : 0f);
        }

        if(!musicSource.isPlaying && timer == 0f)
        {
            // Random.value lies between 0 and 1, giving a gap of 10 to 30 seconds. A running gap
            // is not restarted here because timer is then above 0.
            timer = Random.value * 20f + 10f;
        }
    }
}
