/*
 * Checks the running match: HUD bars and counts, the day clock with its light and its ten-minute
 * end, the pause menu, the game-over screen, and music that follows the enemy's mood. Each test
 * starts a new game and acts through Tap, Build and Do steps. It then reads scene objects or the
 * Screen text, which also lists the sounds that are playing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    public MatchTests()
    {
        NewGame();
    }

    [Fact]
    public void HudShowsBarsCountsAndShrinesPerOwner()
    {
        Tap("e");
        Build(0, 4);
        Scenes.PState.HP = 50;
        Scenes.PState.stamina = 25;
        Do("wait 0.02");

        string screen = Screen();
        Assert.Contains("HP: 50%", screen);
        Assert.Contains("Stamina: 25%", screen);
        Assert.Contains("Sticks: 1", screen);
        Assert.Contains("Ropes: 0", screen);
        Assert.Contains("PlayerSkullShrines: 1", screen);
        Assert.Contains("EnemySkullShrines: 1", screen);
        Assert.Contains("EnemyFlowerShrines: 1", screen);
    }

    [Fact]
    public void ClockRunsSlowerUnderACrystalShrineAndEndsTheGame()
    {
        Transform light = Named("Directional Light").transform;
        float angle = light.eulerAngles.x;
        // Worked: 180 degrees over 600 s is 0.3 degrees a second, so 1.1 s turns the light about
        // 0.33 degrees.
        Do("wait 1.1");
        Assert.Contains("Timer: 0:01", Screen());
        // 180 degrees of daylight over the 10-minute limit.
        Assert.InRange(light.eulerAngles.x - angle, 0.3f, 0.35f);

        // Type 1 is the crystal shrine; while the player holds one the clock runs at 0.9, so one
        // second of play adds about 0.9 to the timer.
        Build(0, 1);
        Timer timer = Find<Timer>();
        float time = timer.GetTime();
        Do("wait 1");
        Assert.InRange(timer.GetTime() - time, 0.89f, 0.91f);

        // From 599.5 s the slowed clock passes the 600 s limit within the wait; the game stops the
        // timer and shows the limit rather than the overshoot.
        timer.SetTime(599.5f);
        Do("wait 1");
        Assert.True(Named("GameOver").activeSelf);
        Assert.False(timer.enabled);
        Assert.Equal("10:00", timer.timerText.text);
    }

    [Fact]
    public void EscapePausesAndTheMenuResumesOrLeaves()
    {
        Tap("escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Named("PauseMenu").activeSelf);
        // Only the main panel of the pause menu opens; the other four stay hidden.
        Assert.Equal(new[] { true, false, false, false, false },
            new[] { "MainPanel", "SavePanel", "SettingsPanel", "ControlPanel", "ShrinePanel" }.Select(p => Named(p).activeInHierarchy));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Tap("escape");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Named("HUD").activeSelf);

        Tap("escape");
        Do("click PauseMenu.Continue", "wait 0.04");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Named("PauseMenu").activeSelf);

        // A shrine of this match leaves the next one calm.
        Build(0, 3);
        Tap("escape");
        Do("click PauseMenu.GotoMenu", "wait 0.04");
        Assert.NotNull(Find<StartScene>());
        NewGame();
        Assert.Equal((int)StateStuff.State.CALM, Find<AI>().currentState);
    }

    [Fact]
    public void GameOverShowsItsCanvasAndOpensTheEvaluation()
    {
        Do("click QuitGame.GameOverMenu", "wait 0.04");
        Assert.True(Named("GameOver").activeSelf);
        // The end track has replaced the calm one in the list of playing sounds.
        Assert.Contains("playing: end", Screen());
        Assert.DoesNotContain("playing: calm", Screen());

        Do("click QuitGame.DisplayLog", "wait 0.04");
        Assert.False(Named("GameOver").activeSelf);
        Assert.True(Named("LogDisplay").activeSelf);
        // The evaluation draws one timeline notch for each logged event and shows the last
        // snapshot as its picture.
        Assert.Equal(Find<Logger>().events.Count, Find<TimelineManager>().notches.Length);
        Assert.Same(Find<Logger>().shots.Last(), Find<EvaluatorPanelManager>().snapshot.sprite);
    }

    [Fact]
    public async Task MusicFollowsTheEnemysMoodAndMovesOnAfterAPause()
    {
        MusicManager music = Find<MusicManager>();
        Assert.StartsWith("calm", music.musicSource.clip.name);

        // After the player builds a flower shrine, the enemy's mood turns alerted and the music
        // switches to an alerted track.
        Build(0, 3);
        Do("wait 0.04");
        Assert.StartsWith("alerted", music.musicSource.clip.name);

        AudioClip played = music.musicSource.clip;
        music.musicSource.Stop();
        Do("wait 0.04");
        // After a track stops, the manager waits a pause of 9 to 30 s before playing the next one;
        // setting the timer to 0.05 cuts that pause short.
        Assert.InRange(music.timer, 9, 30);
        music.timer = 0.05f;
        Do("wait 0.1");
        Assert.True(music.musicSource.isPlaying);
        Assert.StartsWith("alerted", music.musicSource.clip.name);
        // The next track comes from the same mood but differs from the one just played.
        Assert.NotSame(played, music.musicSource.clip);

        // A mood with a single track plays it again.
        music.alertedMusic = new[] { music.musicSource.clip };
        music.musicSource.Stop();
        Do("wait 0.04");
        music.timer = 0.05f;
        // The 5 s limit makes the test fail, rather than hang, if picking a different track from a
        // one-track list never returns.
        await Task.Run(() => Do("wait 0.1")).WaitAsync(TimeSpan.FromSeconds(5));
        Assert.True(music.musicSource.isPlaying);
    }
}
