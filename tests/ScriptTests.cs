/*
 * Checks the scripts' behaviour by feeding frames to a fresh Host and then reading shared scene
 * state: the pause flag, the inventory flag, the selected object, weapons and log output. Each
 * test builds its own Host, which clears the scene and the selection. No test calls State.
 */
using System.IO;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using VelsaVio.Tools;
using Xunit;

/// <summary>
/// The scripts' jobs, run as the engine runs them on the example's scene, loaded fresh for each
/// test. The stand-ins' state is static, so all tests sit in this one class and run one at a time.
/// </summary>
public class ScriptTests {
    /// <summary>
    /// The Host field is set before the constructor body runs, so output written during its Start
    /// calls goes to the old Console.Out, not into this log.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly Host host = new Host();

    public ScriptTests() {
        System.Console.SetOut(log);
    }

    /// <summary>
    /// Instance finds the GameManager the Host made rather than making another.
    /// </summary>
    static bool Paused => PersistentSingleton<GameManager>.Instance.Paused;

    /// <summary>
    /// FindObjectOfType skips inactive objects, so this relies on the Inventory object staying
    /// active.
    /// </summary>
    static bool InventoryOpen => Object.FindObjectOfType<InventoryInputManager>().InventoryOpen;

    /// <summary>
    /// Throws when nothing is selected; it is read only where a selection is expected.
    /// </summary>
    static string Selected => EventSystem.current.currentSelectedGameObject.name;

    void Frames(params string[] lines) {
        foreach (string line in lines) {
            host.Frame(line);
        }
    }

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

    [Fact]
    public void TouchControlsHideAtTheFirstButtonOrNonZeroAxis() {
        GameObject movement = GameObject.Find("Movement");
        GameObject aiming = GameObject.Find("Aiming");
        // An empty frame and a zero axis count as no input, so the controls stay visible.
        Frames("", "MoveX=0");
        Assert.Equal(1, movement.GetComponent<CanvasGroup>().alpha);
        Assert.NotNull(GameObject.Find("Reload"));
        // GameObject.Find skips inactive objects, so null means Reload and SwitchWeapon were
        // hidden.
        Frames("AimY=-1");
        Assert.Equal(0, movement.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0, aiming.GetComponent<CanvasGroup>().alpha);
        Assert.Null(GameObject.Find("Reload"));
        Assert.Null(GameObject.Find("SwitchWeapon"));
    }

    [Fact]
    public void MenuPressPausesAndUnpausesButNotWhileTheInventoryIsOpen() {
        // Menu Close alone does not pause; Open/Close toggles, and Menu Close unpauses.
        Frames("Menu Close", "Menu Open/Close");
        Assert.True(Paused);
        Frames("Menu Open/Close");
        Assert.False(Paused);
        Frames("Menu Open/Close", "Menu Close");
        Assert.False(Paused);
        Frames("Inventory Open/Close", "Menu Open/Close");
        Assert.False(Paused);
    }

    [Fact]
    public void WeaponsSwitchAndReloadOnlyWhilePlaying() {
        CharacterHandleWeapon handleWeapon = Object.FindObjectOfType<CharacterHandleWeapon>();
        // Pistol is at index 0, so switching forward gives (0+1)%3 = 1, Rifle; back from Rifle
        // steps by 2, giving (1+2)%3 = 0, Pistol.
        Frames("Switch Weapon");
        Assert.Equal("Rifle", handleWeapon.CurrentWeapon.gameObject.name);
        Frames("Switch Weapon Back", "Reload");
        Assert.Equal("Pistol", handleWeapon.CurrentWeapon.gameObject.name);
        Assert.Contains("Reloading Pistol", log.ToString());
        // Cleared so the DoesNotContain check covers only the paused frames.
        log.GetStringBuilder().Clear();
        Frames("Menu Open/Close", "Switch Weapon,Reload");
        Assert.Equal("Pistol", handleWeapon.CurrentWeapon.gameObject.name);
        Frames("Switch Weapon Back");
        Assert.Equal("Pistol", handleWeapon.CurrentWeapon.gameObject.name);
        Assert.DoesNotContain("Reloading", log.ToString());
        Frames("Menu Open/Close");
        handleWeapon.CurrentWeapon = null;
        // Passes as long as reloading with no current weapon throws nothing.
        Frames("Reload");
    }

    [Fact]
    public void InventoryOpensWhilePlayingClosesAndActsOnTheSelectedSlot() {
        Frames("Inventory Open/Close");
        Assert.True(InventoryOpen);
        // The host selected Slot0 when the inventory opened, so all three actions name Slot0.
        Frames("Inventory Equip/Use,Inventory Drop,Inventory Move", "Inventory Open/Close");
        Assert.Contains("Equip or use Slot0", log.ToString());
        Assert.Contains("Drop Slot0", log.ToString());
        Assert.Contains("Move Slot0", log.ToString());
        Assert.False(InventoryOpen);
        Frames("Inventory Open/Close", "Menu Close");
        Assert.False(InventoryOpen);
        Frames("Menu Open/Close", "Inventory Open/Close");
        Assert.False(InventoryOpen);
    }

    [Fact]
    public void InventoryNavigationMovesAmongSlotsOnly() {
        Frames("Inventory Open/Close", "Inventory right");
        Assert.Equal("Slot1", Selected);
        // Up from Slot1 reaches only CloseButton, which is not a slot, so the selection stays on
        // Slot1.
        Frames("Inventory up");
        Assert.Equal("Slot1", Selected);
        Frames("Inventory down", "Inventory left");
        Assert.Equal("Slot2", Selected);
        // Slot2 has no neighbour below it, so the selection stays put.
        Frames("Inventory down");
        Assert.Equal("Slot2", Selected);
        EventSystem.current.currentSelectedGameObject = null;
        // Passes as long as navigating with nothing selected throws nothing.
        Frames("Inventory up,Inventory down,Inventory left,Inventory right");
    }

    [Fact]
    public void PauseMenuNavigatesToItsEndsAndSelectFiresTheButton() {
        Frames("Menu Open/Close", "Shooter Menu Up");
        Assert.Equal("ButtonResume", Selected);
        // Two Downs stop at ButtonQuit, the last button.
        Frames("Shooter Menu Down", "Shooter Menu Down");
        Assert.Equal("ButtonQuit", Selected);
        // Select on Resume fires its release listener, which unpauses.
        Frames("Shooter Menu Select", "Shooter Menu Up", "Shooter Menu Select");
        Assert.Contains("ButtonQuit released: would quit the game", log.ToString());
        Assert.False(Paused);
        // Once unpaused, menu navigation no longer moves the selection.
        Frames("Shooter Menu Down");
        Assert.Equal("ButtonResume", Selected);
        Frames("Menu Open/Close");
        EventSystem.current.currentSelectedGameObject = null;
        Frames("Shooter Menu Select,Shooter Menu Up,Shooter Menu Down");
    }

    [Fact]
    public void DeathSplashFocusesItsReloadButtonOnceAndSelectFiresTheSelectedOne() {
        // The host gives no focus on "die", so this selection comes from the scripts' Update.
        Frames("die");
        Assert.Equal("Background", Selected);
        // The empty frame, with the splash still showing, leaves focus on ButtonMenu rather than
        // pulling it back to Background.
        Frames("Shooter Menu Down", "", "Shooter Menu Select");
        Assert.Equal("ButtonMenu", Selected);
        Assert.Contains("ButtonMenu pressed", log.ToString());
    }
}
