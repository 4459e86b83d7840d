using UnityEngine;
using UnityEngine.UI;               // Needed to access UI objects
using System.Collections;           // Needed for IEnumerators

public class QuickDrawPlayer : MonoBehaviour {
    private GameManager gameManager;
    public Animator anim;              // Reference to the animator component to activate different animations
    public QuickDrawManager lvlManager;   // Reference to the level manager of this level
    public TimeSlider timeSlider;
    public string playerButton;         // Holds the player's button, as defined by the script attached to the player's lane
    public string playerID;             // The player's ID/lane/number as defined by the GameManager script
    public bool playerEnabled;          // True when the player can press the correct button and recieve score
    public Image wonImage;              // Reference to the UI image that indicates the player got the input correct
    public Image lostImage;             // Reference to the UI image that indicates the player got the input incorrect
    private KeyCode playerKeyCode;

    // Runs at the creation of the level
    private void Awake() {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
    }

    // Runs at the start of the level
    private void Start() {
        if (gameManager.round == 1) {
            StartCoroutine("WaitForCountdown");
        }
        if (gameManager.round >= 2) {
            playerEnabled = true;
        }
    }

    // Runs every frame
    private void Update() {
        playerKeyCode = KeyBindManager.playerKeys[playerButton];

        // Once someone wins, every player who has not pressed yet is marked as lost.
        if (lvlManager.playerWon && playerEnabled) {        // If a player has pressed the correct input and this player has not
            // Color takes values from 0 to 1, so 255 is clamped to full white and full opacity.
            lostImage.color = new Color(255f, 255f, 255f, 255f);     // Display the red x icon
            anim.SetBool("Pressed", true);                  // Trigger the players animation
            playerEnabled = false;                          // Prevent the player from trying to input again
        }

        if (timeSlider.timeLeft <= 0.0f) {
            lostImage.color = new Color(255f, 255f, 255f, 255f);     // Display the red x icon
            anim.SetBool("Pressed", true);                  // Trigger the players animation
            playerEnabled = false;                          // Prevent the player from trying to input again
        }

        if (Input.GetKeyDown(playerKeyCode) && playerEnabled && Time.timeScale >= 1.0f) {    // If the player pressed their button down
            if (lvlManager.activeIndex == lvlManager.correctIndex) {     // If the current index is the correct one
                // Stops the cycle so the winning image stays on screen during review.
                lvlManager.CancelInvoke("CycleImages");                     // Stop the level manager function of cycling through the images
                gameManager.SendMessage("Update" + playerID + "Score", 100.0f);     // Tell the game manager to update this players score
                wonImage.color = new Color(255f, 255f, 255f, 255f);          // Display the green check mark icon
                anim.SetBool("Pressed", true);                      // Trigger this players animation
                lvlManager.playerWon = true;                        // Tell the level manager that a player has won
                playerEnabled = false;                              // Prevent this player from trying to input again
            } else {                                                // If the player had the incorrect index
                lostImage.color = new Color(255f, 255f, 255f, 255f);         // Display the red x icon
                anim.SetBool("Pressed", true);                  // Trigger this players animation
                // A wrong press locks this player out; after four of these the manager ends the
                // level.
                lvlManager.playersDisabled += 1;                // Inform the level manager of this incorrect input
                playerEnabled = false;                          // Prevent the player from trying to input again
            }
        }
    }

    IEnumerator WaitForCountdown() {
        playerEnabled = false;
        yield return new WaitForSeconds(10.0f);
        playerEnabled = true;
    }
}
