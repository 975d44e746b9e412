/*
 * Checks the enemy against a new game started in a fresh data folder, one test at a time. Shrines
 * placed with Build or torn down with Break decide whether a hit on the enemy lands and how large
 * it is, and they set the AI's mood. Those helpers wait a frame, so each following assert sees the
 * change. The enemy's health is set or read through Scenes.EState, and the player's through
 * Scenes.PState.
 */
using System.Linq;
using StateStuff;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    public EnemyTests()
    {
        NewGame();
    }

    [Fact]
    public void HitsAreScaledByStatueShrinesAndBlockedByTheEnemysSkull()
    {
        EnemyHealthManager enemy = Find<EnemyHealthManager>();
        enemy.OnDamaged(10);
        Assert.Equal(100, Scenes.EState.HP);

        // With every shrine in place, the first 10-point hit leaves HP at 100.
        Break(23);
        enemy.OnDamaged(10);
        // Two enemy statue shrines take mortality to 0.
        Assert.Equal(100, Scenes.EState.HP);
        Break(21);
        Break(25);
        // With the statues gone and a player shrine of type 2 in slot 0, a 10-point hit lands as
        // 15, so HP goes from 100 to 85.
        Build(0, 2);
        enemy.OnDamaged(10);
        Assert.Equal(85, Scenes.EState.HP);
        Assert.Equal(15, ((DamageDealtEvent)Find<Logger>().events.Last()).amount);
    }

    [Fact]
    public void EnemyRegeneratesInItsMushroomArea()
    {
        Scenes.EState.HP = 50;
        Do("wait 1");
        // One second from 50 HP gives 51, compared to one decimal place.
        Assert.Equal(51, Scenes.EState.HP, 1);

        Named("Enemy").transform.position = new Vector3(0, 1, 60);
        // The short wait first lets the move register, so the next second shows no regeneration
        // away from the mushroom area.
        Do("wait 0.1");
        float hp = Scenes.EState.HP;
        Do("wait 1");
        Assert.Equal(hp, Scenes.EState.HP);
    }

    [Fact]
    public void EnemyDeathOpensTheWinMenuOnce()
    {
        Break(23);
        Break(21);
        Break(25);
        Scenes.EState.HP = 5;
        EnemyHealthManager enemy = Find<EnemyHealthManager>();
        enemy.OnDamaged(10);
        // The second hit must not raise another END_GAME_EVENT.
        enemy.OnDamaged(10);

        Assert.True(Named("Win").activeSelf);
        Assert.False(Named("HUD").activeSelf);
        Assert.False(Scenes.PState.playing);
        Assert.Single(Find<Logger>().events, e => e.type == GameEvent.GameEventType.END_GAME_EVENT);
        Do("wait 0.04");
        Assert.Equal((int)State.DEATH, Find<AI>().currentState);
    }

    [Fact]
    public void MoodFollowsTheShrinesAndAnAngryEnemyHuntsAndHits()
    {
        AI ai = Find<AI>();
        Vector3 start = ai.transform.position;
        Do("wait 0.5");
        Assert.Equal((int)State.CALM, ai.currentState);
        Assert.Equal(start, ai.transform.position);

        Build(0, 3);
        Assert.Equal((int)State.ALERTED, ai.currentState);
        Break(20);
        Assert.Equal((int)State.FURIOUS, ai.currentState);
        Break(0);
        Assert.Equal((int)State.ENRAGED, ai.currentState);
        Assert.Equal(PlayerState.PlayerStatus.SAFE, Scenes.PState.status);
        Assert.True(ai.transform.position.z < start.z);

        // It closes in at 3 m/s and hits for 10 every 1.5 s within 2.5 m.
        ai.transform.position = new Vector3(0, 1, 5);
        // From 5 m it needs about 0.83 s to close to 2.5 m, so one hit lands within the second
        // (90). The next comes 1.5 s later (80).
        Do("wait 1");
        Assert.Equal(PlayerState.PlayerStatus.COMBAT, Scenes.PState.status);
        Assert.Equal(90, Scenes.PState.HP, 0);
        Do("wait 1.5");
        Assert.Equal(80, Scenes.PState.HP, 0);
    }
}
