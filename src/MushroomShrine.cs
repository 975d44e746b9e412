using UnityEngine;

public class MushroomShrine : Shrine {

	// Use this for initialization
	void Start () {
		// No effects here, only marked built.
		isBuilt = true;
		
	}

	public override void Terminate()
	{
		// No trigger exit comes when the area is destroyed, so its regen is put back here, the
		// area gone at once so that it cannot set it again before the end of the frame.
		gameObject.SetActive(false);
		if (isPlayers)
		{
			PState.healthRegen = 0.5f;
		}
		else
		{
			EState.healthRegen = 0;
		}
		base.Terminate();
	}
}
