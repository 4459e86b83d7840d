/*
 * Sets the game manager's round and scores, closes the transition canvas as the last minigame
 * would, and checks the review: scores count up, leaders get their sprites, round one moves on to
 * round two, round three names a winner or a tie, and the session script ends at the main menu.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ReviewTests : GameTest
{
    private static void Review(int round, float p1, float p2, float p3, float p4)
    {
        Game.round = round;
        Game.p1Score = p1;
        Game.p2Score = p2;
        Game.p3Score = p3;
        Game.p4Score = p4;
        // The last minigame's close loads the review, as in a session.
        Game.nextLevel = 6;
        GameObject.FindWithTag("Transition Canvas").GetComponent<TransitionCanvas>().Close();
        Until(() => Engine.sceneName == "ScoreReview");
    }

    [Fact]
    public void AfterRoundOneTheScoresCountUpTheLeaderIdlesAndRoundTwoOpens()
    {
        Review(1, 400, 103, 0, 250);
        // Scores start at 0000 and count up over about four seconds, padded to four digits, so 103
        // shows as 0103.
        Assert.Equal("0000", Find<Text>("P1 Score").text);
        Run("wait 4");
        Assert.Equal("0400", Find<Text>("P1 Score").text);
        Assert.Equal("0250", Find<Text>("P4 Score").text);
        Assert.Equal("0103", Find<Text>("P2 Score").text);
        Run("wait 1");
        // A second later the top score, 400, shows the lead pose, while player four with 250
        // idles.
        Assert.Equal("P1_ArtieLead", Find<SpriteRenderer>("P1 Artie").sprite.name);
        Assert.Equal("P4_ArtieIdle", Find<SpriteRenderer>("P4 Artie").sprite.name);

        // After round one the review moves to the first minigame again with the Round2 clip, the
        // canvas opens on R2Open, and player one's 400 is kept in p1RoundScore.
        Until(() => Engine.sceneName != "ScoreReview");
        Assert.Equal(Game.selectedLevels[1], Engine.sceneName);
        Assert.Contains("sound: Review_Round2", output.ToString());
        Run("wait 0.02");
        Assert.True(CanvasIn("R2Open"));
        Assert.Equal(400, Game.p1RoundScore);
    }

    [Fact]
    public void AfterRoundThreeTheWinnerIsShownAndAnyKeyGoesBackToTheMainMenu()
    {
        // Player two's 900 wins: its label, the winner sprite, a background bluer than it is red,
        // its win clip, and previousWinner set to 1, one less than the player number.
        Review(3, 300, 900, 300, 600);
        Until(() => Find<ScoreManager>("ScoreManager").anim.GetCurrentAnimatorStateInfo(0).IsName("ContinueText"));
        Assert.Equal("Player2Label", Find<SpriteRenderer>("Winner Label").sprite.name);
        Assert.True(Named("Winner Artie").activeInHierarchy);
        Color background = Find<MeshRenderer>("Background").material.color;
        Assert.True(background.b > background.r);
        Assert.Contains("sound: Review_Player2Wins", output.ToString());
        Assert.Equal(1, Game.previousWinner);

        // Any key then returns to the main menu, whose title shows player two's win.
        Run("press Space", "wait 1.1");
        Assert.Equal("MainMenu", Engine.sceneName);
        Assert.Equal("Title_P2Wins", Find<Image>("Title").sprite.name);
    }

    [Fact]
    public void ASharedTopScoreShowsTheTie()
    {
        // Two scores of 900 tie: the tie label shows, the winner sprite stays hidden, and no
        // output line holds "Wins".
        Review(3, 900, 900, 300, 600);
        Until(() => Named("Winner").activeInHierarchy);
        Run("wait 0.1");
        Assert.Equal("TieGame", Find<SpriteRenderer>("Winner Label").sprite.name);
        Assert.False(Named("Winner Artie").activeInHierarchy);
        Assert.DoesNotContain("Wins", output.ToString());
    }

    [Fact]
    public void TheSessionFilePlaysThreeRoundsAndEndsAtTheMainMenuWithTheWinner()
    {
        string folder = System.AppContext.BaseDirectory;
        // Walks up from the build folder until it finds host/session.txt; replayed on a fresh
        // start, the script loads Banana Grab three times, once a round, and ends with player
        // one's title.
        while (!File.Exists(Path.Combine(folder, "host", "session.txt")))
            folder = Path.GetDirectoryName(folder);
        Host.Start(1);
        foreach (string line in File.ReadAllLines(Path.Combine(folder, "host", "session.txt")))
            Run(line);

        Assert.Equal(3, output.ToString().Split("scene: MG01_BananaGrab").Length - 1);
        Assert.Equal("MainMenu", Engine.sceneName);
        Assert.Equal("Title_P1Wins", Find<Image>("Title").sprite.name);
    }
}
