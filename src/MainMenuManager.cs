// This is the script that manages the game objects that exist throughout the length of the game
// It checks if they exist, and only creates them when they are missing to prevent them from having values reset
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    public GameObject gameManagerObject;
    public GameObject tranCanvasObject;
    public GameObject pauseMenuObject;
    public AudioSource audioSource;
    public Image titleImage;
    public Sprite[] titleSprites;
    private GameManager gameManager;
    private TransitionCanvas tranCanvas;
    private bool playerEnabled;
    public float idleClipTimer;
    public float idleClipDelay;
    public AudioClip[] idleClips;

    private void Awake() {
        // Instantiate the various game objects if they are not already in the scene
        if (GameObject.FindWithTag("Game Manager") == null) {
            Instantiate(gameManagerObject, new Vector3(0, 0, 0), Quaternion.identity);
        }
        if (GameObject.FindWithTag("Transition Canvas") == null) {
            Instantiate(tranCanvasObject, new Vector3(0, 0, 0), Quaternion.identity);
        }
        if (GameObject.FindWithTag("Pause Menu") == null) {
            Instantiate(pauseMenuObject, new Vector3(0, 0, 0), Quaternion.identity);
        }

        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        tranCanvas = GameObject.FindWithTag("Transition Canvas").GetComponent<TransitionCanvas>();

        playerEnabled = true;

        // Round 4 or later means a full session has just ended, so the title shows the previous
        // winner's sprite; previousWinner must be a valid index into titleSprites.
        if (gameManager.round >= 4) {
            titleImage.sprite = titleSprites[gameManager.previousWinner];
            tranCanvas.Open();
        }
    }

    private void Start() {
        // Runs after Awake has read round and previousWinner, so the winner screen is chosen
        // before the session values are reset.
        gameManager.Reset();
    }

    private void Update() {
        // Escape is skipped so opening the pause menu does not also start the game; playerEnabled
        // stops the transition being closed more than once.
        if (Input.anyKeyDown && Time.timeScale >= 1.0f && playerEnabled) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                return;
            }
            playerEnabled = false;
            tranCanvas.Close();
        }

        idleClipTimer += Time.deltaTime;
        if (idleClipTimer >= idleClipDelay) {
            idleClipTimer = 0.0f;
            audioSource.clip = idleClips[Random.Range(0, idleClips.Length)];
            audioSource.Play();
        }
    }
}
