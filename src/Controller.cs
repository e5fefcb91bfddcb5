/*
 * Runs a level scene: places the chosen vehicle at the level's spawn point, shows an intro panel
 * that freezes game time until LevelOk, then activates player and level. Level 1 ends through
 * TimeController's countdown; later levels end when EnemyHandler's count reaches zero, banking
 * TimeController's earnings into ManagingScript. Escape ends a run as not cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Controller : MonoBehaviour
{

	
	public GameObject[] Levels;
	public GameObject[] Players;
	private GameObject Player;
	public  GameObject level;
	public Text leveltext;
	public Text LevelDetails;
	public static bool isPlacing=false;
	public static bool isWaitCompleted=true;
	public static bool currentPoint=false;
	public Text EnemyCount;
	private bool isStarted=false;
	private bool isNext=false;
	public GameObject GameEnd;
	public GameObject PauseMenu;
	public GameObject EndBlackScreen;
	public string[] LevelDialogs;
	void Start(){
		// LevelLoaded is 1-based, so 0 is treated as level 1 before it is used as an index.
		if (ManagingScript.LevelLoaded == 0) {
			ManagingScript.LevelLoaded = 1;
		}
		StartCoroutine (waitForLevelImage ());
		Player = Players [ManagingScript.VehicleNo];
		// Level 3 uses Levels[2]; each level object needs a child named SpawnPoint.
		Player.transform.position = Levels [ManagingScript.LevelLoaded - 1].transform.FindChild ("SpawnPoint").transform.position;
		Player.transform.localRotation = Levels [ManagingScript.LevelLoaded - 1].transform.FindChild ("SpawnPoint").transform.rotation;
		if(ManagingScript.LevelLoaded == 0){
			ManagingScript.LevelLoaded = 1;
		}
		bool IsAlreadyPlaying;
		if (ManagingScript.LevelLoaded == ManagingScript.TotalLevelCompleted) {
			IsAlreadyPlaying = true;
		} else
			IsAlreadyPlaying = false;

		Analytics.CustomEvent ("Current Level" , new Dictionary<string, object>
			{

				{ "Level Playing", ManagingScript.LevelLoaded },
				{ "Is Already Playing", IsAlreadyPlaying },

			}

		);
		// Both coroutines wait in scaled time, so once the intro freezes time at 2 seconds, this
		// 3-second wait only finishes after LevelOk restores the time scale.
		StartCoroutine (WaitForStart ());

	}
	void Update(){
		if (isStarted) {
			if (Input.GetKey (KeyCode.Escape)) {
				ManagingScript.levelCleared = false;
				GameEnd.SetActive (true);
				Time.timeScale = 0f;
			}
			if (ManagingScript.LevelLoaded != 1) {
				EnemyCount.text = EnemyHandler.EnemyCount + "";
				// isNext keeps the reward and completion from being applied again on later frames.
				if (EnemyHandler.EnemyCount == 0 && isNext == false) {
					isNext = true;
					print ("levelSelector");
					ManagingScript.lastLevelCompleted = true;
					ManagingScript.onLevelCleared ();
					ManagingScript.Amount+=TimeController.totalEarning;
					ManagingScript.SetAmount (ManagingScript.Amount); 
					ManagingScript.levelCleared = true;

					GameEnd.SetActive (true);
					Time.timeScale = 0f;
				}
			} else {
				// Level 1 has no enemy check; it ends through TimeController's timer.
				GetComponent<TutorialScript>().enabled = true;
			}
		}

		
	
    }
	IEnumerator WaitForStart(){
		yield return new WaitForSeconds (3);
		Player.SetActive (true);
		Levels[ManagingScript.LevelLoaded-1].SetActive(true);
		isStarted = true;
	}

	public IEnumerator waitForLevelImage () {
		yield return new WaitForSeconds(2);
		Time.timeScale = 0f;
		leveltext.text = "Level " + ManagingScript.LevelLoaded;
		LevelDetails.text = LevelDialogs [ManagingScript.LevelLoaded-1];
		level.SetActive(true);
		yield return new WaitForSeconds(3);
	}
	public void LevelOk()
	{
		Time.timeScale = 1;
		level.SetActive(false);
	}
	/// <summary>
	/// Time scale is reset first so the 2-second wait in endScreenCoroutine can elapse even when
	/// called from a frozen end or pause screen.
	/// </summary>
	public void LevelLoad(int level){
		Time.timeScale = 1f;
		StartCoroutine(endScreenCoroutine(level));
	}
	public void Pause(){
		Time.timeScale = 0f;
		PauseMenu.SetActive (true);
	}
	public void Play(){
		Time.timeScale = 1;
		PauseMenu.SetActive (false);
	}
	public void OnComplete()
	{
	
	// TimeController reads this flag in its next Update and adds one random earning.
	TimeController.isPicked = true;

	}
	IEnumerator endScreenCoroutine(int num){
		EndBlackScreen.SetActive (true);
		yield return new WaitForSeconds (2);
		Application.LoadLevel (num);

	}

}
