// Stand-in for the TopDownEngine and InventoryEngine assets: the game manager's pause, the
// character's weapons and the inventory, each a plain effect on its own state, with only the
// members that the scripts and the example host call.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MoreMountains.Tools {
    public class PersistentSingleton<T> : MonoBehaviour where T : MonoBehaviour, new() {
        /// <summary>
        /// The one in the scene, made there when there is none.
        /// </summary>
        public static T Instance => FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public class MMTouchButton : MonoBehaviour {
        public UnityEvent ButtonPressedFirstTime = new UnityEvent();
        public UnityEvent ButtonReleased = new UnityEvent();
    }
}

namespace MoreMountains.TopDownEngine {
    public enum PauseMethods {
        PauseMenu
    }

    public class GameManager : MoreMountains.Tools.PersistentSingleton<GameManager> {
        public bool Paused;

        public void Pause(PauseMethods pauseMethod) {
            Paused = true;
        }

        public void UnPause(PauseMethods pauseMethod) {
            Paused = false;
        }
    }

    public class InputManager : MonoBehaviour {
    }

    public class Weapon : MonoBehaviour {
        /// <summary>
        /// This stub only logs the weapon's name; TopDownEngine's Weapon.InitiateReloadWeapon
        /// starts the weapon's reload.
        /// </summary>
        public void InitiateReloadWeapon() {
            Debug.Log("Reloading " + gameObject.name);
        }
    }

    public class CharacterHandleWeapon : MonoBehaviour {
        public Weapon CurrentWeapon;
    }

    public class CharacterInventory : MonoBehaviour {
        public CharacterHandleWeapon _characterHandleWeapon;
        public Weapon[] weapons;

        public void SwitchWeapon() {
            StepWeapon(1);
        }

        public void SwitchWeaponBack() {
            StepWeapon(weapons.Length - 1);
        }

        void StepWeapon(int step) {
            int index = Array.IndexOf(weapons, _characterHandleWeapon.CurrentWeapon);
            _characterHandleWeapon.CurrentWeapon = weapons[(index + step) % weapons.Length];
        }
    }
}

namespace MoreMountains.InventoryEngine {
    public class InventorySlot : Selectable {
    }

    public class InventoryDisplay : MonoBehaviour {
        /// <summary>
        /// The slot on the EventSystem's selected object, or null.
        /// </summary>
        public InventorySlot CurrentlySelectedInventorySlot() {
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            return selected ? selected.GetComponent<InventorySlot>() : null;
        }
    }

    public class InventoryInputManager : MonoBehaviour {
        public bool InventoryOpen;
        public InventoryDisplay TargetInventoryDisplay;

        public void OpenInventory() {
            InventoryOpen = true;
        }

        public void CloseInventory() {
            InventoryOpen = false;
        }

        /// <summary>
        /// This stub only logs the selected slot's name; the real InventoryInputManager equips or
        /// uses the item in that slot.
        /// </summary>
        public void EquipOrUse() {
            Debug.Log("Equip or use " + SelectedSlotName());
        }

        public void Drop() {
            Debug.Log("Drop " + SelectedSlotName());
        }

        public void Move() {
            Debug.Log("Move " + SelectedSlotName());
        }

        string SelectedSlotName() {
            return TargetInventoryDisplay.CurrentlySelectedInventorySlot().gameObject.name;
        }
    }
}
