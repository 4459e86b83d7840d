/*
 * Supplies the scene builders and the helpers they share with the minigame half of this partial
 * class. Register binds each scene name to a builder that creates its objects and sets the fields
 * their scripts read. The main menu builder also makes the game manager, transition canvas and
 * pause menu prefabs and hands them to MainMenuManager. Art and Clip make named placeholders, so
 * sprite and sound names are what the host prints.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's and prefab's objects with the values their Inspector would hold; the art
/// and sounds are blank placeholders with names and clip lengths.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Player IDs in lane order; index i also picks LaneX(i) and PlayerButton(i).
    /// </summary>
    private static readonly string[] players = { "P1", "P2", "P3", "P4" };

    /// <summary>
    /// These names are what LoadScene receives, including the MainMenu that TransitionCanvas loads
    /// after round 3 and the entries of the game manager's selectedLevels.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("Instructions", Instructions);
        Engine.AddScene("MG01_BananaGrab", BananaGrab);
        Engine.AddScene("MG02_QuizShow", QuizShow);
        Engine.AddScene("MG03_QuickDraw", QuickDraw);
        Engine.AddScene("MG04_JetpackGymnastics", Jetpack);
        Engine.AddScene("MG05_HeavyLifting", HeavyLifting);
        Engine.AddScene("ScoreReview", ScoreReview);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent when one is
    /// given and world coordinates otherwise.
    /// </summary>
    private static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null, string tag = "Untagged")
    {
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// A null name gives no sprite at all, which Picture relies on for objects whose sprite is set
    /// later.
    /// </summary>
    private static Sprite Art(string name) => name == null ? null : new Sprite(name);

    private static AudioClip Clip(string name, float length) => new AudioClip(name, length);

    private static AudioSource Sound(GameObject o, AudioClip clip, bool playOnAwake)
    {
        AudioSource source = o.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = playOnAwake;
        return source;
    }

    private static Text Label(string name, string text, float x, float y, Transform parent = null)
    {
        Text label = Obj(name, x, y, 0, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static SpriteRenderer Picture(string name, string sprite, float x, float y, float z = 0, Transform parent = null)
    {
        SpriteRenderer renderer = Obj(name, x, y, z, parent).AddComponent<SpriteRenderer>();
        renderer.sprite = Art(sprite);
        return renderer;
    }

    /// <summary>
    /// Alpha 0 keeps the image invisible, and Show omits it, until something changes the colour. It
    /// sits 1 above its parent's origin.
    /// </summary>
    private static Image Hidden(string name, string sprite, Transform parent)
    {
        Image image = Obj(name, 0, 1, 0, parent).AddComponent<Image>();
        image.sprite = Art(sprite);
        image.color = new Color(1, 1, 1, 0);
        return image;
    }

    /// <summary>
    /// Player 0 gives -6, player 1 -2, player 2 2 and player 3 6.
    /// </summary>
    private static float LaneX(int i) => -6.0f + 4.0f * i;

    /// <summary>
    /// Player 0 gives "Player01" and player 3 "Player04". The same strings name the pause menu's
    /// buttons, so "click Player02" reaches player 2's button.
    /// </summary>
    private static string PlayerButton(int i) => "Player0" + (i + 1);

    /// <summary>The game manager prefab: scores, round and level order, and the music.</summary>
    private static GameObject GameManagerPrefab()
    {
        // Show and LoadNextScene find this object by the "Game Manager" tag. Its music is 90
        // seconds, plays on awake and loops.
        GameObject o = Obj("GameManager", tag: "Game Manager");
        Sound(o, Clip("Music", 90.0f), true).loop = true;
        o.AddComponent<GameManager>();
        return Engine.Prefab(o);
    }

    /// <summary>The transition canvas prefab: each opening plays, then rests in state Open; the close
    /// clip's event loads the next scene.</summary>
    private static GameObject TransitionCanvasPrefab()
    {
        GameObject o = Obj("TransitionCanvas", tag: "Transition Canvas");
        // Each trigger that TransitionCanvas sets (Open, Close and the six openings below) has a
        // matching On entry. "Opening" lasts 1 second and returns to "Open". "Close" lasts 1
        // second, fires the LoadNextScene event and rests in "Closed".
        AnimatorController controller = new AnimatorController()
            .State("Open", 0)
            .State("Opening", 1.0f, "Open").On("Open", "Opening")
            .State("Close", 1.0f, "Closed", "LoadNextScene").On("Close", "Close")
            .State("Closed", 0);
        foreach (string opening in new[] { "R1Open", "R2Open", "R3Open", "GameOpen", "Intermission", "FinalResults" })
            controller.State(opening, opening == "GameOpen" || opening == "Intermission" ? 1.0f : 2.0f, "Open").On(opening, opening);
        o.AddComponent<Animator>().runtimeAnimatorController = controller;
        o.AddComponent<TransitionCanvas>();
        return Engine.Prefab(o);
    }

    /// <summary>The pause menu prefab: a hidden panel with one button a player, each wired to choose
    /// that player's key.</summary>
    private static GameObject PauseMenuPrefab()
    {
        GameObject o = Obj("PauseMenu", tag: "Pause Menu");
        PauseMenu pauseMenu = o.AddComponent<PauseMenu>();
        KeyBindManager keyBindManager = o.AddComponent<KeyBindManager>();
        GameObject panel = Obj("Pause Panel", parent: o.transform);
        panel.AddComponent<Text>().text = "Paused: choose a player, then press their new key";
        for (int i = 0; i < 4; i++)
        {
            // Buttons stack down the panel at local y 1, 0, -1 and -2. Each calls ChooseKey on the
            // KeyBindManager with that player's button name.
            GameObject button = Obj(PlayerButton(i), 0, 1 - i, 0, panel.transform);
            button.AddComponent<Text>().text = "Player " + (i + 1) + " key";
            button.AddComponent<Button>().onClick.AddPersistentListener(keyBindManager, "ChooseKey", PlayerButton(i));
        }
        // The panel starts inactive; PauseMenu turns it on and off with Escape, so the buttons can
        // only be clicked while paused.
        panel.SetActive(false);
        pauseMenu.panel = panel;
        return Engine.Prefab(o);
    }

    private static void MainMenu()
    {
        GameObject o = Obj("MainMenuManager");
        MainMenuManager manager = o.AddComponent<MainMenuManager>();
        // The three prefabs are only built here and handed to the menu manager.
        manager.gameManagerObject = GameManagerPrefab();
        manager.tranCanvasObject = TransitionCanvasPrefab();
        manager.pauseMenuObject = PauseMenuPrefab();
        manager.audioSource = Sound(o, null, false);
        manager.titleImage = Obj("Title", 0, 2).AddComponent<Image>();
        manager.titleImage.sprite = Art("Title");
        // One victory title per player, in the same order as players.
        manager.titleSprites = new[] { Art("Title_P1Wins"), Art("Title_P2Wins"), Art("Title_P3Wins"), Art("Title_P4Wins") };
        manager.idleClipDelay = 8.0f;
        manager.idleClips = new[] { Clip("Announcer_Idle01", 2.0f), Clip("Announcer_Idle02", 2.5f), Clip("Announcer_Idle03", 2.0f) };
        Label("Prompt", "Press any key to start", 0, -3);
    }

    private static void Instructions()
    {
        GameObject o = Obj("InstructionsManager");
        // The lobby intro is 6 seconds and does not play on awake, unlike the minigames'
        // instruction clips.
        Sound(o, Clip("Lobby_Intro", 6.0f), false);
        InstructionsManager manager = o.AddComponent<InstructionsManager>();
        manager.inturruptedClips = new[] { Clip("Lobby_Interrupted01", 1.5f), Clip("Lobby_Interrupted02", 1.5f) };
        manager.letsGoClips = new[] { Clip("Lobby_LetsGo01", 1.5f), Clip("Lobby_LetsGo02", 1.5f) };
        Label("Heading", "Press your key to join", 0, 4);
        for (int i = 0; i < 4; i++)
        {
            GameObject lane = Obj(players[i] + " Lane", LaneX(i), 0);
            InstructionsPlayer player = lane.AddComponent<InstructionsPlayer>();
            player.lvlManager = manager;
            player.playerButton = PlayerButton(i);
            player.anim = lane.AddComponent<Animator>();
            // The key label starts empty, 1 below its lane; the badge sits 1 above it.
            player.controlsText = Label(players[i] + " Key", "", 0, -1, lane.transform);
            player.badgeImage = Obj(players[i] + " Badge", 0, 1, 0, lane.transform).AddComponent<Image>();
            player.badgeImage.sprite = Art(players[i] + "_Badge");
            player.thumbImage = Art("Thumb");
        }
    }

    /// <summary>A minigame's level manager object: its instruction clip (played on awake) and its
    /// timer; the manager script is added by the scene.</summary>
    private static GameObject LevelManager(string instructions, float totalTime)
    {
        // Every minigame's clip is given a length of 9 seconds; only totalTime differs, at 10 or
        // 12 seconds. The Timer slider is not parented and sits at (0, 4.5).
        GameObject o = Obj("LevelManager", tag: "Level Manager");
        Sound(o, Clip(instructions, 9.0f), true);
        TimeSlider timeSlider = o.AddComponent<TimeSlider>();
        timeSlider.totalTime = totalTime;
        timeSlider.slider = Obj("Timer", 0, 4.5f).AddComponent<Slider>();
        return o;
    }

    private static void ScoreReview()
    {
        GameObject o = Obj("ScoreManager");
        Sound(o, null, false);
        ScoreManager manager = o.AddComponent<ScoreManager>();
        manager.inTheLeadClips = new[] { Clip("Review_InTheLead01", 2.5f), Clip("Review_InTheLead02", 2.5f) };
        manager.round2Clip = Clip("Review_Round2", 1.5f);
        manager.round3Clip = Clip("Review_Round3", 1.5f);
        manager.theWinnerIsClip = Clip("Review_TheWinnerIs", 2.0f);
        manager.player01WinClips = new[] { Clip("Review_Player1Wins01", 2.0f), Clip("Review_Player1Wins02", 2.0f) };
        manager.player02WinClips = new[] { Clip("Review_Player2Wins01", 2.0f), Clip("Review_Player2Wins02", 2.0f) };
        manager.player03WinClips = new[] { Clip("Review_Player3Wins01", 2.0f), Clip("Review_Player3Wins02", 2.0f) };
        manager.player04WinClips = new[] { Clip("Review_Player4Wins01", 2.0f), Clip("Review_Player4Wins02", 2.0f) };
        manager.anim = o.AddComponent<Animator>();
        // "ShowWinner" lasts 2 seconds and moves on to "ContinueText"; its On entry connects it to
        // "Scores" through the ShowWinner parameter.
        manager.anim.runtimeAnimatorController = new AnimatorController()
            .State("Scores", 0)
            .State("ShowWinner", 2.0f, "ContinueText").On("ShowWinner", "ShowWinner", "Scores", true)
            .State("ContinueText", 0);

        manager.p1ScoreDisplay = Label("P1 Score", "", LaneX(0), 1);
        manager.p1ScoreToAddDisplay = Label("P1 To Add", "", LaneX(0), 0.5f);
        manager.p2ScoreDisplay = Label("P2 Score", "", LaneX(1), 1);
        manager.p2ScoreToAddDisplay = Label("P2 To Add", "", LaneX(1), 0.5f);
        manager.p3ScoreDisplay = Label("P3 Score", "", LaneX(2), 1);
        manager.p3ScoreToAddDisplay = Label("P3 To Add", "", LaneX(2), 0.5f);
        manager.p4ScoreDisplay = Label("P4 Score", "", LaneX(3), 1);
        manager.p4ScoreToAddDisplay = Label("P4 To Add", "", LaneX(3), 0.5f);

        // Show prints this renderer's material colour, written as "colour white" until it changes.
        manager.bgRenderer = Obj("Background", 0, 0, 5).AddComponent<MeshRenderer>();
        manager.winnerObjects = Obj("Winner", 0, 2);
        manager.artieWinner = Picture("Winner Artie", "ArtieWinner", 0, 0.5f, 0, manager.winnerObjects.transform).gameObject;
        // The winner label starts with no sprite and is later given one of the player labels or
        // the tie sprite. The whole Winner group starts inactive.
        manager.winnerLabel = Picture("Winner Label", null, 0, -0.5f, 0, manager.winnerObjects.transform);
        manager.winnerLabelTransform = manager.winnerLabel.transform;
        manager.winnerObjects.SetActive(false);
        manager.player1Label = Art("Player1Label");
        manager.player2Label = Art("Player2Label");
        manager.player3Label = Art("Player3Label");
        manager.player4Label = Art("Player4Label");
        manager.tieGameSprite = Art("TieGame");

        // Each loop of the clip sends ExitLoop, where a character whose tally is done takes its idle.
        AnimatorController artieController = new AnimatorController()
            .State("Loop", 1.0f, null, "ExitLoop")
            .State("Idle", 0).On("Idle", "Idle")
            .State("IdleLead", 0).On("IdleLead", "IdleLead");
        for (int i = 0; i < 4; i++)
        {
            GameObject artieObject = Obj(players[i] + " Artie", LaneX(i), -2);
            ScoreReviewArtie artie = artieObject.AddComponent<ScoreReviewArtie>();
            artie.scoreManager = manager;
            artie.playerID = players[i];
            artie.anim = artieObject.AddComponent<Animator>();
            artie.anim.runtimeAnimatorController = artieController;
            // Offsets of 0, 0.25, 0.5 and 0.75 for players 1 to 4, which all share one controller.
            artie.animOffset = 0.25f * i;
            artie.spriteRend = artieObject.AddComponent<SpriteRenderer>();
            artie.spriteRend.sprite = Art(players[i] + "_Artie");
            artie.idle = Art(players[i] + "_ArtieIdle");
            artie.idleLead = Art(players[i] + "_ArtieLead");
        }
    }
}
