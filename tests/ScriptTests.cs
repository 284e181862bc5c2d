using UnityEngine;
using VelsaVio.Tools;
using Xunit;

/// <summary>
/// The scripts' jobs, run as the engine runs them. The stand-ins' state is static, so all tests sit
/// in this one class and run one at a time.
/// </summary>
public class ScriptTests {
    [Fact]
    public void SpawnedBadGuyDestroyedLowersEnemiesLeftOnceAndUnspawnedLeavesThem() {
        SurvivalManager survivalManager = new GameObject("SurvivalManager").AddComponent<SurvivalManager>();
        survivalManager.enemiesLeftInRound = 2;
        foreach (bool isSpawned in new[] { true, false }) {
            SurvivalBadGuyDestroy badGuy = new GameObject("BadGuy").AddComponent<SurvivalBadGuyDestroy>();
            badGuy.survivalManager = survivalManager;
            badGuy.isSpawned = isSpawned;
            badGuy.OnDisable();
            badGuy.OnDestroy();
        }
        Assert.Equal(1, survivalManager.enemiesLeftInRound);
    }
}
