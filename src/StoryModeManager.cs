/*
 * Reads one Rewired player's button and axis presses each frame and routes them to the
 * TopDownEngine game manager, the character's weapons and inventory, and the UI event system.
 * Start resolves the player and finds the touch controls and death splash by name. Update fills in
 * any inventory references that are still missing, then runs ProcessInput. ProcessInput hides the
 * touch controls on the first pad input and toggles the pause menu. It handles weapons and opening
 * the inventory only while unpaused, moves the menu selection while paused or dead, and moves
 * between inventory slots while the inventory is open.
 */
using UnityEngine;
using Cinemachine;
using Rewired;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using MoreMountains.TopDownEngine;
using MoreMountains.Tools;
using MoreMountains.InventoryEngine;
using UnityEngine.AI;

public class StoryModeManager : MonoBehaviour {
    [Tooltip("the player ID of the player associated to this input manager")]
    public int playerId;
    /// <summary>
    /// Resolved from playerId in Start; every input read in ProcessInput goes through it.
    /// </summary>
    private Player player;

    [Tooltip("the input manager to listen to")]
    public InputManager inputManager;

    [Tooltip("the CharacterInventory to listen to")]
    public CharacterInventory characterInventory;

    [Tooltip("the inventory input manager to listen to")]
    public InventoryInputManager inventoryManager;

    [Tooltip("the inventory display to use with views")]
    public InventoryDisplay inventoryDisplay;

    public GameObject deathSplash;

    // Controls
    public GameObject movement;
    public GameObject aiming;
    public GameObject reload;
    public GameObject switchWeapon;

    /// <summary>
    /// Copied from the inventory input manager at the start of each ProcessInput pass, before this
    /// frame's actions change it.
    /// </summary>
    private bool inventoryIsOpen = false;
    /// <summary>
    /// Latches true the first time hideTouchControls runs and is never cleared here, so the touch
    /// controls are hidden at most once.
    /// </summary>
    private bool hideControls = false;
    /// <summary>
    /// Set the first time the death splash is seen active, so the reload button gets selected once
    /// rather than every frame.
    /// </summary>
    private bool hasDied = false;



    /// <summary>
    /// GameObject.Find returns only active objects, so a control that is inactive at this point
    /// stays null and hideTouchControls skips it.
    /// </summary>
    void Start() {
        player = ReInput.players.GetPlayer(playerId);

        if (inputManager == null) {
            this.inputManager = FindObjectOfType<InputManager>();
        }

        movement = GameObject.Find("Movement");
        aiming = GameObject.Find("Aiming");
        reload = GameObject.Find("Reload");
        switchWeapon = GameObject.Find("SwitchWeapon");
        // Transform.Find also finds inactive children, so DeathSplash is found even while hidden,
        // but UICamera itself must be active for GameObject.Find.
        deathSplash = GameObject.Find("UICamera").gameObject.transform.Find("Canvas").Find("DeathSplash").gameObject;
    }

    /// <summary>
    /// Missing references are searched for every frame until found, so a CharacterInventory or
    /// InventoryInputManager that appears after Start is still picked up.
    /// </summary>
    void Update() {
        if (characterInventory == null) {
            this.characterInventory = FindObjectOfType<CharacterInventory>();
        }

        if (inventoryManager == null) {
            this.inventoryManager = FindObjectOfType<InventoryInputManager>();
        }

        if (inventoryDisplay == null) {
            inventoryDisplay = inventoryManager.TargetInventoryDisplay;
        }

        ProcessInput();
    }

    // Hide the touch controls
    void hideTouchControls() {
        hideControls = true;

        if (movement) {
            movement.GetComponent<CanvasGroup>().alpha = 0;
        }

        if (aiming) {
            aiming.GetComponent<CanvasGroup>().alpha = 0;
        }

        if (reload) {
            reload.SetActive(false);
        }

        if (switchWeapon) {
            switchWeapon.SetActive(false);
        }
    }

