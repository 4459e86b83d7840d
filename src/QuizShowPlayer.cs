using UnityEngine;
using System.Collections;       // Needed for IEnumerators

/// <summary>
/// Each press moves the player's marker to the next answer, wrapping from 3 back to 0; the answer
/// under the marker when time ends is scored.
/// </summary>
public class QuizShowPlayer : MonoBehaviour {
    private GameManager gameManager;
    private TimeSlider timeSlider;
    public QuizShowManager lvlManager;          // Reference to the level manager
    public string playerButton;                 // Holds the player's button, as defined by the script attached to the player's lane
    public string playerID;                     // The player's ID/lane/number as defined by the GameManager script
    public Vector3[] playerPositions = new Vector3[4];      // Positions each player button should go for each answer option
    public bool playerEnabled;                  // Ensures each player can have individual control
    public bool scoreAdded;                     // Ensures the correct player has their score added per question
    public int arrayPos;
    public RectTransform rt;
    private KeyCode playerKeyCode;

    private void Awake() {

        // Find the timer in this scene
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        timeSlider = GameObject.FindWithTag("Level Manager").GetComponent<TimeSlider>();

        scoreAdded = false;
        rt = GetComponent<RectTransform>();
    }

    private void Start() {
       
        if (gameManager.round == 1) {
            StartCoroutine("WaitForCountdown");
        }
        if (gameManager.round >= 2) {
            playerEnabled = true;
        }
    }

    private void Update() {
        playerKeyCode = KeyBindManager.playerKeys[playerButton];

        // If a player pressed their button down, switch to the next position
        if (Input.GetKeyDown(playerKeyCode) && playerEnabled && Time.timeScale >= 1.0f) {
            // Wraps using the array length, but only positions 0 to 3 are drawn below.
            if (arrayPos >= playerPositions.Length - 1) {
                arrayPos = 0;
            } else {
                arrayPos += 1;
            }
        }

        // Depending on the arrayPos number, snap the player to the array position vector at the index of that number
        if (arrayPos == 0) {
            rt.anchoredPosition = playerPositions[0];
        }
        if (arrayPos == 1) {
            rt.anchoredPosition = playerPositions[1];
        }
        if (arrayPos == 2) {
            rt.anchoredPosition = playerPositions[2];
        }
        if (arrayPos == 3) {
            rt.anchoredPosition = playerPositions[3];
        }

        // If the time ends, allow the level manager to calculate the score of each player
        if (timeSlider.timeLeft <= 0.0f) {

            // Prevent the player from receiving more score
            playerEnabled = false;

            // If this is the correct position and no score has been added yet, send a message to the GameManager object with the keyword to match the player and the score to add to the whole path
            if (arrayPos == lvlManager.correctIndex && !scoreAdded) {
                gameManager.SendMessage("Update" + playerID + "Score", 100.0f);
                scoreAdded = true;
            }
        }
    }

    IEnumerator WaitForCountdown() {
        playerEnabled = false;
        yield return new WaitForSeconds(10.0f);
        playerEnabled = true;
    }
}
