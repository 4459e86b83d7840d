/*
 * Plays each of the five minigames through the host's commands and checks the scores, the sprites
 * and icons each result shows, and the move to the next level. Round two is entered in each test,
 * and the quiz test also enters round one. The jetpack test holds spawning off with a large
 * spawnTime and drops a hazard itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MinigameTests : GameTest
{
    [Fact]
    public void BananaGrabScoresEachZoneTheRayCrossesAndEndsOnceAllHavePressed()
    {
        Enter("MG01_BananaGrab", 2);
        Run("wait 0.6");
        Transform p1 = Named("P1 Lane").transform, p2 = Named("P2 Lane").transform;

        // Waits until player two's lane is more than a unit off its banana, so R lands a miss,
        // then until player one's lane is within 0.1 of its banana, so Q lands a perfect worth
        // 300.
        Until(() => Math.Abs(p2.position.x - Named("P2 Banana").transform.position.x) > 1.0f);
        Run("press R");
        Until(() => Math.Abs(p1.position.x - Named("P1 Banana").transform.position.x) < 0.1f);
        float stoppedAt = p1.position.x;
        // Pressing stops player one's lane where it was, closes the hand, and places each lane's
        // icon at that lane's x.
        Run("press Q", "wait 0.5");

        Assert.Equal(300, Game.p1Score);
        Assert.Equal(0, Game.p2Score);
        Assert.Equal(stoppedAt, p1.position.x);
        Assert.Equal("ClosedHand", Find<SpriteRenderer>("P1 Hand").sprite.name);
        Assert.Equal(p1.position.x, Named("PerfectIcon(Clone)").transform.position.x);
        Assert.Equal(p2.position.x, Named("MissIcon(Clone)").transform.position.x);

        // Once P3 and P4 also press, the next level in selectedLevels loads within 2.1 seconds.
        Run("press U P", "wait 2.1");
        Assert.Equal(Game.selectedLevels[2], Engine.sceneName);
    }

    [Fact]
    public void QuizShowScoresTheMarkerOnTheRightAnswerAndNeverRepeatsAQuestion()
    {
        QuizShowManager quiz = null;
        // Each of eight pairs enters round one and then round two, and round two must get a
        // question other than the one round one just had.
        for (int i = 0; i < 8; i++)
        {
            Enter("MG02_QuizShow", 1);
            int roundOneQuestion = LevelManager<QuizShowManager>().questionIndex;
            Enter("MG02_QuizShow", 2);
            quiz = LevelManager<QuizShowManager>();
            Assert.NotEqual(roundOneQuestion, quiz.questionIndex);
        }

        Assert.Equal(quiz.correctAnswers[quiz.questionIndex], quiz.answerTexts[quiz.correctIndex].text);
        // Player one presses Q correctIndex times and must end on correctIndex, so the marker
        // starts at 0 and moves one per press; player two's one extra press leaves its marker off
        // the answer, and it scores 0.
        for (int i = 0; i < quiz.correctIndex; i++)
            Run("press Q");
        for (int i = 0; i <= quiz.correctIndex; i++)
            Run("press R");
        Assert.Equal(quiz.correctIndex, Find<QuizShowPlayer>("P1 Marker").arrayPos);

        // About ten seconds later the question closes, giving 100 to the marker on the right
        // answer and colouring that answer's image with highlightColor.
        Run("wait 10.2");
        Assert.Equal(100, Game.p1Score);
        Assert.Equal(0, Game.p2Score);
        Assert.Equal(quiz.highlightColor, quiz.answerImages[quiz.correctIndex].color);
    }

    [Fact]
    public void QuickDrawWrongPressLocksOutOnePlayerAndTheFirstRightPressWins()
    {
        Enter("MG03_QuickDraw", 2);
        QuickDrawManager draw = LevelManager<QuickDrawManager>();

        // Waits for a wrong item to show; R then locks out player two alone and shows its Lost
        // image.
        Until(() => draw.activeIndex != draw.correctIndex);
        Run("press R");
        Assert.Equal(1, draw.playersDisabled);
        Assert.True(Find<Image>("P2 Lost").color.a > 0);
        Assert.False(Find<QuickDrawPlayer>("P2 Lane").playerEnabled);
        Assert.True(Find<QuickDrawPlayer>("P3 Lane").playerEnabled);

        // When the right item shows, the first press, Q, wins 100, and player three, still
        // enabled, is shown as lost.
        Until(() => draw.activeIndex == draw.correctIndex);
        Run("press Q");
        Assert.Equal(100, Game.p1Score);
        Assert.True(Find<Image>("P1 Won").color.a > 0);
        Assert.True(Find<Image>("P3 Lost").color.a > 0);
        Assert.Equal(0.0f, Find<Image>("P1 Lost").color.a);

        // Later presses score nothing and the item stays on the right one; the canvas starts to
        // close between 0.8 and 1.0 seconds later, and the next level loads a second after that.
        Run("press R U P", "wait 0.8");
        Assert.Equal(draw.correctIndex, draw.activeIndex);
        Assert.Equal(0, Game.p2Score + Game.p3Score + Game.p4Score);
        Assert.False(CanvasIn("Close"));
        Run("wait 0.2");
        Assert.True(CanvasIn("Close"));
        Run("wait 1");
        Assert.Equal(Game.selectedLevels[2], Engine.sceneName);
    }

    [Fact]
    public void JetpackFliesFallsToTheBoundLosesHealthOnceAHitAndScoresByHealth()
    {
        Enter("MG04_JetpackGymnastics", 2);
        JetpackManager jetpack = LevelManager<JetpackManager>();
        // A large spawnTime keeps the manager from spawning hazards in this test, so only the
        // hazard created below can hit.
        jetpack.spawnTime = 1000;
        Transform p1 = Named("P1 Jetpack").transform;
        float startY = p1.position.y;

        // Holding Q for half a second lifts player one and shows its fire. After three seconds of
        // falling its centre rests one unit above the camera's lower edge plus the bottom bound's
        // offsetY, to three decimals.
        Run("hold Q 0.5");
        Assert.True(p1.position.y > startY + 0.5f);
        Assert.True(Find<SpriteRenderer>("P1 Fire").enabled);
        Run("wait 3");
        float floor = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).y + Find<JetpackBounds>("Bottom Bound").offsetY + 0.5f;
        Assert.Equal(floor, p1.position.y - 0.5f, 3);

        JetpackPlayer p2 = Find<JetpackPlayer>("P2 Jetpack");
        // A hazard dropped from two units above player two at 4 units per second leaves it with
        // health 2 after a second and a half, so a hit counts only once while the boxes overlap.
        GameObject hazard = UnityEngine.Object.Instantiate(jetpack.hazard, p2.transform.position + new Vector3(0, 2, 0), Quaternion.identity);
        hazard.GetComponent<Rigidbody>().velocity = new Vector3(0, -4, 0);
        Run("wait 1.5");
        Assert.Equal(2, p2.health);

        Find<JetpackPlayer>("P3 Jetpack").health = 1;
        // A player set to health 0 counts as disabled within 0.1 seconds; after 12.5 more seconds
        // the scores rank by health, from 300 down to 0 for the player at zero.
        Find<JetpackPlayer>("P4 Jetpack").health = 0;
        Run("wait 0.1");
        Assert.Equal(1, jetpack.playersDisabled);
        Run("wait 12.5");
        Assert.Equal(new[] { 300f, 200f, 100f, 0f }, new[] { Game.p1Score, Game.p2Score, Game.p3Score, Game.p4Score });
    }

    [Fact]
    public void HeavyLiftingPlacesByFinishOrderAndFailsAtTimeOut()
    {
        Enter("MG05_HeavyLifting", 2);
        Animator sweat = Find<Animator>("P1 Sweat");
        // One press starts the sweating state, and 0.6 seconds without a press clear Playing.
        Run("press Q");
        Assert.True(sweat.GetCurrentAnimatorStateInfo(0).IsName("Sweating"));
        Run("wait 0.6");
        Assert.False(sweat.GetBool("Playing"));

        // Players reach 13 presses in the order Q, R, U, P, Q's earlier press included, and score
        // 300, 200, 100 and 50 by place, with the fourth-place sprites shown.
        foreach (string key in new[] { "Q", "R", "U", "P" })
            for (int i = key == "Q" ? 1 : 0; i < 13; i++)
                Run("press " + key);
        Assert.Equal(new[] { 300f, 200f, 100f, 50f }, new[] { Game.p1Score, Game.p2Score, Game.p3Score, Game.p4Score });
        Assert.Equal("FourthPlace", Find<SpriteRenderer>("P4 Place").sprite.name);
        Assert.Equal("Artie03", Find<SpriteRenderer>("P4 Lifter").sprite.name);

        // Re-entered, player one stops at 12 presses and eight seconds pass: its place reads
        // Failed, and the four scores still add up to just the 650 from the first run.
        Enter("MG05_HeavyLifting", 2);
        for (int i = 0; i < 12; i++)
            Run("press Q");
        Run("wait 8");
        Assert.Equal("Failed", Find<SpriteRenderer>("P1 Place").sprite.name);
        Assert.Equal(650, Game.p1Score + Game.p2Score + Game.p3Score + Game.p4Score);
    }
}
