using UnityEngine;

public class FlowerShrine : Shrine {
	// Use this for initialization
	void Start () {
		// Player's shrine adds 0.5 speed once and recomputes the squared value.
		isBuilt = true;
		if (isPlayers)
		{
			PState.maxSpeed += 0.5f;
			PState.UpdateSpeedSquared();
		}		
	}
	
	// Update is called once per frame
	void Update () {
		// An enemy flower shrine blocks sprinting every frame; Terminate re-enables it.
		if (!isPlayers)
		{
			PState.canSprint = false;
		}
	}

	public override void Terminate()
	{
		if (isPlayers)
		{
			PState.maxSpeed -= 0.5f;
			PState.UpdateSpeedSquared();
		}
		else
		{
			PState.canSprint = true;
		}
		base.Terminate();
	}
}
