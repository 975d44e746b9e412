/*
 * While standing, a player's crystal shrine slows the game clock to 0.9 every frame and an enemy's
 * adds 3 to spear reload; Terminate undoes whichever applies.
 */
using UnityEngine;

public class CrystalShrine : Shrine {
    private void Start()
    {
        isBuilt = true;
        if (isPlayers)
        {
        }
        else
        {
            PState.spearReload += 3f;
        }
    }

    private void Update()
    {
        if (isPlayers)
        {
            GData.timeFlowSpeed = 0.9f;
        }
    }

    public override void Terminate()
    {
        if (isPlayers)
        {
            GData.timeFlowSpeed = 1f;
        }
        else
        {
            PState.spearReload -= 3f;
        }
        base.Terminate();
    }
}
