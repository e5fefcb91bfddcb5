using UnityEngine;

/// <summary>
/// Counts the active robots of the running level.
/// </summary>
public class EnemyHandler : MonoBehaviour {
	public static int EnemyCount;

	void OnEnable () {
		EnemyCount++;
	}
	void OnDisable () {
		EnemyCount--;
	}
}