    /// <summary>
    /// GetButtonDown is true only on the frame a button goes down, so each action below fires once
    /// per press.
    /// </summary>
    void ProcessInput() {
        bool switchWeaponInput = player.GetButtonDown("Switch Weapon");
        bool switchWeaponBackInput = player.GetButtonDown("Switch Weapon Back");
        bool reloadInput = player.GetButtonDown("Reload");
        bool inventoryOpenCloseInput = player.GetButtonDown("Inventory Open/Close");
        bool menuOpenCloseInput = player.GetButtonDown("Menu Open/Close");
        bool inventoryEquipUse = player.GetButtonDown("Inventory Equip/Use");
        bool inventoryDrop = player.GetButtonDown("Inventory Drop");
        bool inventoryMove = player.GetButtonDown("Inventory Move");
        bool menuUp = player.GetButtonDown("Inventory up");
        bool menuDown = player.GetButtonDown("Inventory down");
        bool menuLeft = player.GetButtonDown("Inventory left");
        bool menuRight = player.GetButtonDown("Inventory right");
        bool menuSelect = player.GetButtonDown("Shooter Menu Select");
        bool shooterMenuUp = player.GetButtonDown("Shooter Menu Up");
        bool shooterMenuDown = player.GetButtonDown("Shooter Menu Down");
        inventoryIsOpen = inventoryManager.InventoryOpen;

        // Any pad button press, or any nonzero aim or move axis, switches the game to pad play by
        // hiding the touch controls.
        if (!hideControls) {
            if (switchWeaponInput || switchWeaponBackInput || reloadInput || inventoryOpenCloseInput || menuOpenCloseInput || inventoryEquipUse ||
                inventoryDrop || inventoryMove || menuUp || menuDown || menuRight || menuLeft || menuSelect || shooterMenuUp || shooterMenuDown ||
                player.GetAxis("AimX") != 0 || player.GetAxis("AimY") != 0 || player.GetAxis("MoveX") != 0 || player.GetAxis("MoveY") != 0) {
                    hideTouchControls();
            }
        }

        // The else-if chain makes one press of the menu button either pause or unpause, never both
        // in one frame. Menu Close can only unpause. Each branch is skipped while the inventory is
        // open, so those presses go to the inventory block below instead.
        if (PersistentSingleton<GameManager>.Instance.Paused == false && menuOpenCloseInput != false && !inventoryIsOpen) {
            PersistentSingleton<GameManager>.Instance.Pause(PauseMethods.PauseMenu);
        } else if (PersistentSingleton<GameManager>.Instance.Paused && menuOpenCloseInput != false && !inventoryIsOpen) {
            PersistentSingleton<GameManager>.Instance.UnPause(PauseMethods.PauseMenu);
        } else if (PersistentSingleton<GameManager>.Instance.Paused && player.GetButtonDown("Menu Close") && !inventoryIsOpen) {
            PersistentSingleton<GameManager>.Instance.UnPause(PauseMethods.PauseMenu);
        }

        // Weapon switching, reloading and opening the inventory are ignored while the game is
        // paused.
        if (PersistentSingleton<GameManager>.Instance.Paused == false) {
            if (switchWeaponInput) {
                Debug.Log("Weapon first pressed");
                characterInventory.SwitchWeapon();
            }

            if (switchWeaponBackInput) {
                Debug.Log("Weapon first pressed");
                characterInventory.SwitchWeaponBack();
            }

            if (reloadInput) {
                Debug.Log("Reload first pressed");
                // Only a weapon that is currently held is reloaded.
                if (characterInventory._characterHandleWeapon.CurrentWeapon) {
                    characterInventory._characterHandleWeapon.CurrentWeapon.InitiateReloadWeapon();
                }
            }

            // Because inventoryIsOpen was sampled before this call, the inventory block below
            // still sees it closed this frame, so the same press does not close it again.
            if (inventoryOpenCloseInput) {
                inventoryManager.OpenInventory();
            }
        }

        // Re-fetched by path whenever the reference reads as null, for example after the object
        // has been destroyed.
        if (!deathSplash) {
            deathSplash = GameObject.Find("UICamera").gameObject.transform.Find("Canvas").Find("DeathSplash").gameObject;
        }

        // Menu navigation runs while paused or while the death splash is visible.
        if (PersistentSingleton<GameManager>.Instance.Paused || deathSplash.activeInHierarchy) {
            // On the first frame the splash shows, its reload button is selected by hierarchy
            // path, so the pad has a starting selection to navigate from.
            if (deathSplash.activeInHierarchy && !hasDied) {
                hasDied = true;
                Selectable selectButton = GameObject.Find("UICamera").gameObject.transform.Find("Canvas").Find("DeathSplash")
                .Find("WhiteBand").Find("TextTitle").Find("ButtonReload").Find("Container").Find("Background").gameObject.GetComponent<Selectable>();
                selectButton.Select();
            }

            // Menu selection and navigation act on the EventSystem's selected object, and do
            // nothing while nothing is selected.
            if (menuSelect) {
                GameObject button = EventSystem.current.currentSelectedGameObject;
                if (button && button.GetComponent<MMTouchButton>()) {
                    MMTouchButton mmButton = button.GetComponent<MMTouchButton>();
                    if (mmButton) {
                        // A pad select is turned into a touch-button click by firing the pressed
                        // event and then the released event.
                        mmButton.ButtonPressedFirstTime.Invoke();
                        mmButton.ButtonReleased.Invoke();
                    }
                }
            }

            // Up and down follow Unity's Selectable navigation links and leave the selection
            // unchanged when there is no neighbour.
            if (shooterMenuUp && EventSystem.current.currentSelectedGameObject) {
                GameObject currentButton = EventSystem.current.currentSelectedGameObject;
                Selectable s = currentButton.GetComponent<Selectable>();
                Selectable upButton = s.FindSelectableOnUp();
                
                if (upButton) {
                    upButton.Select();
                }
            }

            if (shooterMenuDown && EventSystem.current.currentSelectedGameObject) {
                GameObject currentButton = EventSystem.current.currentSelectedGameObject;
                Selectable s = currentButton.GetComponent<Selectable>();
                Selectable downButton = s.FindSelectableOnDown();
                
                if (downButton) {
                    downButton.Select();
                }
            }
        }

        if (inventoryIsOpen) {
            // While the inventory is open, Menu Close shuts the inventory and leaves the pause
            // state alone, because the pause branches require a closed inventory.
            if (inventoryOpenCloseInput || player.GetButtonDown("Menu Close")) {
                inventoryManager.CloseInventory();
            }

            if (inventoryEquipUse) {
                inventoryManager.EquipOrUse();
            }

            if (inventoryDrop) {
                inventoryManager.Drop();
            }

            if (inventoryMove) {
                inventoryManager.Move();
            }

            // A move happens only when the neighbouring selectable exists and carries an
            // InventorySlot, so the selection never leaves the inventory slots.
            if (menuUp) {
                InventorySlot currentButton = inventoryDisplay.CurrentlySelectedInventorySlot();
                if (currentButton && currentButton.FindSelectableOnUp()) {
                    InventorySlot upButton = currentButton.FindSelectableOnUp().gameObject.GetComponent<InventorySlot>();
                    if (upButton) {
                        upButton.Select();
                    }
                }
            }

            if (menuDown) {
                InventorySlot currentButton = inventoryDisplay.CurrentlySelectedInventorySlot();
                if (currentButton && currentButton.FindSelectableOnDown()) {
                    InventorySlot downButton = currentButton.FindSelectableOnDown().gameObject.GetComponent<InventorySlot>();
                    if (downButton) {
                        downButton.Select();
                    }
                }
            }

            if (menuLeft) {
                InventorySlot currentButton = inventoryDisplay.CurrentlySelectedInventorySlot();
                if (currentButton && currentButton.FindSelectableOnLeft()) {
                    InventorySlot leftButton = currentButton.FindSelectableOnLeft().gameObject.GetComponent<InventorySlot>();
                    if (leftButton) {
                        leftButton.Select();
                    }
                }
            }

            if (menuRight) {
                InventorySlot currentButton = inventoryDisplay.CurrentlySelectedInventorySlot();
                if (currentButton && currentButton.FindSelectableOnRight()) {
                    InventorySlot rightButton = currentButton.FindSelectableOnRight().gameObject.GetComponent<InventorySlot>();
                    if (rightButton) {
                        rightButton.Select();
                    }
                }
            }
        }
    }
}
