using UnityEngine;
using VelsaVio.Tools;

public class SurvivalBadGuyDestroy : MonoBehaviour {
	public SurvivalManager survivalManager;
	public bool isSpawned = false;
	
	void Start() {
		
	}

	void Update() {
		
	}

	/// <summary>
	/// Both OnDisable and OnDestroy lower the count, and Unity calls OnDisable before OnDestroy on
	/// an active object, so destroying one can lower it twice.
	/// </summary>
	public void OnDestroy() {
		if (survivalManager && isSpawned) {
			survivalManager.subtractEnemiesLeftInRound();
		}
	}

	public void OnDisable() {
		if (survivalManager && isSpawned) {
			survivalManager.subtractEnemiesLeftInRound();
		}
	}
}
