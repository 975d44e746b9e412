/*
 * Counts game time upward, scaled by GData.timeFlowSpeed, and shows it as minutes and seconds.
 * When the limit in minutes is reached, it opens the game-over menu and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	private float startTime;
	private float currentTime;
	private string minutes;
	private string seconds;
	[SerializeField]
	public Text timerText;
	private int endTime;

	public QuitGame QGame;
	public GeneralData GData;

	public bool endGame;

	void Start () {
		endTime = GData.timeLimitMinutes*60;
		Cursor.visible = false;
		endGame = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(endGame)
			return;
		
		// While a player's crystal shrine holds timeFlowSpeed at 0.9, a real minute adds 54
		// seconds here.
		currentTime += Time.deltaTime * GData.timeFlowSpeed;
		if(currentTime >= endTime)
		{
			QGame.GameOverMenu();
			this.enabled = false;
		}
		
		
		// E.g. 125.7 seconds shows as 2:05: minutes 2 and seconds 5, padded because the seconds
		// are below 10.
		minutes = ((int)currentTime/60).ToString();
		seconds = ((int)currentTime%60).ToString();

		if ((int) currentTime % 60 < 10)
			timerText.text = minutes + ":0" +  seconds;
		else
			timerText.text = minutes + ":" + seconds ;
	}

	public float GetTime()
	{
		return currentTime;
	}

	public void SetTime(float time)
	{
		currentTime = time;
	}
}
