/*
 * Drives the main menu's settings and routing. Start and OnEnable apply the stored sound and
 * control choices. They then either go straight to the level selector when the static
 * isLevelSelector flag is set, or reveal the main menu after one second with a banner. Control
 * choices 0, 1 and 2 show the steering, tilt or buttons panel, and both settings are saved through
 * ManagingScript.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SettingControllerScript : MonoBehaviour {
	public GameObject steering, tilt, buttons;
	public GameObject soundon, soundoff;
	public AudioListener AL;
	public GameObject CharacterSelector;
	public GameObject LevelSelector;
	public GameObject MainMenuObject;
	public GameObject Camera;
	bool isStart = false;
	public GameObject rateUs;
	public static bool isShow;

	public static bool isLevelSelector;

	// Use this for initialization
	void Start () {
		onSoundChange ();
		ControlChange ();
		if (isLevelSelector) {
			Camera.GetComponent<Animator> ().SetTrigger ("LevelSelector");
			// isShow flips on each level-selector start, so the rate prompt appears on every
			// second visit.
			if (isShow) {
				rateUs.SetActive (true);
				isShow = false;
			} else {
				isShow = true;
			}
			LevelSelector.SetActive (true);
			gameObject.SetActive (false);
			MainMenuObject.SetActive (false);
		} else {
			StartCoroutine (waitforStart ());
		}
	}
	void OnEnable(){
		if (isLevelSelector) {
			Camera.GetComponent<Animator> ().SetTrigger ("LevelSelector");

			LevelSelector.SetActive (true);
			gameObject.SetActive (false);
			MainMenuObject.SetActive (false);
		} else {
			StartCoroutine (waitforStart ());
		}
		// The first enable skips the MainMenu camera trigger; later re-enables play it.
		if (!isStart) {
			isStart = true;
		} else {
			Camera.GetComponent<Animator> ().SetTrigger ("MainMenu");
		}
		FindObjectOfType<AdsShower>().Showchartboost();
	}
	IEnumerator waitforStart(){
		yield return new WaitForSeconds (1);
		MainMenuObject.SetActive (true);
		FindObjectOfType<AdsShower> ().Showbanner ();



	}
	public void Play(){
		CharacterSelector.SetActive (true);
		gameObject.SetActive (false);
		MainMenuObject.SetActive (false);
	}
	public void MoreGames(){
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Games+Developer");
	}
	public void RateUs(){
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplegames.robotgame");
	}
	public void OnControlClick(int num){
		ManagingScript.control = num;
		ControlChange ();
	}
	void ControlChange(){
		// Values other than 0, 1 or 2 change no panels and save nothing.
		if (ManagingScript.control == 0) {
			steering.SetActive (true);
			tilt.SetActive (false);
			buttons.SetActive (false);
			ManagingScript.setControl ();
		}else if (ManagingScript.control == 1) {
			steering.SetActive (false);
			tilt.SetActive (true);
			buttons.SetActive (false);
			ManagingScript.setControl ();
		}else if(ManagingScript.control == 2){
			steering.SetActive (false);
			tilt.SetActive (false);
			buttons.SetActive (true);
			ManagingScript.setControl ();
		}

	}
	public void SoundClick(int num){
		ManagingScript.sound = num;
		onSoundChange ();
	}
	void onSoundChange(){
		// Sound 0 enables the listener and shows the soundoff object; any other value mutes it and
		// shows soundon.
		if (ManagingScript.sound == 0) {
			AL.enabled = true;
			ManagingScript.setSound ();
			soundon.SetActive (false);
			soundoff.SetActive (true);
		}else{
			AL.enabled = false;
			ManagingScript.setSound ();
			soundon.SetActive (true);
			soundoff.SetActive (false);
		}
	}
	/// <summary>
	/// Hides whichever panel the button passes in.
	/// </summary>
	public void CloseClicked(GameObject settingpanel){
		settingpanel.SetActive (false);
	}
}
