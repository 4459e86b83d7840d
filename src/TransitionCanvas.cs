using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persists across scenes and plays the transitions between them; each opening ends in the
/// animator state "Open", and the close clip's event loads the next scene.
/// </summary>
public class TransitionCanvas : MonoBehaviour
{
    private Animator anim;
    private bool closing;

    void Awake()
    {
        // Kept across scene loads like the game manager.
        DontDestroyOnLoad(gameObject);
        anim = GetComponent<Animator>();
    }

    public void Open()
    {
        PlayOpening("Open");
    }

    public void R1Open()
    {
        PlayOpening("R1Open");
    }

    public void R2Open()
    {
        PlayOpening("R2Open");
    }

    public void R3Open()
    {
        PlayOpening("R3Open");
    }

    public void GameOpen()
    {
        PlayOpening("GameOpen");
    }

    public void Intermission()
    {
        PlayOpening("Intermission");
    }

    public void FinalResults()
    {
        PlayOpening("FinalResults");
    }

    /// <summary>
    /// Finished levels call this every frame, so only the first call after an opening sets the
    /// trigger.
    /// </summary>
    public void Close()
    {
        if (closing)
            return;
        closing = true;
        anim.SetTrigger("Close");
    }

    private void PlayOpening(string trigger)
    {
        closing = false;
        anim.SetTrigger(trigger);
    }

    /// <summary>
    /// Called from the close clip's event: the next level in the session's order, or the main menu
    /// once the third round's review is over.
    /// </summary>
    public void LoadNextScene()
    {
        GameManager gameManager = GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();

        if (gameManager.round >= 4)
            SceneManager.LoadScene("MainMenu");
        else
            SceneManager.LoadScene(gameManager.selectedLevels[gameManager.nextLevel]);
    }
}
