// A plain stand-in for the Unity engine, not the engine itself: the clock, input, screen, saved
// preferences, resources, log and random numbers that the scripts in src/ use. The host (the console
// player in stubs/Player) sets the clock, the keys and the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        // Host side: seconds since the engine started, advanced by the host each frame.
        public static double time;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // Host side: the key held down in this frame, if any.
        public static KeyCode? keyDown;

        public static bool GetKeyDown(KeyCode key) => keyDown == key;
    }

    public static class Screen
    {
        public static int width = 1210;
        public static int height = 680;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // These machines have no internet; only a test's own call may set it otherwise.
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
        // Host side: whether Quit was called, and the last URL opened.
        public static bool quitCalled;
        public static string openedURL;

        public static void Quit() { quitCalled = true; }

        public static void OpenURL(string url) { openedURL = url; }
    }

    public static class PlayerPrefs
    {
        static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin", "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        // The plain file that keeps the values, one "key=value" a line.
        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        // The folder of the file, made when missing; the player log is kept there too.
        internal static string Folder() => Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(file))).FullName;

        public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Folder();
            File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        // The project's Resources folder: the first one found above where the host runs.
        public static string root = FindRoot();

        static string FindRoot()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(System.IO.Path.Combine(dir.FullName, "Resources")))
                    return System.IO.Path.Combine(dir.FullName, "Resources");
            return "Resources";
        }

        public static T Load<T>(string path) where T : class
        {
            string dir = System.IO.Path.Combine(root, System.IO.Path.GetDirectoryName(path));
            string name = System.IO.Path.GetFileName(path);
            string found = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            if (found == null)
                return null;
            if (typeof(T) == typeof(TextAsset))
                return new TextAsset { text = File.ReadAllText(found) } as T;
            return new Sprite { name = name } as T;
        }
    }

    // Writes to the engine's player log beside the saved preferences, not to the screen.
    public static class Debug
    {
        public static void Log(object message) => Write("", message);

        public static void LogError(object message) => Write("Error: ", message);

        static void Write(string kind, object message) =>
            File.AppendAllText(System.IO.Path.Combine(PlayerPrefs.Folder(), "Player.log"), kind + message + "\n");
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max) => random.Next(min, max);
    }
}
