/*
 * Checks shrines: choosing a type at rubble with the radial menu, building by holding E, what each
 * standing shrine changes for its owner, and damage that turns a shrine back into rubble. Slots 20
 * to 25 hold the enemy's starting shrines and slot 0 holds rubble near the player. Types 1 to 5
 * are crystal, statue, flower, skull and mushroom.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShrineTests : GameTest
{
    public ShrineTests()
    {
        NewGame();
    }

    [Fact]
    public void ChooseWithTheRadialMenuAndBuildByHoldingE()
    {
        Rubble rubble = (Rubble)Slot(0);
        // "q" held from elsewhere and let go at the rubble opens no menu and closes none.
        Do("press q", "wait 0.04");
        Turn(180);
        Do("release q", "wait 0.04");
        // Too few resources: the choice pays nothing and sets nothing.
        ChooseShrine(0, 100);
        Assert.False(rubble.typeChosen);
        Turn(180);

        Gather(7);
        Turn(180);
        Do("press q", "wait 0.06");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Moving the mouse up while q is held picks type 1, the crystal; releasing q pays one
        // crystal and one stick, leaves the extra rope, and locks the cursor again.
        Do("mouse 0 100", "wait 0.06", "release q", "wait 0.04", "mouse 0 0");
        Assert.True(rubble.typeChosen);
        Assert.Equal(1, rubble.type);
        Assert.Equal(0, Scenes.PState.crystals);
        Assert.Equal(0, Scenes.PState.sticks);
        Assert.Equal(1, Scenes.PState.ropes);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // Letting go early tears the build down.
        Do("press e", "wait 1", "release e", "wait 0.04");
        // One second of holding E is too short, so the rubble plays its Destroy animation and
        // stays in the slot.
        Assert.True(rubble.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Destroy"));
        Do("wait 3");
        Assert.Same(rubble, Slot(0));

        // An enemy shrine of the same kind built meanwhile keeps its own cloth.
        Build(1, -1);
        // Holding E for 3.2 s completes the build; the crystal shrine takes the slot and the
        // rubble is hidden.
        Do("press e", "wait 3.2", "release e", "wait 0.04");
        Assert.True(Slot(0) is CrystalShrine && Slot(0).isPlayers && Slot(0).isBuilt);
        // Each shrine shows its owner's cloth material.
        Assert.Same(Scenes.PShrineData.clothMaterial, Slot(0).GetComponentsInChildren<Renderer>().Single().material);
        Assert.Same(Scenes.EShrineData.clothMaterial, Slot(1).GetComponentsInChildren<Renderer>().Single().material);
        Assert.False(rubble.gameObject.activeSelf);
        Assert.Contains("PlayerCrystalShrines: 1", Screen());
    }

    [Fact]
    public void EachShrineWorksForItsOwnerUntilItFalls()
    {
        PlayerState p = Scenes.PState;
        EnemyState e = Scenes.EState;
        // The enemy's first shrines: crystal 20, statues 21 and 25, flower 22, skull 23, mushroom 24.
        Assert.Equal(5, p.spearReload);
        Assert.Equal(0, e.mortality);
        Assert.False(p.canSprint);
        Assert.False(e.mortal);
        Assert.Equal(1, e.healthRegen);
        Break(20);
        Break(21);
        Break(22);
        Break(23);
        Break(24);
        // Breaking those five shrines returns each of these values to its base.
        Assert.Equal(2, p.spearReload);
        Assert.Equal(0.5f, e.mortality);
        Assert.True(p.canSprint);
        Assert.True(e.mortal);
        Assert.Equal(0, e.healthRegen);

        // The player's: slot 0 stands beside the start, inside a mushroom shrine's area.
        float speed = p.maxSpeed, staminaRegen = p.staminaRegen;
        Build(0, 1);
        Assert.Equal(0.9f, Scenes.GData.timeFlowSpeed);
        Break(0);
        Assert.Equal(1, Scenes.GData.timeFlowSpeed);
        Build(0, 2);
        Assert.Equal(1, e.mortality);
        Break(0);
        Build(0, 3);
        Assert.Equal(speed + 0.5f, p.maxSpeed);
        // maxSpeedSquared is updated together with maxSpeed.
        Assert.Equal((speed + 0.5f) * (speed + 0.5f), p.maxSpeedSquared);
        Break(0);
        Assert.Equal(speed, p.maxSpeed);
        Build(0, 4);
        Assert.Equal(staminaRegen + 10, p.staminaRegen);
        Break(0);
        Assert.Equal(staminaRegen, p.staminaRegen);
        Build(0, 5);
        Assert.Equal(2, p.healthRegen);
        Break(0);
        // The mushroom shrine raises health regeneration to 2; without it the base is 0.5.
        Assert.Equal(0.5f, p.healthRegen);
    }

    [Fact]
    public void DamagePastTheLimitBreaksTheShrineBackToRubble()
    {
        Build(0, 2);
        Shrine shrine = (Shrine)Slot(0);
        // 15 damage leaves the statue shrine standing; 10 more takes it past its limit.
        shrine.OnDamage(15);
        Do("wait 0.04");
        Assert.Same(shrine, Slot(0));

        shrine.OnDamage(10);
        Do("wait 0.04");
        Rubble rubble = (Rubble)Slot(0);
        Assert.True(rubble.gameObject.activeSelf);
        // Unity's == reports a destroyed object as null, so this confirms the shrine object was
        // destroyed.
        Assert.True(shrine == null);
        Assert.True(rubble.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Destroy"));
        ShrineDestroyedEvent destroyed = (ShrineDestroyedEvent)Find<Logger>().events.Last();
        Assert.True(destroyed.players);
        Assert.Equal(2, destroyed.shrine_type);
        Assert.Contains("PlayerStatueShrines: 0", Screen());
        // The static count of player shrines drops back to zero along with the HUD.
        Assert.Equal(0, ShrineCounter.playersShrinesCount);
    }
}
