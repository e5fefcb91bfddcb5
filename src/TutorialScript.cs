using UnityEngine;

/// <summary>
/// Level 1's hint: Controller enables this script, and the panel shows until the punching bag is
/// destroyed.
/// </summary>
public class TutorialScript : MonoBehaviour {
	public GameObject TutorialPanel;

	void Update () {
		TutorialPanel.SetActive (!EnemyDestroy.BagDestroyed);
	}
}
