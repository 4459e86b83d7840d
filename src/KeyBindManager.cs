using System.Collections.Generic;
using UnityEngine;


//This script lets the player choose custom keys on one computer,
// then puts it into a dictionary that can be accessed by individual player scripts


public class KeyBindManager : MonoBehaviour
{
    /// <summary>
    /// Static, so player scripts read bindings without a reference; keys are "Player01" to
    /// "Player04".
    /// </summary>
    public static Dictionary<string, KeyCode> playerKeys = new Dictionary<string, KeyCode>();

    public static KeyBindManager keyBindManager;

    void Awake()
    {
        if (keyBindManager == null)
        {
            //Keep this object alive across scene loads
            DontDestroyOnLoad(gameObject);

            //Assign instance
            keyBindManager = this;
        }
        else if (keyBindManager != this)
        {
            //If it already holds an instance this one is a duplicate
            Destroy(gameObject);
        }

        // Enum.Parse throws if a saved string is not a KeyCode name.
        player01 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("player01Key", "Q"));
        player02 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("player02Key", "R"));
        player03 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("player03Key", "U"));
        player04 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("player04Key", "P"));

        // Runs even on a duplicate being destroyed; the values are the same saved keys.
        playerKeys["Player01"] = player01;
        playerKeys["Player02"] = player02;
        playerKeys["Player03"] = player03;
        playerKeys["Player04"] = player04;
    }

    // Start is called before the first frame update
    void Start()
    {
        

    }

    /// <summary>
    /// Set by a pause menu button; the next key pressed becomes that player's key.
    /// </summary>
    private string playerChoosingKey;

    public void ChooseKey(string playerButton)
    {
        playerChoosingKey = playerButton;
    }

    // Update is called once per frame
    void Update()
    {
        if (playerChoosingKey != null && Input.anyKeyDown)
        {
            foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(key))
                {
                    // "Player01" is saved as "player01Key", the name Awake reads.
                    playerKeys[playerChoosingKey] = key;
                    PlayerPrefs.SetString("p" + playerChoosingKey.Substring(1) + "Key", key.ToString());
                    PlayerPrefs.Save();
                    playerChoosingKey = null;
                    break;
                }
            }
        }
    }

    public KeyCode player01 { get; set; }

    public KeyCode player02 { get; set; }

    public KeyCode player03 { get; set; }

    public KeyCode player04 { get; set; }

}
