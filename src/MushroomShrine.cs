using UnityEngine;

public class MushroomShrine : Shrine {

	// Use this for initialization
	void Start () {
		// No effects here, only marked built.
		isBuilt = true;
		
	}
}
