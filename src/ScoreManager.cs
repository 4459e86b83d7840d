/*
 * Runs the score review scene shown after each round. On load it advances GameManager's round and
 * sets its level counter to 1. While the transition canvas is Open, it counts each player's
 * displayed score up from the previous review's total to the current total. After all four finish,
 * rounds before the last snapshot the totals, swap to a round clip and close once that clip ends.
 * At the final review (round 4) it instead reveals the sole leader or a tie, and a key press in
 * the ContinueText state closes it. ScoreReviewArtie reads the displayed scores kept here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    private GameManager gameManager;
    private TransitionCanvas tranCanvas;
    private Animator tranAnim;

    private AudioSource audioSource;
    /// <summary>
    /// transitionStarted keeps StartNextRound from starting more than once; openingAudioPlayed does
    /// the same for the opening clip.
    /// </summary>
    private bool transitionStarted;
    private bool openingAudioPlayed;
    public float[] playerScores;
    public float highestScore;
    /// <summary>
    /// How many players share the highest total; any value above 1 means a tie.
    /// </summary>
    public int scoresMatchingHighest;

    [Header("Score Review Sounds")]
    public AudioClip[] inTheLeadClips;
    public AudioClip round2Clip;
    public AudioClip round3Clip;
    public AudioClip theWinnerIsClip;
    public AudioClip[] player01WinClips;
    public AudioClip[] player02WinClips;
    public AudioClip[] player03WinClips;
    public AudioClip[] player04WinClips;

    [Header("Score System Animator")]
    public Animator anim;

    [Header("Score Talley Variables")]
    public float talleyDelay;
    public float talleyTimer;
    public int talliedScores;

    [Header("Delay Timers")]
    public float winnerRevealTimer;
    public float winnerRevealDelay;
    public float scoreReviewTimer;
    public float scoreReviewTime;

    [Header("Background Mesh Renderer")]
    public MeshRenderer bgRenderer;

    [Header("Winner Objects")]
    public GameObject winnerObjects;
    public GameObject artieWinner;
    public Transform winnerLabelTransform;
    public SpriteRenderer winnerLabel;
    public Sprite player1Label;
    public Sprite player2Label;
    public Sprite player3Label;
    public Sprite player4Label;
    public Sprite tieGameSprite;

    [Header("Player 01 Variables")]
    public float p1StartingScore;
    public float p1ScoreToAdd;
    public UnityEngine.UI.Text p1ScoreDisplay;
    public UnityEngine.UI.Text p1ScoreToAddDisplay;
    public bool p1Tallied;
    bool p1WinClipSelected;
    /// <summary>
    /// Channels are written on a 0–255 scale and divided by 255, because Color takes values from 0
    /// to 1.
    /// </summary>
    Color p1Color = new Color(148.0f/ 255.0f, 46.0f / 255.0f, 46.0f / 255.0f);

    [Header("Player 02 Variables")]
    public float p2StartingScore;
    public float p2ScoreToAdd;
    public UnityEngine.UI.Text p2ScoreDisplay;
    public UnityEngine.UI.Text p2ScoreToAddDisplay;
    public bool p2Tallied;
    bool p2WinClipSelected;
    Color p2Color = new Color(46.0f / 255.0f, 93.0f / 255.0f, 148.0f / 255.0f);

    [Header("Player 03 Variables")]
    public float p3StartingScore;
    public float p3ScoreToAdd;
    public UnityEngine.UI.Text p3ScoreDisplay;
    public UnityEngine.UI.Text p3ScoreToAddDisplay;
    public bool p3Tallied;
    bool p3WinClipSelected;
    Color p3Color = new Color(46.0f / 255.0f, 148.0f / 255.0f, 52.0f / 255.0f);

    [Header("Player 04 Variables")]
    public float p4StartingScore;
    public float p4ScoreToAdd;
    public UnityEngine.UI.Text p4ScoreDisplay;
    public UnityEngine.UI.Text p4ScoreToAddDisplay;
    public bool p4Tallied;
    bool p4WinClipSelected;
    Color p4Color = new Color(143.0f / 255.0f, 148.0f / 255.0f, 46.0f / 255.0f);

    [Header("Score Display Increment")]
    public float scoreDisplayIncrement = 5;

    void Awake()
    {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        tranCanvas = GameObject.FindWithTag("Transition Canvas").GetComponent<TransitionCanvas>();
        tranAnim = GameObject.FindWithTag("Transition Canvas").GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        // Resetting to 1 lets the next minigame's own increment reach 2, which selects its round
        // opening.
        gameManager.nextLevel = 1;
        // The round starts at 1 in Reset; the review after the third round raises it to 4, the
        // final results.
        gameManager.round++;

        talleyTimer = 0.0f;
        talleyDelay = 1.5f;

        winnerRevealTimer = 0.0f;
        winnerRevealDelay = 2.0f;

        scoreReviewTimer = 0.0f;
        scoreReviewTime = 3.5f;

        p1Tallied = false;
        p1WinClipSelected = false;
        p2Tallied = false;
        p2WinClipSelected = false;
        p3Tallied = false;
        p3WinClipSelected = false;
        p4Tallied = false;
        p4WinClipSelected = false;
        talliedScores = 0;

        // The clip is picked by the new round: the lead clips for 2 and 3, and the winner clip for
        // 4.
        if (gameManager.round == 2)
        {
            audioSource.clip = inTheLeadClips[0];
        }
        if (gameManager.round == 3)
        {
            audioSource.clip = inTheLeadClips[1];
        }
        if (gameManager.round == 4)
        {
            audioSource.clip = theWinnerIsClip;
        }

        scoresMatchingHighest = 0;
    }
    // Start is called before the first frame update
    void Start()
    {
        //working starting score 
        p1StartingScore = gameManager.p1RoundScore;
        // Example: a round score of 400 and a total of 650 show "0400" with 250 to add.
        p1ScoreToAdd = gameManager.p1Score - gameManager.p1RoundScore;

        p2StartingScore = gameManager.p2RoundScore;
        p2ScoreToAdd = gameManager.p2Score - gameManager.p2RoundScore;

        p3StartingScore = gameManager.p3RoundScore;
        p3ScoreToAdd = gameManager.p3Score - gameManager.p3RoundScore;

        p4StartingScore = gameManager.p4RoundScore;
        p4ScoreToAdd = gameManager.p4Score - gameManager.p4RoundScore;

        p1ScoreDisplay.text = p1StartingScore.ToString("0000");
        p1ScoreToAddDisplay.text = p1ScoreToAdd.ToString();

        p2ScoreDisplay.text = p2StartingScore.ToString("0000");
        p2ScoreToAddDisplay.text = p2ScoreToAdd.ToString();

        p3ScoreDisplay.text = p3StartingScore.ToString("0000");
        p3ScoreToAddDisplay.text = p3ScoreToAdd.ToString();

        p4ScoreDisplay.text = p4StartingScore.ToString("0000");
        p4ScoreToAddDisplay.text = p4ScoreToAdd.ToString();

        // Rounds 2 and 3 open as an intermission, and round 4 or later as final results.
        if (gameManager.round == 2)
            tranCanvas.Intermission();

        if (gameManager.round == 3)
            tranCanvas.Intermission();

        if (gameManager.round >= 4)
            tranCanvas.FinalResults();


        //Figure out who the highest scoring player is for determining display for tie game
        playerScores = new float[4];
        playerScores[0] = gameManager.p1Score;
        playerScores[1] = gameManager.p2Score;
        playerScores[2] = gameManager.p3Score;
        playerScores[3] = gameManager.p4Score;

        // Ties are counted below: totals 500, 500, 300 and 200 give a highest score of 500 and a
        // count of 2.
        highestScore = Mathf.Max(gameManager.p1Score, gameManager.p2Score, gameManager.p3Score, gameManager.p4Score);

        foreach (float x in playerScores)
        {
            if (x == highestScore)
                scoresMatchingHighest++;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        talleyTimer += Time.deltaTime;

        // Nothing is tallied until the transition canvas's base layer is in its Open state.
        if (tranAnim.GetCurrentAnimatorStateInfo(0).IsName("Open"))
        {
            if (openingAudioPlayed == false)
            {
                audioSource.Play();
                openingAudioPlayed = true;
            }

            // The display climbs 5 per frame and stops at the total, so 1003 ends on 1003.
            if (p1StartingScore < gameManager.p1Score)
            {
                p1StartingScore = Mathf.Min(p1StartingScore + scoreDisplayIncrement, gameManager.p1Score);
                p1ScoreDisplay.text = p1StartingScore.ToString("0000");
            }
            // Each player enters talliedScores once, when its display reaches the total; a player
            // with no gain counts on the first Open frame.
            if (p1StartingScore >= gameManager.p1Score && p1Tallied == false)
            {
                talliedScores++;
                p1Tallied = true;
            }

            if (p2StartingScore < gameManager.p2Score)
            {
                p2StartingScore = Mathf.Min(p2StartingScore + scoreDisplayIncrement, gameManager.p2Score);
                p2ScoreDisplay.text = p2StartingScore.ToString("0000");
            }
            if (p2StartingScore >= gameManager.p2Score && p2Tallied == false)
            {
                talliedScores++;
                p2Tallied = true;
            }

            if (p3StartingScore < gameManager.p3Score)
            {
                p3StartingScore = Mathf.Min(p3StartingScore + scoreDisplayIncrement, gameManager.p3Score);
                p3ScoreDisplay.text = p3StartingScore.ToString("0000");
            }
            if (p3StartingScore >= gameManager.p3Score && p3Tallied == false)
            {
                talliedScores++;
                p3Tallied = true;
            }

            if (p4StartingScore < gameManager.p4Score)
            {
                p4StartingScore = Mathf.Min(p4StartingScore + scoreDisplayIncrement, gameManager.p4Score);
                p4ScoreDisplay.text = p4StartingScore.ToString("0000");
            }
            if (p4StartingScore >= gameManager.p4Score && p4Tallied == false)
            {
                talliedScores++;
                p4Tallied = true;
            }

            // winnerRevealTimer advances only in the Open state and only after all four players
            // are tallied.
            if (talliedScores >= 4)
            {
                winnerRevealTimer += Time.deltaTime;
            }
        }

        // Only the final review picks a winner; once the 2 s delay passes, this block runs on
        // every frame.
        if (winnerRevealTimer >= winnerRevealDelay && gameManager.round == 4)
        {
            winnerObjects.SetActive(true);

            // A sole leader needs a count of 1, so at most one of these four branches matches.
            if (gameManager.p1Score == highestScore && scoresMatchingHighest == 1)
            {
                winnerLabel.sprite = player1Label;
                // Moves the background a Time.deltaTime fraction closer to the winner's colour on
                // each frame.
                bgRenderer.material.color = Color.Lerp(bgRenderer.material.color, p1Color, Time.deltaTime);
                gameManager.previousWinner = 0;
                // The flag makes the random win clip be chosen and played once rather than on
                // every frame.
                if (p1WinClipSelected == false)
                {
                    audioSource.clip = player01WinClips[Random.Range(0, player01WinClips.Length)];
                    audioSource.Play();
                    p1WinClipSelected = true;
                }
                    
            }
            if (gameManager.p2Score == highestScore && scoresMatchingHighest == 1)
            {
                winnerLabel.sprite = player2Label;
                bgRenderer.material.color = Color.Lerp(bgRenderer.material.color, p2Color, Time.deltaTime);
                gameManager.previousWinner = 1;
                if (p2WinClipSelected == false)
                {
                    audioSource.clip = player02WinClips[Random.Range(0, player02WinClips.Length)];
                    audioSource.Play();
                    p2WinClipSelected = true;
                }
            }
            if (gameManager.p3Score == highestScore && scoresMatchingHighest == 1)
            {
                winnerLabel.sprite = player3Label;
                bgRenderer.material.color = Color.Lerp(bgRenderer.material.color, p3Color, Time.deltaTime);
                gameManager.previousWinner = 2;
                if (p3WinClipSelected == false)
                {
                    audioSource.clip = player03WinClips[Random.Range(0, player03WinClips.Length)];
                    audioSource.Play();
                    p3WinClipSelected = true;
                }
                    
            }
            if (gameManager.p4Score == highestScore && scoresMatchingHighest == 1)
            {
                winnerLabel.sprite = player4Label;
                bgRenderer.material.color = Color.Lerp(bgRenderer.material.color, p4Color, Time.deltaTime);
                gameManager.previousWinner = 3;
                if (p4WinClipSelected == false)
                {
                    audioSource.clip = player04WinClips[Random.Range(0, player04WinClips.Length)];
                    audioSource.Play();
                    p4WinClipSelected = true;
                }
                    
            }
            // On a tie the winner character is hidden, the label moves to y -0.27 and shows the
            // tie sprite, and previousWinner keeps its old value.
            if (scoresMatchingHighest > 1)
            {
                artieWinner.SetActive(false);
                winnerLabelTransform.localPosition = new Vector3(winnerLabelTransform.localPosition.x, -.27f, winnerLabelTransform.localPosition.z);
                winnerLabel.sprite = tieGameSprite;
            }


            anim.SetBool("ShowWinner", true);
        }

        // In rounds before the last, copying totals into the round scores makes the next review
        // start its displays from here.
        if (gameManager.round != 4 && talliedScores >= 4)
        {
            scoreReviewTimer += Time.deltaTime;

            gameManager.p1RoundScore = gameManager.p1Score;
            gameManager.p2RoundScore = gameManager.p2Score;
            gameManager.p3RoundScore = gameManager.p3Score;
            gameManager.p4RoundScore = gameManager.p4Score;

            // Once the lead clip stops, the round clip is loaded but not played; StartNextRound
            // plays it.
            if (audioSource.isPlaying == false)
            {
                if (gameManager.round == 2)
                    audioSource.clip = round2Clip;

                if (gameManager.round == 3)
                    audioSource.clip = round3Clip;
            }

            // After scoreReviewTime (3.5 s), the round clip plays and the scene closes when it
            // ends.
            if (scoreReviewTimer >= scoreReviewTime && transitionStarted == false)
                StartCoroutine("StartNextRound");
        }

        // When the score animator reaches ContinueText, any key press closes the scene.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("ContinueText"))
        {
            if (Input.anyKeyDown)
            {
                tranCanvas.Close();
            }
        }
        
    }

    /// <summary>
    /// Waits the full clip length, so the transition closes only after the announcement has played.
    /// </summary>
    IEnumerator StartNextRound()
    {
        transitionStarted = true;
        audioSource.Play();
        yield return new WaitForSeconds(audioSource.clip.length);
        tranCanvas.Close();
    }
}
