using UnityEngine;

public class VehicleDetails : MonoBehaviour {
	public int price;
	// 0 is locked and 1 is open, as set on the panel; a bought vehicle is saved under the panel's name.
	public int isUnlocked;

	void Awake () {
		isUnlocked = PlayerPrefs.GetInt (gameObject.name, isUnlocked);
	}
	public void Unlock () {
		isUnlocked = 1;
		PlayerPrefs.SetInt (gameObject.name, isUnlocked);
	}
}
