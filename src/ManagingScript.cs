using UnityEngine;

/// <summary>
/// The state kept between scenes. Saved values are read from PlayerPrefs on first use and saved by
/// their setters.
/// </summary>
public class ManagingScript {
	// 0 means no level was chosen.
	public static int LevelLoaded;
	public static bool levelCleared;
	public static bool lastLevelCompleted;
	public static int Amount = PlayerPrefs.GetInt ("Amount", 0);
	public static int VehicleNo = PlayerPrefs.GetInt ("VehicleNo", 0);
	public static int control = PlayerPrefs.GetInt ("control", 0);
	public static int sound = PlayerPrefs.GetInt ("sound", 0);
	// The highest open level.
	public static int TotalLevelCompleted = PlayerPrefs.GetInt ("TotalLevelCompleted", 1);

	public static void SetAmount (int amount) {
		Amount = amount;
		PlayerPrefs.SetInt ("Amount", Amount);
	}
	public static void SetVehicleNo (int vehicleNo) {
		VehicleNo = vehicleNo;
		PlayerPrefs.SetInt ("VehicleNo", VehicleNo);
	}
	public static void setControl () {
		PlayerPrefs.SetInt ("control", control);
	}
	public static void setSound () {
		PlayerPrefs.SetInt ("sound", sound);
	}
	public static void onLevelCleared () {
		// Only clearing the highest open level opens the next one.
		if (LevelLoaded == TotalLevelCompleted) {
			TotalLevelCompleted++;
			PlayerPrefs.SetInt ("TotalLevelCompleted", TotalLevelCompleted);
		}
	}
}
