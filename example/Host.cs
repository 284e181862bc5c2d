// The example host: does the engine's part for the scripts of src/. It lays out the scene in code,
// calls Start on each script once, then runs a frame per line of standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VelsaVio.Tools;

/// <summary>
/// A frame's line holds the Rewired actions pressed, comma-separated, axes as Name=value, and the
/// host events "die" (the death splash shows) and "kill" (the next spawned bad guy is destroyed).
/// </summary>
public class Host {
    /// <summary>
    /// Objects whose components get Start once and Update every frame through SendMessage, in list
    /// order: BadGuy0, BadGuy1, then Managers. The character, inventory and menus are never sent
    /// either message.
    /// </summary>
    readonly List<GameObject> scripts = new List<GameObject>();
    /// <summary>
    /// First in, first out, so the first "kill" destroys BadGuy0 and the second destroys BadGuy1.
    /// </summary>
    readonly Queue<SurvivalBadGuyDestroy> badGuys = new Queue<SurvivalBadGuyDestroy>();
    /// <summary>
    /// ReInput.players is static, so every Host, including one per test, shares this Player; Frame
    /// clears its input at the start of each frame.
    /// </summary>
    readonly Player player = ReInput.players.GetPlayer(0);
    readonly GameManager gameManager;
    readonly CanvasGroup movement;
    readonly GameObject reload;
    readonly CharacterHandleWeapon handleWeapon;
    readonly InventoryInputManager inventoryManager;
    readonly SurvivalManager survivalManager;
    readonly GameObject deathSplash;
    readonly Selectable firstPauseButton;
    readonly Selectable firstSlot;

    /// <summary>
    /// Prints one state line after each input line and stops at the end of input.
    /// </summary>
    static void Main() {
        Host host = new Host();
        string line;
        while ((line = Console.ReadLine()) != null) {
            host.Frame(line);
            Console.WriteLine(host.State());
        }
    }

    public Host() {
        // Empties the static scene and selection first, so a second Host starts clean; Instance
        // then finds no GameManager and makes a new one.
        SceneManager.NewScene();
        gameManager = PersistentSingleton<GameManager>.Instance;
        // Aiming and SwitchWeapon are kept only in the scene, where GameObject.Find reaches them
        // by name while they are active.
        movement = Make("Movement").AddComponent<CanvasGroup>();
        Make("Aiming").AddComponent<CanvasGroup>();
        reload = Make("Reload");
        Make("SwitchWeapon");

        GameObject canvas = Make("Canvas", Make("UICamera"));
        deathSplash = Make("DeathSplash", canvas);
        // Inactive from the start, so the splash and everything under it are not activeInHierarchy
        // until a "die" frame.
        deathSplash.SetActive(false);
        GameObject whiteBand = Make("WhiteBand", deathSplash);
        GameObject container = Make("Container", Make("ButtonReload", Make("TextTitle", whiteBand)));
        // Background, deep under WhiteBand, sits above ButtonMenu; pressing Down from Background
        // reaches ButtonMenu, and there is no link past either button.
        Link(Button("Background", container, "reload the level"), Button("ButtonMenu", whiteBand, "go to the main menu"), false);

        GameObject pauseMenu = Make("PauseMenu", canvas);
        // No release log for Resume: its release unpauses instead, through the listener added
        // next.
        firstPauseButton = Button("ButtonResume", pauseMenu, null);
        firstPauseButton.gameObject.GetComponent<MMTouchButton>().ButtonReleased.AddListener(() => gameManager.UnPause(PauseMethods.PauseMenu));
        // Quit sits below Resume, and both ends of the menu have no neighbour beyond them.
        Link(firstPauseButton, Button("ButtonQuit", pauseMenu, "quit the game"), false);

        GameObject character = Make("Character");
        handleWeapon = character.AddComponent<CharacterHandleWeapon>();
        CharacterInventory characterInventory = character.AddComponent<CharacterInventory>();
        // StepWeapon reads and writes CurrentWeapon through this reference, so the inventory and
        // handler must share it.
        characterInventory._characterHandleWeapon = handleWeapon;
        // Order Pistol, Rifle, Shotgun, each a child of Character; switching steps through this
        // array.
        characterInventory.weapons = Array.ConvertAll(new[] { "Pistol", "Rifle", "Shotgun" }, name => Make(name, character).AddComponent<Weapon>());
        handleWeapon.CurrentWeapon = characterInventory.weapons[0];
        Make("InputManager").AddComponent<InputManager>();

        // A 2x2 grid of slots; above Slot1 is a close button, which is not a slot.
        GameObject inventory = Make("Inventory", canvas);
        inventoryManager = inventory.AddComponent<InventoryInputManager>();
        inventoryManager.TargetInventoryDisplay = inventory.AddComponent<InventoryDisplay>();
        InventorySlot[] slots = Array.ConvertAll(new[] { "Slot0", "Slot1", "Slot2", "Slot3" }, name => Make(name, inventory).AddComponent<InventorySlot>());
        firstSlot = slots[0];
        // From Slot1, left gives Slot0 and down gives Slot3; Slot0 and Slot2 have nothing on their
        // left.
        Link(slots[0], slots[1], true);
        Link(slots[2], slots[3], true);
        Link(slots[0], slots[2], false);
        Link(slots[1], slots[3], false);
        // Slot1's up neighbour becomes CloseButton, which is not a slot.
        Link(Make("CloseButton", inventory).AddComponent<Selectable>(), slots[1], false);

        survivalManager = Make("SurvivalManager").AddComponent<SurvivalManager>();
        // Matches the two spawned bad guys made below, so a kill lowers the count as a round
        // would.
        survivalManager.enemiesLeftInRound = 2;
        for (int i = 0; i < 2; i++) {
            SurvivalBadGuyDestroy badGuy = Make("BadGuy" + i).AddComponent<SurvivalBadGuyDestroy>();
            badGuy.survivalManager = survivalManager;
            badGuy.isSpawned = true;
            badGuys.Enqueue(badGuy);
            scripts.Add(badGuy.gameObject);
        }

        GameObject managers = Make("Managers");
        managers.AddComponent<StoryModeManager>();
        managers.AddComponent<StoryModeNavigation>();
        scripts.Add(managers);
        // Each object gets Start once, and its components get it in the order they were added.
        foreach (GameObject script in scripts) {
            script.SendMessage("Start");
        }
    }

