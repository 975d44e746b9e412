/*
 * Covers the start and pause menus: starting a new game, saving to numbered slots, listing and
 * loading saves, audio and mouse settings, and quitting. Save files land in dir as saveN.sav, with
 * a saveN.snap beside each one. A temp file is present after a new game starts and gone after a
 * load. Each slot button is labelled with its saved match time or with No Save.
 */
using System.IO;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void NewGameStartsTheMatchWithTheEnemysFirstShrines()
    {
        NewGame();

        Assert.Equal(new byte[] { 0 }, File.ReadAllBytes(Path.Combine(dir, "temp")));
        string screen = Screen();
        // The enemy's starting shrines appear in the HUD counts; the statue count is two because
        // the enemy owns two statues.
        Assert.Contains("EnemyCrystalShrines: 1", screen);
        Assert.Contains("EnemyStatueShrines: 2", screen);
        Assert.Contains("EnemyMushroomShrines: 1", screen);
        Assert.Contains("PlayerCrystalShrines: 0", screen);
    }

    [Fact]
    public void SavingWritesTheSlotAndBothMenusListIt()
    {
        NewGame();
        Find<Timer>().SetTime(65);
        // A cleared slot saves as empty.
        ShrineManager.Instance().Set(null, 5);
        Do("wait 0.02", "click PauseMenu.SaveGame 2");

        Assert.True(File.Exists(Path.Combine(dir, "save2.sav")));
        Assert.True(File.Exists(Path.Combine(dir, "save2.snap")));
        PauseMenu pause = Find<PauseMenu>();
        Assert.Equal("1:05", pause.sav2.text);
        Do("click PauseMenu.ReadSaves");
        Assert.Equal("No Save", pause.sav1.text);
        Assert.Equal("1:05", pause.sav2.text);

        Do("click PauseMenu.GotoMenu", "wait 0.04", "click StartScene.ReadSaves");
        StartScene start = Find<StartScene>();
        // The start menu reads the same files, so it lists slot 2 as saved and the other two slots
        // as empty.
        Assert.Equal(new[] { "No Save", "1:05", "No Save" }, new[] { start.sav1.text, start.sav2.text, start.sav3.text });
    }

    [Fact]
    public void LoadingRestoresTheMatchAndAnEmptySlotDoesNothing()
    {
        NewGame();
        Tap("e");
        GameObject player = Named("Player");
        player.transform.position = new Vector3(3, 1, 4);
        Build(0, 3);
        Find<Timer>().SetTime(65);
        // The wait also takes the clock from 65 s to about 66.1 s, which is the time checked after
        // loading.
        Do("wait 1.1");
        Scenes.EState.HP = 70;
        Do("click PauseMenu.SaveGame 1");
        Logger saved = Find<Logger>();
        int events = saved.events.Count, shots = saved.shots.Count;

        // Loading the empty slot 3 leaves the start menu in place.
        Do("click PauseMenu.GotoMenu", "wait 0.04", "click StartScene.LoadGame 3", "wait 0.04");
        Assert.NotNull(Find<StartScene>());
        Do("click StartScene.LoadGame 1", "wait 0.04");

        player = Named("Player");
        Assert.Equal(3, player.transform.position.x, 1);
        Assert.Equal(4, player.transform.position.z, 1);
        Assert.Equal(1, Scenes.PState.sticks);
        // EState HP was set only before saving, so a value of 70 shows that the enemy's state came
        // back from the file.
        Assert.Equal(70, Scenes.EState.HP, 0);
        Assert.InRange(Find<Timer>().GetTime(), 66, 66.2);
        // The light skips the clock's 66 s at 0.3 degrees a second, about its axis tilted by 15.
        Assert.InRange(Named("Directional Light").transform.eulerAngles.x, 18.5f, 20);
        Shribble slot = Slot(0);
        // The flower shrine built as type 3 in slot 0 comes back as the player's.
        Assert.True(slot is FlowerShrine && slot.isPlayers);
        Logger logger = Find<Logger>();
        Assert.Equal(events, logger.events.Count);
        Assert.Equal(shots, logger.shots.Count);
        Assert.False(File.Exists(Path.Combine(dir, "temp")));
    }

    [Fact]
    public void SettingsReachTheMixerAndOutliveThePanel()
    {
        Do("click SettingsPanel.SetActive true", "set GameSettings.masterSlider -20", "set GameSettings.bckSlider -5",
            "set SensitivitySlider.sensitivitySlider 5");
        float value;
        // The master slider's value reaches the mixer's MasterVol parameter directly.
        Scenes.mixer.GetFloat("MasterVol", out value);
        Assert.Equal(-20, value);
        Assert.Equal(5, Scenes.PData.mouseSensitivity);
        Assert.Equal("5.0", Named("Sensitivity").GetComponent<Text>().text);

        Do("click SettingsPanel.SetActive false");
        // The preferences hold the slider values once the settings panel is closed.
        Assert.Equal(-20, PlayerPrefs.GetFloat("masterVolume"));
        Assert.Equal(-5, PlayerPrefs.GetFloat("backgroundVolume"));

        Scenes.mixer.SetFloat("MasterVol", 0);
        // The mixer was reset to 0, so a value of -20 after a new game comes from the saved
        // preference.
        NewGame();
        Scenes.mixer.GetFloat("MasterVol", out value);
        Assert.Equal(-20, value);
    }

    [Fact]
    public void QuitEndsTheProgramFromTheMenuAndThePause()
    {
        Do("click QuitButton.Quit");
        Assert.False(EditorApplication.isPlaying);

        // Play mode is turned back on so that the pause menu's quit can be checked in the same
        // test.
        EditorApplication.isPlaying = true;
        NewGame();
        Do("click PauseMenu.EndGame");
        Assert.False(EditorApplication.isPlaying);
    }
}
