// Stand-in for Unity's services (UnityEngine, UnityEngine.SceneManagement): input set by the host, game time,
// saved preferences in a file, resources beside the built game, scene loads, the log, the application and the
// platform's leaderboard (kept in memory; no sign-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Input and services set by the host: KeyCode has only Escape, and the mouse and escape flags
    /// last one frame, since the engine clears them after each.
    /// </summary>
    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // Set by the host for one frame; there is no touch screen.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp, escape;

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Escape && escape;
        }
    }

    // A fixed frame of game time, so that runs are repeatable.
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime
        {
            // Fixed at a sixtieth of a second and not scaled by timeScale, unlike Unity, where a
            // timeScale of 0 makes deltaTime 0.
            get { return 1f / 60; }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
        }

        public static void Quit()
        {
            Engine.Quit();
        }
    }

    // Kept in playerprefs.txt in the working directory, a key=value line each.
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Prefs.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, string>();
            File.Delete(file);
        }

        static void Set(string key, string value)
        {
            // Each set rewrites the file at once, where Unity writes to disk on PlayerPrefs.Save
            // or on quit.
            Prefs[key] = value;
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    // A sprite named after its file, where Resources/<path>.png ships beside the built game.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
                return null;
            return new T { name = Path.GetFileName(path) };
        }
    }

    public static class Social
    {
        internal static SortedDictionary<string, long> boards = new SortedDictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.ContainsKey(board) || boards[board] < score)
                boards[board] = score;
            // The callback always reports success.
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            if (boards.Count == 0)
                Console.WriteLine("[leaderboard] empty");
            foreach (KeyValuePair<string, long> board in boards)
                Console.WriteLine("[leaderboard] " + board.Key + ": " + board.Value);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
