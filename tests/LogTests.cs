/*
 * Checks that match actions reach the Logger as typed events stamped with the clock, and that its
 * event list and once-a-second snapshots survive saving and loading. Each test starts a new game.
 * Last reads the newest logged event, and At moves the Timer so each step's timestamp is known.
 * Timestamps print as minutes and seconds, so 65 s reads 1:05.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LogTests : GameTest
{
    public LogTests()
    {
        NewGame();
    }

    /// <summary>
    /// Events are appended in order, so the newest one comes from the action just taken.
    /// </summary>
    static GameEvent Last()
    {
        return Find<Logger>().events.Last();
    }

    static void At(float time)
    {
        Find<Timer>().SetTime(time);
    }

    [Fact]
    public void EachMatchEventIsLoggedAtItsTime()
    {
        Logger logger = Find<Logger>();
        // A fresh game has already logged six shrine builds that are not the player's, which are
        // the enemy's first shrines.
        Assert.Equal(6, logger.events.Count(e => e is ShrineBuiltEvent built && !built.players));

        At(65);
        Tap("e");
        Assert.Equal((int)ResourceGatheredEvent.ResourceType.STICK, ((ResourceGatheredEvent)Last()).resource);
        Assert.Equal("1:05", Last().ts.ToString());

        At(70);
        Build(0, 4);
        ShrineBuiltEvent built = (ShrineBuiltEvent)Last();
        Assert.True(built.players);
        Assert.Equal(4, built.shrine_type);
        Assert.Equal("1:10", built.ts.ToString());

        At(80);
        // Slot 23 holds an enemy shrine of type 4, so breaking it logs players false with the same
        // type the player just built.
        Break(23);
        ShrineDestroyedEvent destroyed = (ShrineDestroyedEvent)Last();
        Assert.False(destroyed.players);
        Assert.Equal(4, destroyed.shrine_type);
        Assert.Equal("1:20", destroyed.ts.ToString());

        At(90);
        Named("Player").GetComponent<PlayerHealthManager>().Damage(7);
        Assert.Equal(7, ((DamageRecievedEvent)Last()).amount);
        Assert.Equal("1:30", Last().ts.ToString());
        Find<EnemyHealthManager>().OnDamaged(8);
        Assert.Equal(GameEvent.GameEventType.DAMAGE_DEALT, Last().type);

        At(125);
        // Ending the game logs its own event at the current clock, so 125 s reads 2:05.
        Find<QuitGame>().GameOverMenu();
        Assert.Equal(GameEvent.GameEventType.END_GAME_EVENT, Last().type);
        Assert.Equal("2:05", Last().ts.ToString());
    }

    [Fact]
    public void ASnapshotEachSecondAndBothComeBackThroughTwoSavesAndLoads()
    {
        Do("wait 2");
        Logger logger = Find<Logger>();
        // Two seconds of play hold three snapshots, one more than the seconds waited.
        Assert.Equal(3, logger.shots.Count);
        Do("click PauseMenu.SaveGame 1", "click PauseMenu.GotoMenu", "wait 0.04", "click StartScene.LoadGame 1", "wait 0.04");

        logger = Find<Logger>();
        Assert.Equal(3, logger.shots.Count);
        // nextShot comes back along with the list, so one more second after loading adds the
        // fourth snapshot.
        Assert.Equal(3, logger.nextShot);
        Do("wait 1");
        Assert.Equal(4, logger.shots.Count);
        Tap("e");
        // The count is taken after the gather, so the second round trip must also keep the newest
        // event.
        int events = logger.events.Count;
        Do("click PauseMenu.SaveGame 2", "click PauseMenu.GotoMenu", "wait 0.04", "click StartScene.LoadGame 2", "wait 0.04");

        logger = Find<Logger>();
        Assert.Equal(events, logger.events.Count);
        Assert.IsType<ResourceGatheredEvent>(logger.events.Last());
        Assert.Equal(4, logger.shots.Count);
        Assert.All(logger.shots, shot => Assert.Equal(new[] { UnityEngine.Screen.width, UnityEngine.Screen.height },
            new[] { (int)shot.rect.width, (int)shot.rect.height }));
    }
}
