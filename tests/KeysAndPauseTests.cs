/*
 * Checks that a key chosen in the menu works in the lobby at once and after a fresh start reads
 * the saved prefs, and that Escape in a minigame freezes its timer, animations and level audio
 * while the game manager's music plays on.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KeysAndPauseTests : GameTest
{
    [Fact]
    public void AChosenKeyWorksAtOnceAndAfterARestart()
    {
        Run("press Escape", "show");
        Assert.Contains("Player01: \"Player 1 key\", (button)", output.ToString());
        // Clicking the Player01 button and then pressing K binds K for player one; Space then
        // loads the lobby, and the two second wait lets it open.
        Run("click Player01", "press K", "press Escape", "press Space", "wait 2");
        Assert.Equal("K", Find<Text>("P1 Key").text);
        // Q, player one's default key, no longer joins once K replaces it.
        Run("press Q");
        Assert.Equal(0, Find<InstructionsManager>("InstructionsManager").playersReady);
        Run("press K");
        Assert.Equal(1, Find<InstructionsManager>("InstructionsManager").playersReady);

        // A new start reads the saved file afresh.
        string copy = Path.GetTempFileName();
        File.Copy(prefsPath, copy, true);
        PlayerPrefs.path = copy;
        // Clearing the static key table keeps the earlier start's keys from carrying over, and R
        // shows that player two's untouched default comes back too.
        KeyBindManager.playerKeys.Clear();
        Host.Start(1);
        Run("press Space", "wait 2");
        File.Delete(copy);
        Assert.Equal("K", Find<Text>("P1 Key").text);
        Assert.Equal("R", Find<Text>("P2 Key").text);
    }

    [Fact]
    public void EscapePausesPlayAndInputWhileTheMusicPlaysOn()
    {
        Enter("MG05_HeavyLifting", 2);
        TimeSlider timer = LevelManager<TimeSlider>();
        AudioSource music = Game.GetComponent<AudioSource>(), instructions = LevelManager<AudioSource>();
        Run("press Escape");
        Assert.True(Named("Pause Panel").activeInHierarchy);
        float timeLeft = timer.timeLeft, musicTime = music.time, instructionsTime = instructions.time;

        // Q is ignored while paused: a second later the timer and the instructions clip have not
        // moved and the sweat animation has not started, yet the music has advanced.
        Run("press Q", "wait 1");
        Assert.Equal(timeLeft, timer.timeLeft);
        Assert.False(Find<Animator>("P1 Sweat").GetBool("Playing"));
        Assert.True(music.time > musicTime + 0.9f);
        Assert.Equal(instructionsTime, instructions.time);

        // A second Escape resumes, and the same Q now counts.
        Run("press Escape", "press Q");
        Assert.False(Named("Pause Panel").activeInHierarchy);
        Assert.True(Find<Animator>("P1 Sweat").GetBool("Playing"));
        Assert.True(timer.timeLeft < timeLeft);
        Assert.True(instructions.time > instructionsTime);
    }
}
