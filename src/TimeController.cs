/*
 * Counts down LevelLoaded minutes of game time, shown as m:ss, and totals pickup earnings. When
 * the timer reaches zero, level 1 counts as cleared and banks the earnings, while any other level
 * ends as not cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimeController : MonoBehaviour
{

	public Text timeRemaining;
	public Text EaringText;
	private int time;
	private int earning;
	public static bool isPicked = false;
	public static int totalEarning=0;
	public GameObject GameEnd;
	void Start(){
		if (ManagingScript.LevelLoaded == 0) {
			ManagingScript.LevelLoaded = 1;
		}
		time = ManagingScript.LevelLoaded*60;
		StartCoroutine (waitforSec());
		totalEarning = 0;
	}

    private void Update()
	{
		if (isPicked) {
			// The int upper bound of Range is exclusive, so each pickup adds 20 to 29.
			earning = Random.Range (20, 30);
			totalEarning += earning;
			EaringText.text =string.Empty+ totalEarning;
			isPicked = false;
		}
	
    }
	/// <summary>
	/// Restarts itself each second; level 2 starts at 120, so the first tick shows 1:59.
	/// </summary>
	IEnumerator waitforSec(){
		yield return new WaitForSeconds(1);
		time--;
		int x = time / 60;
		int y = time % 60;
		timeRemaining.text = x+":"+y.ToString ("00");
		if (time > 0) {
			StartCoroutine (waitforSec ());
		} else {
			if (ManagingScript.LevelLoaded == 1) {
				
				print ("level 1 worked");
				ManagingScript.lastLevelCompleted = true;
				ManagingScript.onLevelCleared ();

				ManagingScript.Amount+=totalEarning;
				ManagingScript.SetAmount (ManagingScript.Amount); 
				ManagingScript.levelCleared = true;

				Time.timeScale = 0f;
			
				GameEnd.SetActive (true);
			} else {
				print ("level aye worked");
				ManagingScript.levelCleared = false;
				GameEnd.SetActive (true);
				Time.timeScale = 0f;
			}
		}
	}
}
