/*
 * Controls one player in the jetpack minigame. Holding the bound key pushes the rigidbody upward
 * on every physics step. Each contact with a trigger not tagged Environment costs one of three
 * health points. At zero health the player is disabled and counted once in the manager's
 * playersDisabled. When the shared timer runs out, remaining health sets the points sent once to
 * GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JetpackPlayer : MonoBehaviour
{
    private GameManager gameManager;
    private TimeSlider timeSlider;

    public JetpackManager lvlManager;

    public string playerButton;
    public string playerID;
    public float liftForce;
    public bool playerEnabled;
    public int health;
    /// <summary>
    /// canBeHurt allows one hit per trigger contact; scoreAdded and disabledPlayerCounted make
    /// their blocks in Update run only once.
    /// </summary>
    private bool canBeHurt;
    private bool scoreAdded;
    private bool disabledPlayerCounted;
    public float hitSpriteTimer;
    public float hitSpriteTime;
    public bool hit;

    public Rigidbody rigidBody;
    public Animator anim;
    public SpriteRenderer playerSprite;
    public SpriteRenderer fireSprite;

    [Header("Player Sprites")]
    public Sprite upSprite;
    public Sprite downSprite;
    public Sprite hitSprite;
    public Sprite disabledSprite;

    KeyCode playerKeyCode;

    void Awake()
    {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();
        timeSlider = lvlManager.GetComponent<TimeSlider>();
        rigidBody = gameObject.GetComponent<Rigidbody>();

        health = 3;
        playerEnabled = true;
        canBeHurt = true;
        scoreAdded = false;
        disabledPlayerCounted = false;
        hitSpriteTime = 1.0f;
        hit = false;
    }

    /// <summary>
    /// Round 1 disables input for the 10 s coroutine; other rounds keep the enabled state set in
    /// Awake.
    /// </summary>
    void Start()
    {
        if (gameManager.round == 1)
        {
            StartCoroutine("WaitForCountdown");
        }
    }

    void Update()
    {
        playerKeyCode = KeyBindManager.playerKeys[playerButton];

        // disabledPlayerCounted keeps playersDisabled from rising on every frame while health
        // stays at zero.
        if (health <= 0 && disabledPlayerCounted == false)
        {
            anim.SetBool("Hit", true);
            playerEnabled = false;
            lvlManager.playersDisabled++;
            disabledPlayerCounted = true;
        }

        // Health 3 earns 300, 2 earns 200 and 1 earns 100; a player at 0 gets nothing but is still
        // marked as scored.
        if (timeSlider.timeLeft <= 0 && scoreAdded == false)
        {
            if (health >= 3)
                gameManager.SendMessage("Update" + playerID + "Score", 300.0f);
            else if (health == 2)
                gameManager.SendMessage("Update" + playerID + "Score", 200.0f);
            else if (health == 1)
                gameManager.SendMessage("Update" + playerID + "Score", 100.0f);

            scoreAdded = true;
        }

        hitSpriteTimer += Time.deltaTime;

        // hit stays true for hitSpriteTime (1 s) after the latest hit and drives the Hit animator
        // bool while enabled; once disabled, the bool set above is left on.
        if (hitSpriteTimer >= hitSpriteTime)
            hit = false;

        if (hit == true && playerEnabled == true)
            anim.SetBool("Hit", true);
        else if (hit == false && playerEnabled == true)
            anim.SetBool("Hit", false);

        if (playerEnabled == false)
        {
            if (hitSpriteTimer >= hitSpriteTime)
                playerSprite.sprite = disabledSprite;

            playerSprite.color = Color.red;
        }
    }

    void FixedUpdate()
    {
        // GetKey, not GetKeyDown: force is added on every fixed step while the key is held, using
        // the key code last read in Update.
        if (Input.GetKey(playerKeyCode) && playerEnabled == true && Time.timeScale >= 1)
        {
            rigidBody.AddForce(new Vector3(0, liftForce, 0));

            if (hit == false)
                playerSprite.sprite = upSprite;
            fireSprite.enabled = true;
        }
        else
        {
            if (hit == false)
            {
                playerSprite.sprite = downSprite;
                playerSprite.color = Color.white;
            }
            fireSprite.enabled = false;
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        // Hits are ignored after gameOver and while canBeHurt is false, so staying inside one
        // trigger costs a single point.
        if (other.tag != "Environment" && canBeHurt == true && lvlManager.gameOver == false)
        {
            playerSprite.sprite = hitSprite;
            hit = true;
            hitSpriteTimer = 0.0f;
            playerSprite.color = Color.red;
            health = health - 1;
            canBeHurt = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving a trigger re-arms damage, but only while health is above zero.
        if (other.tag != "Environment" && health > 0)
        {
            canBeHurt = true;
        }
    }

    IEnumerator WaitForCountdown()
    {
        playerEnabled = false;
        yield return new WaitForSeconds(10);
        playerEnabled = true;
    }
}