    /// <summary>
    /// Gives the frame's input to the controller, runs the host events, calls Update on each
    /// script, then gives focus as the game's UI does when it pauses or opens the inventory.
    /// </summary>
    public void Frame(string line) {
        // Clears the previous frame's input, so a press lasts one frame and an axis not given
        // reads 0.
        player.buttonsDown.Clear();
        player.axes.Clear();
        // "Shooter Menu Down, AimY=-1" gives the button "Shooter Menu Down" and the axis AimY at
        // -1; an empty line splits to one empty part, which is skipped.
        foreach (string part in line.Split(',')) {
            string action = part.Trim();
            string[] axis = action.Split('=');
            if (action == "die") {
                deathSplash.SetActive(true);
            } else if (action == "kill" && badGuys.TryDequeue(out SurvivalBadGuyDestroy badGuy)) {
                // Same order as Unity on destroy. The object stays in the scene and leaves only
                // the Update list.
                badGuy.OnDisable();
                badGuy.OnDestroy();
                scripts.Remove(badGuy.gameObject);
            } else if (axis.Length == 2) {
                // Invariant culture, so "0.5" parses anywhere; a value that is not a number throws
                // and ends the run.
                player.axes[axis[0].Trim()] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            } else if (action != "") {
                player.buttonsDown.Add(action);
            }
        }

        // Taken before Update, so focus is given only on the frame the pause or inventory opens,
        // leaving later navigation alone.
        bool wasPaused = gameManager.Paused;
        bool wasOpen = inventoryManager.InventoryOpen;
        foreach (GameObject script in scripts) {
            script.SendMessage("Update");
        }
        if (!wasPaused && gameManager.Paused) {
            firstPauseButton.Select();
        }
        if (!wasOpen && inventoryManager.InventoryOpen) {
            firstSlot.Select();
        }
    }

    public string State() {
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        // For example "paused=False inventory=False selected=none weapon=Pistol movementAlpha=1
        // reloadActive=True enemiesLeft=2" before any input changes it.
        return "paused=" + gameManager.Paused + " inventory=" + inventoryManager.InventoryOpen + " selected=" + (selected ? selected.name : "none")
            + " weapon=" + handleWeapon.CurrentWeapon.gameObject.name + " movementAlpha=" + movement.alpha
            + " reloadActive=" + reload.activeInHierarchy + " enemiesLeft=" + survivalManager.enemiesLeftInRound;
    }

    static GameObject Make(string name, GameObject parent = null) {
        GameObject made = new GameObject(name);
        // A null parent leaves the object at the top of the scene.
        made.transform.parent = parent?.transform;
        return made;
    }

    /// <summary>
    /// A Selectable MMTouchButton whose pressed event logs its name and whose released event logs
    /// what it would do.
    /// </summary>
    static Selectable Button(string name, GameObject parent, string doing) {
        GameObject button = Make(name, parent);
        MMTouchButton touchButton = button.AddComponent<MMTouchButton>();
        touchButton.ButtonPressedFirstTime.AddListener(() => Debug.Log(name + " pressed"));
        if (doing != null) {
            touchButton.ButtonReleased.AddListener(() => Debug.Log(name + " released: would " + doing));
        }
        // The Selectable is added after the MMTouchButton on the same object, so both are found
        // from the selected object.
        return button.AddComponent<Selectable>();
    }

    /// <summary>
    /// Sets both directions: side by side puts first left of second, otherwise first above second.
    /// </summary>
    static void Link(Selectable first, Selectable second, bool sideBySide) {
        if (sideBySide) {
            first.selectOnRight = second;
            second.selectOnLeft = first;
        } else {
            first.selectOnDown = second;
            second.selectOnUp = first;
        }
    }
}
