using UnityEngine;

public class levelID : MonoBehaviour {
    public int levelId;
    public int isLocked;
    public GameObject unlockImage;
	
	void Start ()
    {
        print("total level completed level id"+ManagingScript.TotalLevelCompleted);
        // With 3 levels completed, ids up to 3 are open and 4 upward are locked.
        if (levelId > ManagingScript.TotalLevelCompleted)
        {
            isLocked = 0;
            unlockImage.SetActive(true);
        }
        else
        {
            isLocked = 1;
            unlockImage.SetActive(false);
        }
	}
    public void OnClick()
    {
        // A locked level does nothing; after an open one, the menu comes back on the level selector.
        if (isLocked == 1)
        {
            ManagingScript.LevelLoaded = levelId;
            SettingControllerScript.isLevelSelector = true;
            Application.LoadLevel(1);
        }
    }
}
