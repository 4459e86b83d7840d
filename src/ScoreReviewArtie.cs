/*
 * Animates one player's character in the score review. It watches ScoreManager's count-up for its
 * playerID ("P1" to "P4") and sets talleyDone once that display reaches the player's total; the
 * flag is never cleared here. ExitLoop then switches the animator and sprite to a leading idle if
 * the player strictly beats all three others, or to the plain idle otherwise.
 */
using UnityEngine;

public class ScoreReviewArtie : MonoBehaviour
{
    public ScoreManager scoreManager;
    public string playerID;
    public Animator anim;
    public float animOffset;

    public SpriteRenderer spriteRend;
    public Sprite idleLead;
    public Sprite idle;

    public bool talleyDone;

    private GameManager gameManager;

    void Awake()
    {
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();

        // Passes this instance's offset to the animator's CycleOffset parameter.
        anim.SetFloat("CycleOffset", animOffset);
        talleyDone = false;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // playerID must match one of these four strings exactly; any other value never sets
        // talleyDone.
        if (playerID == "P1" && scoreManager.p1StartingScore >= gameManager.p1Score)
        {
            talleyDone = true;
        }
        if (playerID == "P2" && scoreManager.p2StartingScore >= gameManager.p2Score)
        {
            talleyDone = true;
        }
        if (playerID == "P3" && scoreManager.p3StartingScore >= gameManager.p3Score)
        {
            talleyDone = true;
        }
        if (playerID == "P4" && scoreManager.p4StartingScore >= gameManager.p4Score)
        {
            talleyDone = true;
        }
    }

    /// <summary>
    /// Does nothing until talleyDone is set, so calls made during the count-up are ignored.
    /// </summary>
    public void ExitLoop()
    {
        if (talleyDone == true)
        {
            if (playerID == "P1")
            {
                // The comparison is strict, so ties fall to Idle: with totals 500, 500, 300 and
                // 200, players 1 and 2 both get Idle.
                if (gameManager.p1Score > gameManager.p2Score &&
                    gameManager.p1Score > gameManager.p3Score &&
                    gameManager.p1Score > gameManager.p4Score)
                {
                    anim.SetTrigger("IdleLead");
                    spriteRend.sprite = idleLead;
                }
                else
                {
                    anim.SetTrigger("Idle");
                    spriteRend.sprite = idle;
                }
                    
            }

            if (playerID == "P2")
            {
                if (gameManager.p2Score > gameManager.p1Score &&
                    gameManager.p2Score > gameManager.p3Score &&
                    gameManager.p2Score > gameManager.p4Score)
                {
                    anim.SetTrigger("IdleLead");
                    spriteRend.sprite = idleLead;
                }
                else
                {
                    anim.SetTrigger("Idle");
                    spriteRend.sprite = idle;
                }
                    
            }
            if (playerID == "P3")
            {
                if (gameManager.p3Score > gameManager.p1Score &&
                 gameManager.p3Score > gameManager.p2Score &&
                 gameManager.p3Score > gameManager.p4Score)
                {
                    anim.SetTrigger("IdleLead");
                    spriteRend.sprite = idleLead;
                }
                else
                {
                    anim.SetTrigger("Idle");
                    spriteRend.sprite = idle;
                }
                    
            }
            if (playerID == "P4")
            {
                if (gameManager.p4Score > gameManager.p1Score &&
                 gameManager.p4Score > gameManager.p2Score &&
                 gameManager.p4Score > gameManager.p3Score)
                {
                    anim.SetTrigger("IdleLead");
                    spriteRend.sprite = idleLead;
                }
                else
                {
                    anim.SetTrigger("Idle");
                    spriteRend.sprite = idle;
                }
                    
            }
        }
    }
}
