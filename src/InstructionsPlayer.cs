// List of functions in this file:
//      UpdateButtonText();
// *Checks for if the player inputs the correct button on their controller, then lets the level manager know
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One per player lane in the lobby; each accepts exactly one press and then adds itself to the
/// manager's ready count.
/// </summary>
public class InstructionsPlayer : MonoBehaviour {
    public InstructionsManager lvlManager;      // Reference to the level manager of the level
    public string playerButton;                 // Holds the player's button, as defined by the script attached to the player's lane
    public bool playerEnabled;                  // True when the player can press the correct button and recieve score
    public Animator anim;                       // Reference to the player's animator to trigger animations
    public Text controlsText;
    public Image badgeImage;
    public Sprite thumbImage;
    private KeyCode playerKeyCode;

    private void Awake() {
        playerEnabled = true;       // Indicate this script can manage inputs as soon as possible
    }

    private void Start() {
        // Reads the dictionary by playerButton, so a lane whose button name is not a key throws
        // here and in Update.
        controlsText.text = KeyBindManager.playerKeys[playerButton].ToString();
    }

    private void Update() {

        // Looked up every frame so a rebind made while the lobby is open takes effect straight
        // away.
        playerKeyCode = KeyBindManager.playerKeys[playerButton];

        // Match the players button to their key bind stored in a dictionary in KeyBindManager 
        controlsText.text = KeyBindManager.playerKeys[playerButton].ToString();

        // Check if the mouse button text is right
        UpdateButtonText();

        // If the player pressed the correct button this frame, and they are allowed to recieve score
        if (Input.GetKeyDown(playerKeyCode) && playerEnabled && Time.timeScale >= 1.0f) {
            playerEnabled = false;      // Prevent the player from pressing any other buttons for the rest of the level
            
            // Trigger the animation for the level manager to display the player has won
            anim.SetBool("Pressed", true);
            controlsText.enabled = false;
            badgeImage.sprite = thumbImage;
            lvlManager.playersReady += 1;
        }
    }

    /// <summary>
    /// Must run after controlsText is set from the KeyCode, because it compares against the
    /// KeyCode's ToString names and replaces them with readable labels.
    /// </summary>
    public void UpdateButtonText() {

        // Make mouse buttons correctly named
        if (controlsText.text == "Mouse0") {
            controlsText.text = "Left Mouse";
        }

        if (controlsText.text == "Mouse1") {
            controlsText.text = "Right Mouse";
        }

        if (controlsText.text == "Mouse2") {
            controlsText.text = "Middle Mouse";
        }
    }
}
