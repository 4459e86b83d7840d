/*
 * Drives the main menu and the lobby: which keys leave the menu, how the level list is laid out,
 * how players join, and how the lobby's clips time the move into the first minigame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAndLobbyTests : GameTest
{
    [Fact]
    public void EscapeStartsNothingAndAnyOtherKeyLoadsTheLobbyOnce()
    {
        // After just over eight idle seconds the menu plays the announcer's idle clip.
        Run("wait 8.1");
        Assert.Contains("sound: Announcer_Idle", output.ToString());

        Run("press Escape", "wait 2");
        Assert.Equal("MainMenu", Engine.sceneName);
        // Space and Return both ask for the lobby, yet the output shows the scene loaded once.
        Run("press Escape", "press Space", "press Return", "wait 2.5");
        Assert.Equal("Instructions", Engine.sceneName);
        Assert.Single(output.ToString().Split('\n'), line => line == "scene: Instructions");
    }

    [Fact]
    public void ResetPutsTheLobbyFirstTheReviewLastAndEachMinigameOnce()
    {
        // selectedLevels holds the lobby at 0, the review at 6, and the five minigames between
        // them in an order checked here only as a set.
        string[] levels = Game.selectedLevels;
        Assert.Equal("Instructions", levels[0]);
        Assert.Equal("ScoreReview", levels[6]);
        Assert.Equal(new[] { "MG01_BananaGrab", "MG02_QuizShow", "MG03_QuickDraw", "MG04_JetpackGymnastics", "MG05_HeavyLifting" },
            levels.Skip(1).Take(5).OrderBy(name => name));
    }

    [Fact]
    public void FourPlayersJoiningStartTheFirstMinigameAfterTheInterruptedClip()
    {
        Run("press Space", "wait 2");
        Assert.Equal(new[] { "Q", "R", "U", "P" }, new[] { "P1", "P2", "P3", "P4" }.Select(p => Find<Text>(p + " Key").text));
        // A mouse button bound while the lobby is open shows by its readable name within one
        // frame; R is then restored so all four players can join.
        KeyBindManager.playerKeys["Player02"] = KeyCode.Mouse1;
        Run("wait 0.02");
        Assert.Equal("Right Mouse", Find<Text>("P2 Key").text);
        KeyBindManager.playerKeys["Player02"] = KeyCode.R;

        // Four joins cut the lobby clip short and give player one the thumb badge; two seconds
        // later the lobby is still open, and one second after that the first chosen minigame has
        // loaded.
        Run("press Q R U P");
        Assert.Contains("sound: Lobby_Interrupted", output.ToString());
        Assert.Equal("Thumb", Find<Image>("P1 Badge").sprite.name);
        Run("wait 2");
        Assert.Equal("Instructions", Engine.sceneName);
        Run("wait 1");
        Assert.Equal(Game.selectedLevels[1], Engine.sceneName);
    }

    [Fact]
    public void OnePlayerStartsTheLobbyTenSecondsAfterTheIntroAndJoinsOnce()
    {
        Run("press Space", "wait 2", "press Q", "press Q");
        Assert.Equal(1, Find<InstructionsManager>("InstructionsManager").playersReady);

        // The six second intro, then ten seconds, then the "let's go" clip and the close.
        Run("wait 14.5");
        // At 14.5 seconds after joining the clip has not played; a second later it has, while the
        // lobby is still the scene.
        Assert.DoesNotContain("sound: Lobby_LetsGo", output.ToString());
        Run("wait 1");
        Assert.Equal("Instructions", Engine.sceneName);
        Assert.Contains("sound: Lobby_LetsGo", output.ToString());
        Run("wait 2");
        Assert.Equal(Game.selectedLevels[1], Engine.sceneName);
    }
}
