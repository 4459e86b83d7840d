using UnityEngine;
using UnityEngine.UI;           // Needed for UI elements
using System.Collections;       // Needed for IEnumerators
using System.Collections.Generic;       // Needed for Lists

public class QuizShowManager : MonoBehaviour {
    private GameManager gameManager;
    private TimeSlider timeSlider;
    private TransitionCanvas tranCanvas;
    public AudioSource instructionAudio;
    public Text questionText;               // UI Element
    public Text[] answerTexts;              // Array of 4 UI elements
    public Image[] answerImages;            // Array of 4 UI elements
    public string[] questions;              // List of questions
    public string[] correctAnswers;         // List of correct answers
    public string[] wrongAnswers;           // List of wrong answers
    public List<string> q1WrongAnswers;
    public List<string> q2WrongAnswers;
    public List<string> q3WrongAnswers;
    public List<string> q4WrongAnswers;
    public List<List<string>> listOfLists = new List<List<string>>();
    /// <summary>
    /// Static so the picks survive scene reloads; round 2 avoids the round 1 question and round 3
    /// avoids both.
    /// </summary>
    public static int usedIndex1, usedIndex2;      // Tracks which question is used per scene
    public int questionIndex;               // Index of the current question
    public int correctIndex;                // The index on screen we display the correct answer
    public string correctAnswer;
    public Text correctText;
    public Image correctImage;
    public Color highlightColor;
    public float reviewTimer, reviewTime;
    public bool reviewed;

    private void Awake() {

        // Get the game manager object, that stores player info, and the transition canvas, which stores the image that transitions get displayed on
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        tranCanvas = GameObject.FindWithTag("Transition Canvas").GetComponent<TransitionCanvas>();
        timeSlider = gameObject.GetComponent<TimeSlider>();

        // Pick a question index from the 4 total based on what round the current level is on
        if (gameManager.round == 1) {
            questionIndex = Random.Range(0, questions.Length);
            usedIndex1 = questionIndex;
        } else if (gameManager.round == 2) {    
            do {
                questionIndex = Random.Range(0, questions.Length);
            } while (questionIndex == usedIndex1);
            usedIndex2 = questionIndex;
        } else if (gameManager.round == 3) {
            do {
                questionIndex = Random.Range(0, questions.Length);
            } while (questionIndex == usedIndex1 || questionIndex == usedIndex2);
        }

        // Pick a correct answer index that will also be the index on air to display the correct answer too
        correctIndex = Random.Range(0, 4);

        // Set the time depending on the level, lowering in seconds the more you play
        if (gameManager.round <= 1) {
            timeSlider.totalTime = 12.0f;
        }
        if (gameManager.round == 2) {
            timeSlider.totalTime = 10.0f;
        }
        if (gameManager.round == 3) {
            timeSlider.totalTime = 8.0f;
        }

        // Review timer to show players what the correct answer is at the end of the level
        reviewTimer = 0.0f;
        reviewTime = 1.0f;

        // Add a list for each question to it's own corresponding list
        listOfLists.Add(q1WrongAnswers);
        listOfLists.Add(q2WrongAnswers);
        listOfLists.Add(q3WrongAnswers);
        listOfLists.Add(q4WrongAnswers);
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

        if (gameManager.round == 1) {
            StartCoroutine("WaitForInstructions");
        }
        if (gameManager.round >= 2) {
            timeSlider.startTimer = true;
        }

        // Set the text on the question and answer ImageHolders in the scene
        questionText.text = questions[questionIndex];
        correctAnswer = correctAnswers[questionIndex];
        correctText = answerTexts[correctIndex];
        correctText.text = correctAnswer;
        correctImage = answerImages[correctIndex];
        WrongAnswers();
    }

    private void Update() {
        if (timeSlider.timeLeft <= 0.0f) {
            // After time runs out the correct answer is highlighted for reviewTime seconds before
            // the level closes.
            answerImages[correctIndex].color = highlightColor;
            reviewTimer += Time.deltaTime;
        }

        if (reviewTimer >= reviewTime) {
            tranCanvas.Close();
        }
    }

    IEnumerator WaitForInstructions() {
        yield return new WaitForSeconds(instructionAudio.clip.length + 1.0f);
        timeSlider.startTimer = true;
    }

    /// <summary>
    /// Fills the three slots not used by the correct answer, removing each pick so no wrong answer
    /// is shown twice. The chosen list needs at least 3 entries. Because the removals change the
    /// serialized list itself, the removed entries stay gone for this scene.
    /// </summary>
    private void WrongAnswers() {

        List<string> list = listOfLists[questionIndex];

        // Add 3 wrong answers alongside the 1 correct one from randomly selected points in the list
        if (correctIndex != 0) {
            int index = Random.Range(0, list.Count);
            answerTexts[0].text = list[index];
            list.RemoveAt(index);
        }
        if (correctIndex != 1) {
            int index = Random.Range(0, list.Count);
            answerTexts[1].text = list[index];
            list.RemoveAt(index);
        }
        if (correctIndex != 2) {
            int index = Random.Range(0, list.Count);
            answerTexts[2].text = list[index];
            list.RemoveAt(index);
        }
        if (correctIndex != 3) {
            int index = Random.Range(0, list.Count);
            answerTexts[3].text = list[index];
            list.RemoveAt(index);
        }
    }
}
