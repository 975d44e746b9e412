/*
 * Takes 0.1 HP on each physics step while this trigger overlaps any of the four border colliders.
 * It opens the game-over menu once HP reaches zero or below.
 */
using UnityEngine;

public class PlayerLeavesOasis : MonoBehaviour {

	public PlayerState PState;

	public Collider borderNorth;
	public Collider borderSouth;
	public Collider borderEast;
	public Collider borderWest;

	public QuitGame QGame;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerStay(Collider other)
    {
		if (other == borderNorth || other == borderSouth || other == borderEast || other == borderWest)
        {
			PState.HP -= 0.1f;
			if (PState.HP <= 0)
			{
				Debug.Log("Player died in oasis");
				QGame.GameOverMenu();
			}
		}
	}
}
