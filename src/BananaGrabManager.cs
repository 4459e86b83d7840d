using UnityEngine;
using System.Collections;

public class BananaGrabManager : MonoBehaviour {
    private GameManager gameManager;
    private TimeSlider timeSlider;
    private TransitionCanvas tranCanvas;
    public AudioSource instructionAudio;
    public int playersDone;

    private void Awake() {

        // Get the game manager object, that stores player info, and the transition canvas, which stores the image that transitions get displayed on
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        tranCanvas = GameObject.FindWithTag("Transition Canvas").GetComponent<TransitionCanvas>();
        timeSlider = gameObject.GetComponent<TimeSlider>();

        playersDone = 0;
    }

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

        // In round 1 the timer waits for the instruction clip plus one second; later rounds start
        // at once.
        if (gameManager.round == 1) {
            StartCoroutine("WaitForInstructions");
        }
        if (gameManager.round >= 2) {
            timeSlider.startTimer = true;
        }
    }

    private void Update() {
        // End the level when the time runs out, or all players finish
        if (timeSlider.timeLeft <= 0.0f || playersDone == 4) {
            tranCanvas.Close();
        }
    }

    IEnumerator WaitForInstructions() {
        yield return new WaitForSeconds(instructionAudio.clip.length + 1.0f);
        timeSlider.startTimer = true;
    }
}
