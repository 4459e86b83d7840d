/*
 * Holds match state that survives scene loads: each player's running total, a snapshot of that
 * total from the last score review, the round and level counters, and the seven-slot level order.
 * Reset starts a match, minigame player scripts add points through the UpdateP*Score methods, and
 * ScoreManager reads and advances the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Running totals, raised only through the UpdateP*Score methods below and zeroed by Reset.
    /// </summary>
    public float p1Score;
    public float p2Score;
    public float p3Score;
    public float p4Score;

    /// <summary>
    /// Totals as they stood at the previous score review; ScoreManager shows the difference from
    /// the running total as this round's gain.
    /// </summary>
    public float p1RoundScore;
    public float p2RoundScore;
    public float p3RoundScore;
    public float p4RoundScore;

    public int round;
    public int nextLevel;
    /// <summary>
    /// Zero-based index of the sole leader at the final review; a tie leaves it unchanged.
    /// </summary>
    public int previousWinner;
    private int index;

    /// <summary>
    /// Slot 0 and slot 6 hold fixed names; Reset fills slots 1 to 5 with the five level names in
    /// random order.
    /// </summary>
    public string[] selectedLevels = new string[7];

    public List<string> levelsList = new List<string>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        previousWinner = 0;

        // The AudioSource keeps playing while AudioListener.pause is set.
        gameObject.GetComponent<AudioSource>().ignoreListenerPause = true;
    }

    /// <summary>
    /// Private, but reached by name through SendMessage("Update" + playerID + "Score"), so a
    /// playerID of "P1" lands here and renaming any of these four methods breaks that lookup.
    /// </summary>
    void UpdateP1Score(float score)
    {
        p1Score += score;
    }

    void UpdateP2Score(float score)
    {
        p2Score += score;
    }

    void UpdateP3Score(float score)
    {
        p3Score += score;
    }

    void UpdateP4Score(float score)
    {
        p4Score += score;
    }

    public void Reset()
    {
        levelsList = new List<string>();

        levelsList.Add("MG01_BananaGrab");
        levelsList.Add("MG02_QuizShow");
        levelsList.Add("MG03_QuickDraw");
        levelsList.Add("MG04_JetpackGymnastics");
        levelsList.Add("MG05_HeavyLifting");

        p1Score = 0;
        p1RoundScore = 0;
        p2Score = 0;
        p2RoundScore = 0;
        p3Score = 0;
        p3RoundScore = 0;
        p4Score = 0;
        p4RoundScore = 0;
        round = 1;
        nextLevel = 0;

        selectedLevels[0] = "Instructions";

        // Picks without replacement: each name is removed once chosen, so the range shrinks 5, 4,
        // 3, 2, 1 and every level appears exactly once.
        index = Random.Range(0, levelsList.Count);
        selectedLevels[1] = levelsList[index];
        levelsList.RemoveAt(index);

        index = Random.Range(0, levelsList.Count);
        selectedLevels[2] = levelsList[index];
        levelsList.RemoveAt(index);

        index = Random.Range(0, levelsList.Count);
        selectedLevels[3] = levelsList[index];
        levelsList.RemoveAt(index);

        index = Random.Range(0, levelsList.Count);
        selectedLevels[4] = levelsList[index];
        levelsList.RemoveAt(index);

        index = Random.Range(0, levelsList.Count);
        selectedLevels[5] = levelsList[index];
        levelsList.RemoveAt(index);

        selectedLevels[6] = "ScoreReview";
    }
}
