/*
 * Shifts enemy mortality by 0.5 while standing: up for a player's shrine, down for an enemy's.
 * Terminate reverses the shift.
 */
using StateStuff;
using UnityEngine;

public class StatueShrine : Shrine {
	// Use this for initialization
	void Start () {
		isBuilt = true;
		if (isPlayers)
		{
			EState.mortality += 0.5f;
		}
		else
		{
			EState.mortality -= 0.5f;
		}
	}

	public override void Terminate()
	{
		if (isPlayers)
		{
			EState.mortality -= 0.5f;
		}
		else
		{
			EState.mortality += 0.5f;
		}
		base.Terminate();
	}
}
