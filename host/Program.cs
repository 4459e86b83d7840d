/*
 * Stands in for the Unity player loop from a text script. Main reads an optional "--seed N" and a
 * script file, and Start resets Engine, registers the scenes, loads MainMenu and runs one frame.
 * After that, Run handles one line at a time: wait and hold run Engine.Frame for a number of
 * frames, press and click each add a frame, and show prints the state. Everything printed,
 * including Engine's log, goes through the shared output writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: loads MainMenu, runs frames of 0.02 s, takes keys from typed
/// commands (one a line) and prints what the screen shows.
/// </summary>
public static class Host
{
    /// <summary>
    /// Engine.log reads this field on each message, so replacing output later also redirects the
    /// engine's log.
    /// </summary>
    public static TextWriter output = Console.Out;
    /// <summary>
    /// The empty key set, reused for every frame in which no key is down.
    /// </summary>
    private static readonly KeyCode[] noKeys = new KeyCode[0];

    public static void Main(string[] args)
    {
        int? seed = null;
        string file = null;
        // "--seed" consumes the next argument as an integer; any other argument is taken as the
        // script path, and the last one given wins.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed")
                seed = int.Parse(args[++i]);
            else
                file = args[i];
        }

        Start(seed);
        TextReader input = file == null ? Console.In : new StreamReader(file);
        string line;
        // Stops at the end of input or as soon as Run returns false for "quit".
        while ((line = input.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>A fresh start at the main menu; a seed makes the run repeatable.</summary>
    public static void Start(int? seed)
    {
        // Engine is reset first, so the seed, log, scenes and loaded scene all start from a fresh
        // state.
        Engine.Reset();
        if (seed != null)
            UnityEngine.Random.InitState(seed.Value);
        Engine.log = message => output.WriteLine(message);
        // Register has to run before LoadScene so the name "MainMenu" is known.
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame(noKeys);
    }

    /// <summary>Runs one command; false once it is quit.</summary>
    public static bool Run(string line)
    {
        // Splitting with RemoveEmptyEntries lets words be separated by any number of spaces.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line or one starting with "#" does nothing and keeps the run going.
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // For example, "wait 1" runs 1 / 0.02 = 50 frames with no key down.
                    Frames(Seconds(words[1]), noKeys);
                    break;
                case "press":
                    List<KeyCode> keys = new List<KeyCode>();
                    for (int i = 1; i < words.Length; i++)
                        keys.Add(Key(words[i]));
                    // Down for one frame, then up for one, so the same key can be pressed again.
                    Engine.Frame(keys);
                    Engine.Frame(noKeys);
                    break;
                case "hold":
                    // The key stays down in every frame of the duration, for example "hold space
                    // 0.5" gives 25 frames.
                    Frames(Seconds(words[2]), new[] { Key(words[1]) });
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            output.WriteLine("usage: wait S | press K [K ...] | hold K S | click NAME | show | quit");
        }
        return true;
    }

    /// <summary>
    /// Parsing is culture-invariant, so "0.5" reads the same under any system locale.
    /// </summary>
    private static float Seconds(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// A lone digit becomes its Alpha key, so "1" gives Alpha1. Any other word is matched to a
    /// KeyCode name ignoring case, so "escape" gives Escape.
    /// </summary>
    private static KeyCode Key(string word) => Enum.Parse<KeyCode>(word.Length == 1 && char.IsDigit(word[0]) ? "Alpha" + word : word, true);

    private static void Frames(float seconds, IEnumerable<KeyCode> keys)
    {
        // The frame count is seconds / frameTime rounded to the nearest whole number, so a
        // duration under half a frame runs no frames.
        for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++)
            Engine.Frame(keys);
    }

    private static void Click(string name)
    {
        // Takes the first live object whose name matches exactly, is active in the hierarchy and
        // has an enabled Button. The pause panel's buttons cannot be clicked while their panel is
        // inactive.
        foreach (GameObject o in Engine.liveObjects)
        {
            Button button = o.GetComponent<Button>();
            if (o.name == name && o.activeInHierarchy && button != null && button.enabled)
            {
                // The click's listeners run at once, then one frame follows so their effects take
                // hold.
                button.onClick.Invoke();
                Engine.Frame(noKeys);
                return;
            }
        }
        output.WriteLine("no active button named " + name);
    }

    private static string Format(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>A colour as the screen shows it (0 to 1); null when it is plain white.</summary>
    private static string Colour(Color c)
    {
        // Components are clamped to 0..1 first. Opaque white counts as no colour, and anything
        // else prints through Color's own ToString.
        c = new Color(Mathf.Clamp01(c.r), Mathf.Clamp01(c.g), Mathf.Clamp01(c.b), Mathf.Clamp01(c.a));
        return c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? null : "colour " + c;
    }

    private static void AddSprite(List<string> parts, Sprite sprite, Color color)
    {
        // A fully transparent sprite adds nothing, so Hidden images stay out of the listing until
        // their alpha rises.
        if (Mathf.Clamp01(color.a) == 0)
            return;
        parts.Add("sprite " + (sprite == null ? "none" : sprite.name));
        string colour = Colour(color);
        if (colour != null)
            parts.Add(colour);
    }

    /// <summary>The scene, round and scores, then every active object that shows something.</summary>
    public static void Show()
    {
        // Before the game manager exists, as on the first menu, the header shows only the scene
        // name.
        GameManager gameManager = GameObject.FindWithTag("Game Manager")?.GetComponent<GameManager>();
        output.WriteLine("== " + Engine.sceneName + (gameManager == null ? "" : "  round " + gameManager.round + "  scores P1 " + gameManager.p1Score +
            "  P2 " + gameManager.p2Score + "  P3 " + gameManager.p3Score + "  P4 " + gameManager.p4Score) + (Time.timeScale == 0 ? "  (paused)" : ""));
        foreach (GameObject o in Engine.liveObjects)
        {
            // Inactive objects and everything under them are left out.
            if (!o.activeInHierarchy)
                continue;
            List<string> parts = new List<string>();
            foreach (Text text in o.GetComponents<Text>())
                if (text.enabled)
                    parts.Add("\"" + text.text + "\"");
            foreach (Image image in o.GetComponents<Image>())
                if (image.enabled)
                    AddSprite(parts, image.sprite, image.color);
            // A SpriteRenderer without a sprite is skipped, while an enabled Image without one
            // prints "sprite none".
            foreach (SpriteRenderer renderer in o.GetComponents<SpriteRenderer>())
                if (renderer.enabled && renderer.sprite != null)
                    AddSprite(parts, renderer.sprite, renderer.color);
            foreach (Slider slider in o.GetComponents<Slider>())
                parts.Add("slider " + Format(slider.value));
            foreach (MeshRenderer mesh in o.GetComponents<MeshRenderer>())
                parts.Add(Colour(mesh.material.color) ?? "colour white");
            if (o.GetComponent<Button>() != null)
                parts.Add("(button)");
            // Only objects with a SpriteRenderer or a RectTransform get a position, given in world
            // coordinates.
            if (parts.Count > 0 && (o.GetComponent<SpriteRenderer>() != null || o.transform is RectTransform))
                parts.Add("at (" + Format(o.transform.position.x) + ", " + Format(o.transform.position.y) + ")");
            // Objects that contribute no parts are not printed.
            if (parts.Count > 0)
                output.WriteLine("  " + o.name + ": " + string.Join(", ", parts));
        }
    }
}
