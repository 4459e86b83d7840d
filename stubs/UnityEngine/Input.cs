// Stand-in for the Unity engine: Input, KeyCode, Time and PlayerPrefs. The host says which keys
// are down in each frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> downLastFrame = new HashSet<KeyCode>();

        internal static void NextFrame(IEnumerable<KeyCode> keys)
        {
            downLastFrame = down;
            down = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => down.Contains(key);

        /// <summary>Down in this frame and not in the last one.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key) && !downLastFrame.Contains(key);

        public static bool anyKeyDown => !downLastFrame.IsSupersetOf(down);
    }

    public static class Time
    {
        public static float timeScale = 1.0f;

        /// <summary>The frame's time times timeScale.</summary>
        public static float deltaTime { get; internal set; }
    }

    /// <summary>Kept in a small text file, one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        /// <summary>Not in Unity: where the file is kept (tests use a temporary one).</summary>
        public static string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
        private static Dictionary<string, string> values;
        private static string loadedPath;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedPath != path)
                {
                    values = new Dictionary<string, string>();
                    loadedPath = path;
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                            if (line.IndexOf('=') > 0)
                                values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(path, lines);
        }
    }
}
