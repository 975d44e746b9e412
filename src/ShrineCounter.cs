/*
 * Each frame, counts objects tagged Shrine by owner and keeps the static playersShrinesCount equal
 * to the player's live count. It also latches enemysShrineDestroyed the first time the enemy count
 * drops.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShrineCounter : MonoBehaviour
{
	public static int playersShrinesCount;
	public static bool enemysShrineDestroyed;
	
    private GameObject[] allShrines;
	private int countP;
	private int countOldP;
	private int countE;
	private int countOldE;
	private bool isChanged;
	
	// Use this for initialization
	private void Start () {
	    countP = 0;
	    countE = 0;
	    playersShrinesCount = 0;
	    enemysShrineDestroyed = false;
	    isChanged = false;
	}
	
	// Update is called once per frame
	private void Update () {
		allShrines = GameObject.FindGameObjectsWithTag("Shrine");	
		countP = 0;
		countE = 0;
		
		for(int i = 0; i < allShrines.Length; i++)
		{
			if(allShrines[i].GetComponent<Shrine>().isPlayers == true)
				countP ++;
			else
				countE ++;
		}
		
		if(countP > countOldP)
		{
			// Adds only the difference so the static total follows live shrines.
			playersShrinesCount += (countP - countOldP);
			countOldP = countP;
		}
		else if(countP < countOldP)
		{
			playersShrinesCount -= (countOldP - countP);
			countOldP = countP;
		}
		
		// On the first frame countOldE is 0, so the starting shrines never trigger this. E.g. 4
		// enemy shrines dropping to 3 sets the flag, and after that the count is only tracked.
		if(countE < countOldE && !isChanged)
		{
			enemysShrineDestroyed = true;
			isChanged = true;
		}
		else
		{
			countOldE = countE;	
		}
	}
}
