/*
 * Builds the objects of the five minigame scenes that Register maps to scene names. Each builder
 * starts from LevelManager, which makes the tagged object with the instruction clip and a
 * TimeSlider. It then adds that game's manager script and points instructionAudio at the
 * AudioSource already on the object. A loop of four then makes one object per player, wired to the
 * manager, to its button name from PlayerButton and to its ID from players. Positions come from
 * LaneX or fixed layouts, and sprites are named placeholders from Art, so Show can print them by
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The five minigame scenes, with the values their Inspector would hold.
/// </summary>
public static partial class Scenes
{
    /// <summary>The layer of the Good, Great and Perfect zones that the lanes' rays look for.</summary>
    private const int bananaLayer = 8;

    /// <summary>
    /// Makes a sprite object at the origin and returns what Engine.Prefab gives back for it;
    /// BananaGrab builds each of its four icons once and hands the same objects to all four lanes.
    /// </summary>
    private static GameObject Icon(string name, string sprite) => Engine.Prefab(Picture(name, sprite, 0, 0).gameObject);

    /// <summary>
    /// One scoring zone: a box collider at (x, 0, 2), width along x, 1 high and 0.5 deep, tagged
    /// with the zone's name so a hit can be told apart.
    /// </summary>
    private static void Zone(string name, string tag, float x, float width)
    {
        GameObject zone = Obj(name, x, 0, 2, tag: tag);
        // A lane's raycastMask is 1 << bananaLayer, that is 256. A zone left on another layer
        // would never be hit by that lane's rays.
        zone.layer = bananaLayer;
        zone.AddComponent<BoxCollider>().size = new Vector3(width, 1, 0.5f);
    }

    private static void BananaGrab()
    {
        // The 10.0f becomes the TimeSlider's totalTime, so the round's countdown lasts 10 seconds.
        GameObject managerObject = LevelManager("BananaGrab_Instructions", 10.0f);
        BananaGrabManager manager = managerObject.AddComponent<BananaGrabManager>();
        // LevelManager adds only one AudioSource, the one holding the instruction clip, so
        // GetComponent finds that one.
        manager.instructionAudio = managerObject.GetComponent<AudioSource>();
        GameObject missIcon = Icon("MissIcon", "Miss"), goodIcon = Icon("GoodIcon", "Good");
        GameObject greatIcon = Icon("GreatIcon", "Great"), perfectIcon = Icon("PerfectIcon", "Perfect");

        for (int i = 0; i < 4; i++)
        {
            // LaneX gives -6, -2, 2 and 6 for players 0 to 3, so lanes are 4 apart.
            float x = LaneX(i);
            // The lane's clip swings it (and its hand) across its banana, at the pace of Speed.
            GameObject lane = Obj(players[i] + " Lane", x - 2, 0);
            // One state, "Swing", lasting 2 seconds at speed 1; the Speed parameter scales that
            // pace.
            AnimatorController swing = new AnimatorController().State("Swing", 2.0f);
            swing.states[0].speedParameter = "Speed";
            swing.states[0].swing = true;
            // For lane 0 (x = -6) the swing runs from -8 to -4, so it crosses its own banana and
            // zones at -6 and stays clear of lane 1's span of -4 to 0.
            swing.states[0].swingFrom = new Vector3(x - 2, 0, 0);
            swing.states[0].swingTo = new Vector3(x + 2, 0, 0);
            lane.AddComponent<Animator>().runtimeAnimatorController = swing;

            BananaGrabPlayer player = lane.AddComponent<BananaGrabPlayer>();
            player.lvlManager = manager;
            player.playerButton = PlayerButton(i);
            player.playerID = players[i];
            player.raycastMask = 1 << bananaLayer;
            player.missIcon = missIcon;
            player.goodIcon = goodIcon;
            player.greatIcon = greatIcon;
            player.perfectIcon = perfectIcon;
            // The hand is a child of the lane at local (0, 0.5), so it follows the lane's swing
            // without an animator of its own.
            player.playerHand = Picture(players[i] + " Hand", "OpenHand", 0, 0.5f, 0, lane.transform).transform;
            player.closedHand = Art("ClosedHand");
            // The banana sits at the lane's centre x, the same x as its three zones, with z 0.5.
            player.banana = Picture(players[i] + " Banana", "Banana", x, 0, 0.5f);

            // The three zones share the lane's centre and nest inside each other. Good spans x ±
            // 0.8, Great ± 0.4 and Perfect ± 0.15, so a point inside Perfect also lies inside the
            // other two.
            Zone(players[i] + " Good", "Good", x, 1.6f);
            Zone(players[i] + " Great", "Great", x, 0.8f);
            Zone(players[i] + " Perfect", "Perfect", x, 0.3f);
        }
    }

    private static void QuizShow()
    {
        // QuizShow's countdown is 12 seconds, longer than the other minigames' 10.
        GameObject managerObject = LevelManager("QuizShow_Instructions", 12.0f);
        QuizShowManager manager = managerObject.AddComponent<QuizShowManager>();
        manager.instructionAudio = managerObject.GetComponent<AudioSource>();
        manager.questionText = Label("Question", "", 0, 150);
        manager.answerTexts = new Text[4];
        manager.answerImages = new Image[4];
        for (int k = 0; k < 4; k++)
        {
            // Answer panels sit at x -300, -100, 100 and 300, all at y -150; "ABCD"[k] supplies
            // the letter for the name.
            GameObject answer = Obj("Answer " + "ABCD"[k], -300 + 200 * k, -150);
            manager.answerImages[k] = answer.AddComponent<Image>();
            manager.answerImages[k].sprite = Art("AnswerPanel");
            // Each answer text is a child at the panel's local origin, so it moves with its panel.
            manager.answerTexts[k] = Label("Answer " + "ABCD"[k] + " Text", "", 0, 0, answer.transform);
        }
        // questions and correctAnswers pair up by index, and q1WrongAnswers to q4WrongAnswers
        // follow the same order. Reordering one array without the others would attach answers to
        // the wrong question.
        manager.questions = new[] { "How many legs does a spider have?", "Which planet is called the Red Planet?", "How many minutes are in an hour?", "What do bees make?" };
        manager.correctAnswers = new[] { "Eight", "Mars", "Sixty", "Honey" };
        manager.q1WrongAnswers = new List<string> { "Six", "Four", "Ten", "Twelve" };
        manager.q2WrongAnswers = new List<string> { "Venus", "Jupiter", "Saturn", "Mercury" };
        manager.q3WrongAnswers = new List<string> { "Thirty", "Hundred", "Forty", "Ninety" };
        manager.q4WrongAnswers = new List<string> { "Milk", "Silk", "Wax paper", "Jam" };
        manager.highlightColor = new Color(1.0f, 0.85f, 0.2f);

        for (int i = 0; i < 4; i++)
        {
            // Built with new GameObject instead of Obj, so no tag is set and no position is placed
            // here. The RectTransform is added before the Image.
            GameObject marker = new GameObject(players[i] + " Marker");
            marker.AddComponent<RectTransform>();
            marker.AddComponent<Image>().sprite = Art(players[i] + "_Marker");
            QuizShowPlayer player = marker.AddComponent<QuizShowPlayer>();
            player.lvlManager = manager;
            player.playerButton = PlayerButton(i);
            player.playerID = players[i];
            // Marker i for answer k sits at x = -360 + 200k + 40i, which is 60, 20, 20 and 60
            // units left or right of that panel's centre (-300 + 200k), at y -90 just above it.
            // The loop writes into playerPositions without creating it, so the array must already
            // hold four slots.
            for (int k = 0; k < 4; k++)
                player.playerPositions[k] = new Vector3(-360 + 200 * k + 40 * i, -90, 0);
        }
    }

    private static void QuickDraw()
    {
        GameObject managerObject = LevelManager("QuickDraw_Instructions", 10.0f);
        QuickDrawManager manager = managerObject.AddComponent<QuickDrawManager>();
        manager.instructionAudio = managerObject.GetComponent<AudioSource>();
        // The fruit names double as sprite names and as object-name suffixes.
        string[] fruits = { "Apple", "Banana", "Cherry", "Grape" };
        manager.images = new SpriteRenderer[fruits.Length];
        for (int k = 0; k < fruits.Length; k++)
        {
            manager.images[k] = Picture("Image " + fruits[k], fruits[k], 0, 1);
            // Only the first fruit image starts enabled; the others stay hidden, and Show skips
            // them.
            manager.images[k].enabled = k == 0;
        }
        // Index 1 is "Banana", so the Wanted picture at (0, 3.5) shows fruits[1].
        manager.correctIndex = 1;
        Picture("Wanted", fruits[manager.correctIndex], 0, 3.5f);

        for (int i = 0; i < 4; i++)
        {
            GameObject lane = Obj(players[i] + " Lane", LaneX(i), -2);
            lane.AddComponent<SpriteRenderer>().sprite = Art(players[i] + "_Cowboy");
            QuickDrawPlayer player = lane.AddComponent<QuickDrawPlayer>();
            player.anim = lane.AddComponent<Animator>();
            player.lvlManager = manager;
            // All four players read the one TimeSlider on the level manager object.
            player.timeSlider = managerObject.GetComponent<TimeSlider>();
            player.playerButton = PlayerButton(i);
            player.playerID = players[i];
            // Hidden gives the Won and Lost images alpha 0 at local (0, 1) above the cowboy. They
            // do not show until something raises that alpha.
            player.wonImage = Hidden(players[i] + " Won", "Won", lane.transform);
            player.lostImage = Hidden(players[i] + " Lost", "Lost", lane.transform);
        }
    }

    /// <summary>
    /// A horizontal wall 40 wide, 1 high and 10 deep, tagged Environment. top and offsetY are
    /// copied onto JetpackBounds too.
    /// </summary>
    private static void Bound(string name, bool top, float offsetY)
    {
        GameObject o = Obj(name, tag: "Environment");
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(40, 1, 10);
        // Where the scene saved it: the camera's edge plus offsetY.
        box.center = new Vector3(0, (top ? 5 : -5) + offsetY, 0);
        JetpackBounds bounds = o.AddComponent<JetpackBounds>();
        bounds.top = top;
        bounds.offsetY = offsetY;
    }

    private static void Jetpack()
    {
        // The camera sits at z -10 with orthographic size 5 and a 16:9 aspect. That makes the view
        // 10 units high and about 17.8 wide, x from about -8.9 to 8.9.
        Camera camera = Obj("Main Camera", 0, 0, -10, tag: "MainCamera").AddComponent<Camera>();
        camera.orthographicSize = 5.0f;
        camera.aspect = 16.0f / 9.0f;
        GameObject managerObject = LevelManager("Jetpack_Instructions", 10.0f);
        JetpackManager manager = managerObject.AddComponent<JetpackManager>();
        manager.instructionAudio = managerObject.GetComponent<AudioSource>();
        // x -12 lies beyond the left edge of that view.
        manager.spawnValues = new Vector3(-12, 0, 0);

        GameObject hazard = Picture("Hazard", "Asteroid", 0, 0).gameObject;
        // Without gravity the hazard's Rigidbody only moves as scripts push it. Its collider is a
        // 0.8 by 0.8 trigger, so it reports overlaps instead of colliding.
        hazard.AddComponent<Rigidbody>().useGravity = false;
        BoxCollider hazardBox = hazard.AddComponent<BoxCollider>();
        hazardBox.isTrigger = true;
        hazardBox.size = new Vector3(0.8f, 0.8f, 1);
        manager.hazard = Engine.Prefab(hazard);

        Bound("Top Bound", true, 0.5f);
        Bound("Bottom Bound", false, -0.5f);

        for (int i = 0; i < 4; i++)
        {
            // The four jetpacks start at x -4.5, -1.5, 1.5 and 4.5 on y 0, 3 apart.
            GameObject o = Obj(players[i] + " Jetpack", -4.5f + 3 * i, 0);
            // This Rigidbody keeps the default gravity, which liftForce 20 has to overcome.
            o.AddComponent<Rigidbody>();
            o.AddComponent<BoxCollider>();
            JetpackPlayer player = o.AddComponent<JetpackPlayer>();
            player.lvlManager = manager;
            player.playerButton = PlayerButton(i);
            player.playerID = players[i];
            player.liftForce = 20.0f;
            player.anim = o.AddComponent<Animator>();
            player.playerSprite = o.AddComponent<SpriteRenderer>();
            // The starting sprite is the same "_Down" art stored in downSprite.
            player.playerSprite.sprite = Art(players[i] + "_Down");
            // The flame is a child 0.7 below the player and starts disabled.
            player.fireSprite = Picture(players[i] + " Fire", "Fire", 0, -0.7f, 0, o.transform);
            player.fireSprite.enabled = false;
            player.upSprite = Art(players[i] + "_Up");
            player.downSprite = Art(players[i] + "_Down");
            player.hitSprite = Art(players[i] + "_Hit");
            player.disabledSprite = Art(players[i] + "_Disabled");
        }
    }

    private static void HeavyLifting()
    {
        GameObject managerObject = LevelManager("HeavyLifting_Instructions", 10.0f);
        HeavyLiftingManager manager = managerObject.AddComponent<HeavyLiftingManager>();
        manager.instructionAudio = managerObject.GetComponent<AudioSource>();
        // The sweat clip plays while Playing is true; its end event sets Playing back to false.
        AnimatorController sweatController = new AnimatorController()
            .State("Dry", 0)
            .State("Sweating", 0.5f, null, "SetBoolToFalse")
            .On("Playing", "Sweating", "Dry", true)
            .On("Playing", "Dry", "Sweating", false);

        for (int i = 0; i < 4; i++)
        {
            GameObject o = Obj(players[i] + " Lifter", LaneX(i), -1);
            HeavyLiftingPlayer player = o.AddComponent<HeavyLiftingPlayer>();
            player.lvlManager = manager;
            player.playerButton = PlayerButton(i);
            player.playerID = players[i];
            // The lifter's SpriteRenderer gets no sprite here, so Show skips it until a sprite is
            // set.
            player.artieSprite = o.AddComponent<SpriteRenderer>();
            player.bananaPosition = Picture(players[i] + " Barbell", "Barbell", 0, 0, 0, o.transform).transform;
            // No sprite for the place marker yet. It sits 4 above the lifter, where the star burst
            // (z 0.5, inactive at start) also goes.
            player.placementSprite = Picture(players[i] + " Place", null, 0, 4, 0, o.transform);
            player.starBurst = Picture(players[i] + " StarBurst", "StarBurst", 0, 4, 0.5f, o.transform).gameObject;
            player.starBurst.SetActive(false);
            GameObject sweat = Picture(players[i] + " Sweat", "Sweat", 0.03f, 0, -1, o.transform).gameObject;
            player.sweatAnim = sweat.AddComponent<Animator>();
            player.sweatAnim.runtimeAnimatorController = sweatController;
            // SweatAnimator receives the same Animator that the player holds as sweatAnim.
            sweat.AddComponent<SweatAnimator>().anim = player.sweatAnim;
            player.sweatTrans = sweat.transform;
            player.artie01 = Art("Artie01");
            player.artie01Strain = Art("Artie01Strain");
            player.artie02 = Art("Artie02");
            player.artie02Strain = Art("Artie02Strain");
            player.artie03 = Art("Artie03");
            player.firstPlace = Art("FirstPlace");
            player.secondPlace = Art("SecondPlace");
            player.thirdPlace = Art("ThirdPlace");
            player.fourthPlace = Art("FourthPlace");
            player.failed = Art("Failed");
        }
    }
}
