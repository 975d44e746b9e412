/*
 * Checks the player's controls and body: the start message, walking, sprinting and jumping, mouse
 * look, stamina and health, the javelin's throw and thrust, and gathering. Tests start a new game,
 * act through input steps, and then read PState, EState and the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    public PlayerTests()
    {
        NewGame();
    }

    static GameObject Player()
    {
        return Named("Player");
    }

    // Stills the enemy and breaks its skull and statue shrines, so hits count in full.
    static EnemyHealthManager StillEnemy()
    {
        Find<AI>().enabled = false;
        Break(21);
        Break(23);
        Break(25);
        return Find<EnemyHealthManager>();
    }

    [Fact]
    public void StartMessageHidesTheCrosshairUntilF()
    {
        Assert.Contains("StartMessage:", Screen());
        Assert.False(Named("Crosshair").activeSelf);

        Tap("f");
        Assert.DoesNotContain("StartMessage:", Screen());
        Assert.True(Named("Crosshair").activeSelf);
    }

    [Fact]
    public void WalkSprintAndJump()
    {
        Assert.True(Scenes.PState.grounded);
        Do("axis Vertical 1", "wait 1");
        float walked = Player().transform.position.z;
        // One second at full forward input covers 4.5 to 6.5 m from the start; footsteps are
        // counted and the camera sways sideways.
        Assert.InRange(walked, 4.5f, 6.5f);
        Assert.True(Player().GetComponent<PlayerMovement>().steps > 1);
        Assert.NotEqual(0, Named("Camera").transform.localPosition.x);

        // The enemy's flower shrine blocks sprinting until it falls.
        Do("press left shift", "wait 1");
        // While sprinting is blocked, holding shift moves at walking pace and spends no stamina.
        Assert.InRange(Player().transform.position.z - walked, 5, 6.5f);
        Assert.Equal(100, Scenes.PState.stamina);
        Break(22);
        float start = Player().transform.position.z;
        Do("wait 1", "axis Vertical 0", "release left shift");
        // After the flower shrine falls, the same one second covers 8 to 10 m and costs 15 to 25
        // stamina.
        Assert.InRange(Player().transform.position.z - start, 8, 10);
        Assert.InRange(Scenes.PState.stamina, 75, 85);

        Scenes.PState.stamina = 25;
        Do("wait 0.02");
        Assert.Equal(0.5f, Player().GetComponent<PlayerMovement>().breathSource.volume, 2);

        Do("wait 0.5");
        float ground = Player().transform.position.y;
        Do("press Jump", "wait 0.1", "release Jump");
        // The jump lifts the body more than 0.3 m within a tenth of a second, and 1.5 s later it
        // has landed.
        Assert.True(Player().transform.position.y > ground + 0.3f);
        Do("wait 1.5");
        Assert.True(Scenes.PState.grounded);
        // At rest it stays put.
        Vector3 rest = Player().transform.position;
        Do("wait 10");
        Assert.InRange(Vector3.Distance(rest, Player().transform.position), 0, 0.01f);
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchStopsAtNinety()
    {
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Turn(100);
        Assert.Equal(100, Player().transform.eulerAngles.y, 1);

        Do("axis Mouse Y 10", "wait 0.2", "axis Mouse Y 0", "wait 0.02");
        // Pitch is clamped at -90 degrees, which Unity reports as 270; a brief opposite move then
        // brings it back 20 degrees from there.
        Assert.Equal(270, Named("Camera").transform.eulerAngles.x, 1);
        Do("axis Mouse Y -10", "wait 0.02", "axis Mouse Y 0", "wait 0.02");
        Assert.Equal(270 + 20, Named("Camera").transform.eulerAngles.x, 1);
    }

    [Fact]
    public void StaminaIsSpentAndComesBackAfterTheWait()
    {
        Do("press Fire1", "wait 1.2", "release Fire1", "wait 0.5");
        // Holding Fire1 for 1.2 s charges a thrust that costs 15 stamina; 0.4 s later stamina has
        // not started to return, and 2 s after that it is full.
        Assert.Equal(85, Scenes.PState.stamina, 1);
        Do("wait 0.4");
        Assert.Equal(85, Scenes.PState.stamina, 1);
        Do("wait 2");
        Assert.Equal(100, Scenes.PState.stamina, 1);
    }

    [Fact]
    public void HealthRegeneratesAndHitsAndTheBorderHurt()
    {
        PlayerHealthManager health = Player().GetComponent<PlayerHealthManager>();
        Scenes.PState.HP = 50;
        Do("wait 2");
        // Worked: 0.5 HP a second over 2 s raises 50 to 51.
        Assert.Equal(51, Scenes.PState.HP, 1);

        health.Damage(20);
        Assert.Equal(31, Scenes.PState.HP, 1);
        // A hit interrupts the throw and plays the grunt sound.
        Assert.True(Player().GetComponent<PlayerJavelinThrow>().interrupted);
        Assert.Contains("playing: grunt", Screen());

        // Two border triggers meet on the diagonal, each takes 0.1 each physics step.
        Player().transform.position = new Vector3(72, 1, 72);
        Do("wait 1");
        // Starting from 31, about 10 HP is lost over the second to the two triggers, less a little
        // regeneration.
        Assert.InRange(Scenes.PState.HP, 20.5f, 22);
        Scenes.PState.HP = 0.05f;
        // At 0.05 HP a single border tick ends the game and play stops.
        Do("wait 0.1");
        Assert.True(Named("GameOver").activeSelf);
        Assert.False(Scenes.PState.playing);
    }

    [Fact]
    public void ThrownJavelinHitsTheEnemyForItsSpeedAndReloads()
    {
        // 6 m from the enemy at its start, between its flower and skull shrines; the javelin
        // flies through its mushroom shrine's area.
        EnemyHealthManager enemy = StillEnemy();
        Player().transform.position = Scenes.enemyStart + new Vector3(3, 0, -5.2f);
        Turn(-30);
        PlayerJavelinThrow thrower = Player().GetComponent<PlayerJavelinThrow>();
        GameObject javelin = thrower.javelin;

        Do("press Fire2", "wait 2.5");
        Assert.True(Scenes.PState.aiming);
        // After 2.5 s of aiming, the crosshair has narrowed to 16 wide.
        Assert.Equal(16, Named("Crosshair").GetComponent<RectTransform>().sizeDelta.x, 0);
        Do("press Fire1", "wait 0.04", "release Fire1", "release Fire2", "wait 1");

        Assert.Null(thrower.javelin);
        // The javelin sticks in the enemy as its child, and the thrower holds no javelin until the
        // reload.
        Assert.Equal(enemy.transform, javelin.transform.parent);
        // Damage depends on the javelin's speed, so a range is checked rather than a single value;
        // the throw costs 30 stamina.
        Assert.InRange(Scenes.EState.HP, 70, 82);
        Assert.Equal(70, Scenes.PState.stamina, 0);
        // Reload time is 2 s, 3 more under the enemy's crystal shrine.
        Do("wait 4.1");
        Assert.NotNull(thrower.javelin);
        Assert.NotEqual(javelin, thrower.javelin);
    }

    [Fact]
    public void ThrustHitsTheEnemyAndFire2CancelsACharge()
    {
        StillEnemy();
        Named("Enemy").transform.position = new Vector3(0.4f, 1.35f, 3.2f);

        // Pressing Fire2 during the charge cancels it, so no hit lands and no stamina is spent.
        Do("press Fire1", "wait 0.5", "press Fire2", "wait 0.04", "release Fire1", "release Fire2", "wait 1");
        Assert.Equal(100, Scenes.EState.HP);
        Assert.Equal(100, Scenes.PState.stamina);

        Do("press Fire1", "wait 1.2", "release Fire1", "wait 0.5");
        // A full 1.2 s charge deals 10 damage.
        Assert.Equal(90, Scenes.EState.HP, 1);
    }

    [Fact]
    public void GatheringHidesThePickupCountsAndLogsIt()
    {
        Tap("e");

        Assert.False(Named("Stick").activeSelf);
        Assert.Contains("Sticks: 1", Screen());
        GameEvent gathered = Find<Logger>().events.Last();
        Assert.Equal((int)ResourceGatheredEvent.ResourceType.STICK, ((ResourceGatheredEvent)gathered).resource);

        Gather(7);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { Scenes.PState.sticks, Scenes.PState.ropes, Scenes.PState.crystals,
            Scenes.PState.mushrooms, Scenes.PState.flowers, Scenes.PState.statues, Scenes.PState.skulls });
    }
}
