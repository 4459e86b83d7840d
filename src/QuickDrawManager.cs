using UnityEngine;
using System.Collections;       // Needed for IEnumerators

/// <summary>
/// Cycles through the images on a timer; the first player to press while the correct image is
/// showing wins the round.
/// </summary>
public class QuickDrawManager : MonoBehaviour {
    private GameManager gameManager;
    private TimeSlider timeSlider;
    private TransitionCanvas tranCanvas;
    public AudioSource instructionAudio;
    public SpriteRenderer[] images;                      // Array holding each image object we want to enabled and disable to cycle between
    public int activeIndex;                              // Holds the index of the image that should be visible
    public int previousIndex;                            // Holds the index of the image that was last visible, so that we can disable it when the next image is enabled
    public int correctIndex;                             // The index of the right key to press
    public float showTime;
    public bool playerWon;                               // Flagged as true when a player scores
    public int playersDisabled;
    public float reviewTimer, reviewTime;
    public bool reviewed;

    // Runs at the creation of the level
    private void Awake() {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        tranCanvas = GameObject.FindWithTag("Transition Canvas").GetComponent<TransitionCanvas>();
        timeSlider = gameObject.GetComponent<TimeSlider>();

        // Set the images to show and how fast based on the current round total
        if (gameManager.round <= 1) {           // If this is the first round elapsed this session
            showTime = 0.5f;
        }

        if (gameManager.round == 2) {           // If the second round has just elapsed this session
            showTime = 0.3f;                    // Have the images show faster
        }

        if (gameManager.round == 3) {           // If the third round has just elapsed this session
            showTime = 0.2f;                    // Have the images show even faster
        }

        // Make the first index the currently showing index
        activeIndex = 0;
        
        playerWon = false;
        playersDisabled = 0;

        reviewTimer = 0.0f;
        reviewTime = 1.0f;
    }

    // Runs at the start of the level
    private void Start() {

        // Increase the next level variable by 1, the game manager uses the round number so that the player's score can increase per round won
        gameManager.nextLevel += 1;

        // Open the appropriate transitions scene depending on the circumstance
        if (gameManager.round == 1 && gameManager.nextLevel == 2) {
            tranCanvas.R1Open();
        } else if (gameManager.round == 2 && gameManager.nextLevel == 2) {
            tranCanvas.R2Open();
        } else if (gameManager.round == 3 && gameManager.nextLevel == 2) {
            tranCanvas.R3Open();
        } else {
            tranCanvas.GameOpen();
        }

        if (gameManager.round == 1) {
            StartCoroutine("WaitForInstructions");
        }
        if (gameManager.round >= 2) {
            timeSlider.startTimer = true;
        }

        // showTime is fixed in Awake, so the cycle speed stays the same for the whole level; a
        // round above 3 keeps the Inspector value and must be above zero.
        InvokeRepeating("CycleImages", 0.0f, showTime);     // Start a repeating function after 0 seconds that cycles the images
    }

    // Runs every frame
    private void Update() {

        // Manage the currently and previous indexes to disable and enable the right image
        if (activeIndex == 0) {
            previousIndex = images.Length - 1;
        } else {
            previousIndex = activeIndex - 1;
        }

        // Enable the index that is to be showing, and disable the previous index
        images[activeIndex].enabled = true;
        images[previousIndex].enabled = false;

        // The level closes one review second after a win, after all four have pressed wrongly, or
        // after time runs out.
        if (playerWon || playersDisabled >= 4 || timeSlider.timeLeft <= 0.0f) {
            reviewTimer += Time.deltaTime;
        }

        if (reviewTimer >= reviewTime) {
            tranCanvas.Close();
        }
    }

    // Function to cycle through all the images in the images array
    public void CycleImages() {
        if (activeIndex >= images.Length - 1) {     // If we have reached the end of the array
            activeIndex = 0;        // Reset to start
        } else {
            activeIndex += 1;       // Increase the current index
        }
    }

    IEnumerator WaitForInstructions() {
        yield return new WaitForSeconds(instructionAudio.clip.length + 1.0f);
        timeSlider.startTimer = true;
    }
}
