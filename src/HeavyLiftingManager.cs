/*
 * Runs the timing of one heavy-lifting minigame. It sets the round's time limit on the shared
 * TimeSlider, plays the matching opening transition and starts the timer. It closes the scene once
 * time runs out or all four players finish, and player scripts report finishing by raising
 * playersDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeavyLiftingManager : MonoBehaviour
{
    private GameManager gameManager;
    private TransitionCanvas tranCanvas;
    private TimeSlider timeSlider;

    public AudioSource instructionAudio;

    public int playersDone;
    float reviewTimer;
    float reviewTime;

    private void Awake()
    {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        tranCanvas = GameObject.FindWithTag("Transition Canvas").GetComponent<TransitionCanvas>();
        timeSlider = gameObject.GetComponent<TimeSlider>();

        // Later rounds get a shorter limit: 10, 8 and 6 for rounds 1, 2 and 3.
        if (gameManager.round <= 1)
            timeSlider.totalTime = 10;

        if (gameManager.round == 2)
            timeSlider.totalTime = 8;

        if (gameManager.round == 3)
            timeSlider.totalTime = 6;

        playersDone = 0;

        reviewTimer = 0.0f;
        reviewTime = 1.0f;
    }

    // Start is called before the first frame update
    void Start()
    {
        // ScoreManager resets this counter to 1, so the first minigame after a review sees 2 and
        // plays that round's opening; any other value plays the generic one.
        gameManager.nextLevel++;

        if (gameManager.round == 1 && gameManager.nextLevel == 2)
            tranCanvas.R1Open();
        else if (gameManager.round == 2 && gameManager.nextLevel == 2)
            tranCanvas.R2Open();
        else if (gameManager.round == 3 && gameManager.nextLevel == 2)
            tranCanvas.R3Open();
        else
            tranCanvas.GameOpen();

        // Round 1 holds the timer until the instructions clip has played plus one second; later
        // rounds start it at once.
        if (gameManager.round == 1)
        {
            StartCoroutine("WaitForInstructions");
        }

        if (gameManager.round >= 2)
        {
            timeSlider.startTimer = true;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Once play ends, reviewTimer collects frame time; after reviewTime (1 s), Close is called
        // on every following frame.
        if (timeSlider.timeLeft <= 0 || playersDone == 4)
        {
            reviewTimer += Time.deltaTime;
        }

        if (reviewTimer >= reviewTime)
        {
            tranCanvas.Close();
        }
    }

    IEnumerator WaitForInstructions()
    {

        yield return new WaitForSeconds(instructionAudio.clip.length + 1.0f);
        timeSlider.startTimer = true;

    }
}
