/*
 * Common fields of a shrine slot entry: type code, built flag, owner and state references.
 */
using StateStuff;
using UnityEngine;

public class Shribble : Interactable
{
    public int type;
    public bool isBuilt;
    public bool isPlayers;
    
    public EnemyState EState;
    public PlayerState PState;
    public GeneralData GData;
}
