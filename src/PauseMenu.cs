using UnityEngine;

/// <summary>
/// Escape pauses the game (time, the listener and its panel) and Escape again resumes. Lives on the
/// pause menu object that KeyBindManager keeps across scene loads.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public GameObject panel;
    private bool paused;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            paused = !paused;
            // Lanes only take input while timeScale is 1, and the game manager's music ignores
            // the listener's pause.
            Time.timeScale = paused ? 0.0f : 1.0f;
            AudioListener.pause = paused;
            panel.SetActive(paused);
        }
    }
}
