using UnityEngine;
using System.Collections;

/// <summary>
/// Each press is scored from the tagged colliders hit by a forward ray from the lane, so
/// overlapping Good, Great and Perfect zones stack up.
/// </summary>
public class BananaGrabPlayer : MonoBehaviour {
    private GameManager gameManager;
    private TimeSlider timeSlider;
    public BananaGrabManager lvlManager;
    public string playerButton;
    public string playerID;
    public LayerMask raycastMask;
    public float speed;
    public bool playerEnabled;
    public GameObject missIcon, goodIcon, greatIcon, perfectIcon;
    public Transform playerHand;
    public Sprite closedHand;
    public SpriteRenderer banana;
    private int rng;
    private int rating;
    private Vector3 offset;
    private Animator anim;
    private KeyCode playerKeyCode;

    private void Awake() {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        timeSlider = lvlManager.GetComponent<TimeSlider>();
        anim = gameObject.GetComponent<Animator>();      // Get the Animator module to control which player model is visible
        
        // If this is the first level of a session, the game should be slow as to introduce the player to the game mode
        if (gameManager.round <= 1) {
            speed = 1.0f;
        }

        // Two changes to the speed if the session progresses
        if (gameManager.round == 2) {
            speed = 2.0f;
        }
        if (gameManager.round == 3) {
            speed = 3.0f;
        }

        anim.SetFloat("Speed", speed);
        rating = 0;
        offset = new Vector3(0.0f, 0.25f, -2.0f);
    }

    private void Start() {

        // Show the first player model
        anim.SetInteger("Index", 0);

        if (gameManager.round == 1) {
            StartCoroutine("WaitForCountdown");
        }
        if (gameManager.round >= 2) {
            StartCoroutine("EnablePlayer");
        }
    }

    private void Update() {
        playerKeyCode = KeyBindManager.playerKeys[playerButton];

        // If the time runs out, set the animation of each player to idle and thus stop the game
        if (timeSlider.timeLeft <= 0.0f && playerEnabled) {
            playerEnabled = false;
            anim.SetFloat("Speed", 0.0f);
            Instantiate(missIcon, transform.position + offset, transform.rotation);
        }

        // Cast a ray from each player lane forward, and log all hit objects
        RaycastHit[] hits = Physics.RaycastAll(transform.position, Vector3.forward, Mathf.Infinity, raycastMask);

        // If the player presses their button, and is allowed to press, and the game isn't paused, stop their player model and check for a banana
        if (Input.GetKeyDown(playerKeyCode) && playerEnabled && Time.timeScale >= 1.0f) {
            anim.SetFloat("Speed", 0.0f);

            // Give the player a miss if their raycast is empty
            if (hits.Length == 0) {
                Instantiate(missIcon, transform.position + offset, transform.rotation);
            }

            // Check all the players raycast hits and check their tags to give the appropriate amount of score
            foreach (RaycastHit hit in hits) {
                if (hit.collider.tag == "Good") {
                    rating += 1;
                    gameManager.SendMessage("Update" + playerID + "Score", 100.0f);
                }
                if (hit.collider.tag == "Great") {
                    rating += 1;
                    gameManager.SendMessage("Update" + playerID + "Score", 100.0f);
                }
                if (hit.collider.tag == "Perfect") {
                    rating += 1;
                    gameManager.SendMessage("Update" + playerID + "Score", 100.0f);
                }
            }

            playerHand.GetComponent<SpriteRenderer>().sprite = closedHand;      // Replace the players hand with their now closed hand once they have pressed their input
            playerHand.position = new Vector3(playerHand.position.x, playerHand.position.y, -1.0f);     // Display it in front of the banana
            banana.enabled = false;         // Disable the banana so it is no longer visible

            // Spawn a response icon above the player, and set the players score accordingly
            if (rating == 1) {
                Instantiate(goodIcon, transform.position + offset, transform.rotation);
            }
            if (rating == 2) {
                Instantiate(greatIcon, transform.position + offset, transform.rotation);
            }
            if (rating == 3) {
                Instantiate(perfectIcon, transform.position + offset, transform.rotation);
            }

            playerEnabled = false;
            // The manager ends the level when this reaches 4, so each player must add to it only
            // once.
            lvlManager.playersDone += 1;    // Add this player to the players fully done with their inputs to flag as game ending
        }  
    }

    IEnumerator WaitForCountdown() {
        playerEnabled = false;
        // A fixed 10 seconds, separate from the manager's clip-length wait, before round 1 input
        // is allowed.
        yield return new WaitForSeconds(10.0f);
        playerEnabled = true;
    }

    IEnumerator EnablePlayer() {
        yield return new WaitForSeconds(0.5f);      // Slightly wait before the player can hit their input
        playerEnabled = true;
    }
}
