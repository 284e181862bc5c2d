using UnityEngine;

namespace VelsaVio.Tools {
	/// <summary>
	/// Holds the number of enemies left in the survival round.
	/// </summary>
	public class SurvivalManager : MonoBehaviour {
		public int enemiesLeftInRound;

		public void subtractEnemiesLeftInRound() {
			enemiesLeftInRound--;
		}
	}
}
