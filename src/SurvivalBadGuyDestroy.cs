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
	/// OnDisable, which Unity calls before OnDestroy on an active object, lowers the count and
	/// clears isSpawned, so a spawned bad guy that goes lowers it once.
	/// </summary>
	public void OnDestroy() {
		if (survivalManager && isSpawned) {
			survivalManager.subtractEnemiesLeftInRound();
		}
	}

	public void OnDisable() {
		if (survivalManager && isSpawned) {
			survivalManager.subtractEnemiesLeftInRound();
			isSpawned = false;
		}
	}
}
