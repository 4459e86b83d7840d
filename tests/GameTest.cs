using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host at its main menu with an empty PlayerPrefs file and drives it with the host's
/// own commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly string prefsPath = Path.GetTempFileName();

    protected GameTest()
    {
        PlayerPrefs.path = prefsPath;
        Host.output = output;
        Host.Start(1);
    }

    public void Dispose() => File.Delete(prefsPath);

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
    }

    /// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
    protected static void Until(Func<bool> condition, float seconds = 30.0f)
    {
        for (float t = 0; !condition(); t += Engine.frameTime)
        {
            Assert.True(t < seconds, "timed out");
            Run("wait 0.02");
        }
    }

    protected static GameManager Game => GameObject.FindWithTag("Game Manager").GetComponent<GameManager>();

    protected static T LevelManager<T>() => GameObject.FindWithTag("Level Manager").GetComponent<T>();

    protected static bool CanvasIn(string state) => GameObject.FindWithTag("Transition Canvas").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    protected static GameObject Named(string name)
    {
        foreach (GameObject o in Engine.liveObjects)
            if (o.name == name)
                return o;
        return null;
    }

    protected static T Find<T>(string name) => Named(name).GetComponent<T>();

    /// <summary>Loads a scene as the first minigame of the given round, as the session reaches it.</summary>
    protected static void Enter(string scene, int round)
    {
        Game.round = round;
        Game.nextLevel = 1;
        SceneManager.LoadScene(scene);
        Run("wait 0.02");
    }
}
