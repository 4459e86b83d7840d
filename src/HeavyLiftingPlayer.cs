/*
 * Drives one player in the heavy-lifting minigame: each tap of the bound key adds to a lift
 * counter toward a goal of 100. Taps swap between straining and resting sprites, and the banana
 * rises at the halfway and full marks. Finishing order, read from the manager's shared playersDone
 * count, sets the placement sprite and the points sent to GameManager. A player still short of the
 * goal when time runs out gets the failed sprite and no points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeavyLiftingPlayer : MonoBehaviour
{
    private GameManager gameManager;
    private TimeSlider timeSlider;

    public HeavyLiftingManager lvlManager;
    public string playerButton;
    public string playerID;
    public SpriteRenderer artieSprite;
    public Transform bananaPosition;
    public SpriteRenderer placementSprite;
    public Animator sweatAnim;
    public Transform sweatTrans;
    public GameObject starBurst;

    public Sprite artie01;
    public Sprite artie01Strain;
    public Sprite artie02;
    public Sprite artie02Strain;
    public Sprite artie03;
    public Sprite firstPlace;
    public Sprite secondPlace;
    public Sprite thirdPlace;
    public Sprite fourthPlace;
    public Sprite failed;

    public bool playerEnabled;
    private KeyCode playerKeyCode;

    float goal;
    float current;
    float increment;

    float strainTimer;
    float strainTime;

    void Awake()
    {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        timeSlider = lvlManager.GetComponent<TimeSlider>();
        playerEnabled = true;
        artieSprite.sprite = artie01;
        bananaPosition.localPosition = new Vector3(0.08f, 2.35f, 1);
        placementSprite.sprite = null;

        strainTime = 1.5f;
    }
    void Start()
    {
        goal = 100;
        current = 0.0f;
        // Taps needed grow by round: at 10 per tap it takes 10 taps, at 8 it takes 13 (12 taps
        // reach only 96), and at 6 it takes 17.
        if (gameManager.round <= 1)
            increment = 10;
        if (gameManager.round == 2)
            increment = 8;
        if (gameManager.round == 3)
            increment = 6;

        // Round 1 blocks input for the 10 s coroutine; later rounds start enabled.
        if (gameManager.round == 1)
        {
            StartCoroutine("WaitForCountdown");
        }

        if (gameManager.round >= 2)
        {
            playerEnabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Read every frame, so a key rebound in KeyBindManager applies at once; playerButton must
        // be one of its keys, such as "Player01".
        playerKeyCode = KeyBindManager.playerKeys[playerButton];

        strainTimer += Time.deltaTime;

        // GetKeyDown counts taps, not held time, and presses are ignored whenever timeScale is
        // below 1.
        if (Input.GetKeyDown(playerKeyCode) && playerEnabled == true && Time.timeScale >= 1)
        {
            current += increment;
            strainTimer = 0.0f;

            // Set only when it is currently false; SweatAnimator.SetBoolToFalse sets the same
            // parameter back to false.
            if (sweatAnim.GetBool("Playing") == false)
                sweatAnim.SetBool("Playing", true);

            if (current < goal / 2)
                artieSprite.sprite = artie01Strain;
            if (current >= goal / 2)
                artieSprite.sprite = artie02Strain;
            if (current >= goal)
                artieSprite.sprite = artie03;
        }

        // After strainTime (1.5 s) without a tap, the sprite relaxes to the resting pose for the
        // current stage; later checks override earlier ones, so the full stage wins.
        if (strainTimer >= strainTime)
        {
            if (current < goal / 2)
                artieSprite.sprite = artie01;
            if (current >= goal / 2)
                artieSprite.sprite = artie02;
            if (current >= goal)
                artieSprite.sprite = artie03;
        }

        if (current >= goal / 2 && playerEnabled == true)
        {
            bananaPosition.localPosition = new Vector3(0.08f, 3.0f, 1);
            sweatTrans.localPosition = new Vector3(0.03f, 0.25f, -1); 
        }

        // The playerEnabled guard makes this run once per player: the new playersDone count is the
        // finishing place, worth 300, 200, 100 or 50 points.
        if (current >= goal && playerEnabled == true)
        {
            artieSprite.sprite = artie03;
            bananaPosition.localPosition = new Vector3(0.13f, 3.41f, 1);
            sweatTrans.localPosition = new Vector3(0.03f, 0.5f, -1);
            playerEnabled = false;
            lvlManager.playersDone++;

            if (lvlManager.playersDone == 1)
            {
                placementSprite.sprite = firstPlace;
                starBurst.SetActive(true);
                // Resolves to a private GameManager method, so playerID "P2" calls UpdateP2Score.
                gameManager.SendMessage("Update" + playerID + "Score", 300.0f);
            }

            else if (lvlManager.playersDone == 2)
            { 
                placementSprite.sprite = secondPlace;
                starBurst.SetActive(true);
                gameManager.SendMessage("Update" + playerID + "Score", 200.0f);
            }

            else if (lvlManager.playersDone == 3)
            {
                placementSprite.sprite = thirdPlace;
                starBurst.SetActive(true);
                gameManager.SendMessage("Update" + playerID + "Score", 100.0f);
            }

            else if (lvlManager.playersDone == 4)
            {
                placementSprite.sprite = fourthPlace;
                starBurst.SetActive(true);
                gameManager.SendMessage("Update" + playerID + "Score", 50.0f);
            }

                       
        }

        // Only players still enabled, meaning short of the goal, are marked failed, and their taps
        // stop counting from then on.
        if (timeSlider.timeLeft <= 0 && playerEnabled == true)
        {
            playerEnabled = false;
            placementSprite.sprite = failed;
        }
    }

    IEnumerator WaitForCountdown()
    {
        playerEnabled = false;
        yield return new WaitForSeconds(10);
        playerEnabled = true;
    }
}
