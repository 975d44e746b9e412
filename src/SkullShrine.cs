/*
 * A player's skull shrine adds 10 stamina regen while it stands. An enemy's holds EState.mortal
 * false every frame, and its Terminate sets it back to true.
 */
using StateStuff;
using UnityEngine;

public class SkullShrine : Shrine {
    // Use this for initialization
    private void Start()
    {
        isBuilt = true;

        if (isPlayers)
        {
            PState.staminaRegen += 10f;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (!isPlayers)
        {
            EState.mortal = false;
        }
    }

    public override void Terminate()
    {
        if (isPlayers)
        {
            PState.staminaRegen -= 10f;
        }
        else
        {
            EState.mortal = true;
        }
        base.Terminate();
    }
}
