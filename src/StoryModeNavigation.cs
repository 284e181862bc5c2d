/*
 * Each frame, reads four menu buttons of one Rewired player into fields and then calls
 * ProcessInput, in that order, so that ProcessInput sees this frame's presses.
 */
using UnityEngine;
using Cinemachine;
using Rewired;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;

public class StoryModeNavigation : MonoBehaviour {
    [Tooltip("the player ID of the player associated to this input manager")]
    public int playerId;
    private Player player;

    // Input
    private bool menuUp = false;
    private bool menuDown = false;
    private bool menuSelect = false;
    private bool menuClose = false;

    void Start() {
        player = ReInput.players.GetPlayer(playerId);
    }

    void Update() {
        GetInput();
        ProcessInput();
    }

    /// <summary>
    /// Each flag is true only on the frame its button goes down and is overwritten on every frame.
    /// </summary>
    void GetInput() {
        menuUp =          player.GetButtonDown("Menu Up");
        menuDown     =    player.GetButtonDown("Menu Down");
        menuSelect =      player.GetButtonDown("Menu Select");
        menuClose =  player.GetButtonDown("Close menu");
    }


    void ProcessInput() {
    }
}
