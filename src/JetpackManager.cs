using UnityEngine;
using System.Collections;       // Needed for IEnumerators

public class JetpackManager : MonoBehaviour {
    private GameManager gameManager;
    private TimeSlider timeSlider;
    private TransitionCanvas tranCanvas;
    public AudioSource instructionAudio;
    public GameObject hazard;                // A prefab
    public Vector3 spawnValues;              // Values in x, y, and z used to spawn an asteroid from a set position
    public Vector3 hazardSpeed;              // 3 Values used for the speed of the asteroid each axis
    public Rigidbody leftHazardRB, rightHazardRB;       // Reference to the created asteroids rigidbody
    public float spawnTimer, spawnTime;         // Set how long before an asteroid is spawned, between a start and end value
    public bool spawn;                      // Flagged when the game has started to begin spawning asteroids
    public bool gameOver;
    public int playersDisabled;
    private Vector3 cameraTop;            // A location in camera space

    private void Awake() {

        // Get the game manager object, that stores player info, and the transition canvas, which stores the image that transitions get displayed on
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        tranCanvas = GameObject.FindWithTag("Transition Canvas").GetComponent<TransitionCanvas>();
        timeSlider = gameObject.GetComponent<TimeSlider>();

        // Depending on the current round of the session, set the speed of the asteroids and the spawn rates
        if (gameManager.round <= 1) {
            timeSlider.totalTime = 10.0f;
            spawnTime = 2.5f;
            hazardSpeed = new Vector3(4.0f, 0.0f, 0.0f);
        }
        if (gameManager.round == 2) {
            timeSlider.totalTime = 12.5f;
            spawnTime = 2.25f;
            hazardSpeed = new Vector3(4.5f, 0.0f, 0.0f);
        }
        if (gameManager.round == 3) {
            timeSlider.totalTime = 15.0f;
            spawnTime = 2.0f;
            hazardSpeed = new Vector3(5.0f, 0.0f, 0.0f);
        }

        gameOver = false;
        spawn = false;
        playersDisabled = 0;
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
            spawn = true;
        }
    }

    private void Update() {
        cameraTop = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0));     // Get the top edge of the camera in world space, every frame

        // The spawn height range is mirrored around zero, from -top to +top of the camera.
        spawnValues.y = cameraTop.y;        // Keep the y axis of the current camera as the same as the spawn max y value in case the developers change it

        // Count down for each time an asteroid will be created
        if (spawn) {
            spawnTimer += Time.deltaTime;
        }

        // Define the spawn values for the left and right asteroid, the z and y are the same as each value will travel towards each other with the same lane space
        Vector3 leftSpawnPos = new Vector3(spawnValues.x, Random.Range(-spawnValues.y, spawnValues.y), spawnValues.z);
        Vector3 rightSpawnPos = new Vector3(-spawnValues.x, Random.Range(-spawnValues.y, spawnValues.y), spawnValues.z);
        Quaternion spawnRotation = Quaternion.identity;
        
        // If the time to spawn a new hazard comes, instantiate the asteroid prefab
        if (spawnTimer >= spawnTime) {
            GameObject hazardClone1 = Instantiate(hazard, leftSpawnPos, spawnRotation);
            leftHazardRB = hazardClone1.GetComponent<Rigidbody>();
            //Set velocity towards player
            leftHazardRB.velocity = hazardSpeed;

            GameObject hazardClone2 = Instantiate(hazard, rightSpawnPos, spawnRotation);
            rightHazardRB = hazardClone2.GetComponent<Rigidbody>();
            //Set velocity towards player
            rightHazardRB.velocity = -hazardSpeed;
           
            spawnTimer = 0.0f;
        }

        // While there is some time left, do nothing, when time runs out, call the game over condition
        if (timeSlider.timeLeft <= 0.0f || playersDisabled >= 4) {
            gameOver = true;
            tranCanvas.Close();
        }
    }

    IEnumerator WaitForInstructions() {
        yield return new WaitForSeconds(instructionAudio.clip.length + 1.0f);
        timeSlider.startTimer = true;
        spawn = true;
    }
}
