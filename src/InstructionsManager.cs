// List of functions in this file:
//      IEnumerator StartGame();
// *Fades in the canvas object at the start of the level
// *Checks whether the game has started (all players have entered inputs)
// *Fades out the canvas object at the end of the level
using System.Collections;       // Needed for IEnumerators
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;           // Needed to access UI objects

public class InstructionsManager : MonoBehaviour {
    private GameManager gameManager;
    private TransitionCanvas tranCanvas;        // Reference to the transition canvas object in the scene
    private AudioSource audioSource;
    private bool gameStart;
    public float gameStartTimer;                        // Timers and delays for the start of the game, used if not all players have joined as we don't want the game to play forever
    private float gameStartDelay;
    public float audioSourceTimer;                      // Timers to check when the audio clip should be replaced with the correct clip after playing
    public int playersReady;
    [Header("Sounds")]
    public AudioClip[] inturruptedClips;
    public AudioClip[] letsGoClips;
    private AudioClip selectedInturrptedClip;
    private AudioClip selectedGoClip;

    private void Awake() {

        // Get the game manager object, that stores player info, and the transition canvas, which stores the image that transitions get displayed on
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        tranCanvas = GameObject.FindWithTag("Transition Canvas").GetComponent<TransitionCanvas>();

        audioSource = GetComponent<AudioSource>();

        gameStart = false;
        gameStartTimer = 0.0f;
        gameStartDelay = 10.0f;
    }

    private void Start() {

        // Increase the next level variable by 1, the game manager uses the round number so that the player's score can increase per round won
        gameManager.nextLevel += 1;

        playersReady = 0;

        // Both clips are picked once per lobby, so each array needs at least one entry or the
        // indexing throws.
        selectedGoClip = letsGoClips[Random.Range(0, letsGoClips.Length)];
        selectedInturrptedClip = inturruptedClips[Random.Range(0, inturruptedClips.Length)];

        tranCanvas.Open();
        audioSource.Play();
    }

    private void Update() {
        audioSourceTimer += Time.deltaTime;

        // The ten second fallback only counts once at least one player has joined and the intro
        // clip has finished, so an empty lobby never starts on its own.
        if (playersReady >= 1 && audioSourceTimer >= audioSource.clip.length) {
            gameStartTimer += Time.deltaTime;
        }

        // Once the intro clip ends, the "let's go" clip is queued so StartGame plays it when the
        // lobby fills or the fallback fires.
        if (playersReady < 4 && audioSourceTimer >= audioSource.clip.length) {
            audioSource.clip = selectedGoClip;
        }

        if (playersReady >= 4) {
            // If all four join while the intro is still playing, it is cut off with the
            // interrupted clip instead of waiting for it to end.
            if (audioSourceTimer < audioSource.clip.length && !gameStart) {
                audioSource.clip = selectedInturrptedClip;
            }
            if (!gameStart) {
                StartCoroutine("StartGame");
            }
        }

        if (gameStartTimer >= gameStartDelay && !gameStart) {
            StartCoroutine("StartGame");
        }
    }

    /// <summary>
    /// Sets gameStart before the first yield so Update cannot start a second copy of this coroutine
    /// on the next frame. The level closes only after the clip chosen in Update (interrupted or
    /// "let's go") has finished playing.
    /// </summary>
    IEnumerator StartGame() {
        gameStart = true;
        audioSource.Play();
        yield return new WaitForSeconds(audioSource.clip.length);
        tranCanvas.Close();
    }
}
