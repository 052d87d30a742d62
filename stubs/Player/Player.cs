// Stands in for the Unity engine's player, not the engine itself. No scene files are written: it
// builds each scene the scripts load from the scripts' own public fields, runs their frames and Invoke
// timers, ends the FadeOut animation in Fader.FadeComplete, turns typed taps and keys into calls and
// prints what a person would see.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Every frame advances the clock by exactly this step, where Unity measures each frame's real
    /// length. At 0.02 s, one second is 50 frames.
    /// </summary>
    public const float DeltaTime = 0.02f;
    const double FadeSeconds = 0.5;
    const BindingFlags Scripted = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static readonly Dictionary<string, Type> Scenes = new Dictionary<string, Type>
    {
        ["MainMenu"] = typeof(MenuManager), ["MainMenuiPad"] = typeof(MenuManager), ["MainMenuDesktop"] = typeof(MenuManager),
        ["DailyTraining"] = typeof(DailyTrainingManager), ["SpeedMath"] = typeof(SpeedMathManager),
        ["BalloonBurst"] = typeof(BalloonBurstManager), ["CardCount"] = typeof(CardCountManager),
        ["ShapeShift"] = typeof(ShapeShiftManager), ["ColorChaos"] = typeof(ColorChaosManager),
        ["MissingSigns"] = typeof(MissingSignsManager), ["Results"] = typeof(ResultsManager), ["Settings"] = typeof(SettingsManager),
    };

    // The Color Chaos colour labels, whose colours the word's ink is taken from.
    static readonly Dictionary<string, Color> Colours = new Dictionary<string, Color>
    {
        ["red"] = new Color(1, 0, 0), ["green"] = new Color(0, 0.6f, 0), ["blue"] = new Color(0, 0, 1),
        ["yellow"] = new Color(1, 1, 0), ["purple"] = new Color(0.5f, 0, 0.5f), ["orange"] = new Color(1, 0.5f, 0),
        ["pink"] = new Color(1, 0.4f, 0.7f),
    };

    // The Balloon Burst order labels: their words, and where they stand (lowest on the left).
    static readonly Dictionary<string, (string words, float x)> Labels = new Dictionary<string, (string, float)>
    {
        ["text_lowest"] = ("Lowest", -123), ["text_highest"] = ("Highest", 123),
    };

    // Overlays that the scripts open themselves start hidden, with what they hold.
    static readonly string[] Closed = { "quit_canvas", "button_unlockexercise" };
    static readonly string[] Popups = { "canvas_unlock", "popup", "iqpopup" };
    static readonly Dictionary<string, string> Parents = new Dictionary<string, string>
    {
        ["button_watchad"] = "canvas_unlock", ["iqquitbutton"] = "iqpopup", ["results_iqscore"] = "iqpopup", ["results_iqanalysis"] = "iqpopup",
        ["dropdown_2"] = "canvas_difficulty2", ["droptime_2"] = "canvas_difficulty2", ["dropdown_3"] = "canvas_difficulty3", ["droptime_3"] = "canvas_difficulty3",
        ["Shape1"] = "button_answer1", ["Shape2"] = "button_answer2", ["Shape3"] = "button_answer3",
        ["Shape4"] = "button_answer4", ["Shape5"] = "button_answer5", ["Shape6"] = "button_answer6",
    };

    // What the menu's dropdowns call when their value changes.
    static readonly Dictionary<string, string> Wired = new Dictionary<string, string>
    {
        ["dropdown_2"] = "UpdateRecordString", ["dropdown_3"] = "UpdateRecordString", ["droptime_2"] = "TimeSelect", ["droptime_3"] = "TimeSelect",
    };

    readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    readonly Dictionary<string, object> objects = new Dictionary<string, object>();
    double fadeEnd = -1;

    public string Scene { get; private set; }

    // A new player is a new run of the engine: it starts on MainMenu.
    public Player(int platform = 0)
    {
        Time.time = 0;
        Input.keyDown = null;
        Screen.SetResolution(1210, 680, false);
        Application.internetReachability = NetworkReachability.NotReachable;
        Application.quitCalled = false;
        Application.openedURL = null;
        AudioSource.played.Clear();
        Advertisement.gameId = null;
        Advertisement.result = ShowResult.Failed;
        GameData.PlatformType = platform;
        Load("MainMenu");
    }

    public T Get<T>(string field) where T : class => objects.TryGetValue(field, out var found) ? found as T : null;

    public MonoBehaviour Script => behaviours[0];

    // Builds the scene from its scripts' public fields and runs each script's Start. A scene that
    // isn't in the build is logged as an error, and the current scene stays.
    public void Load(string scene)
    {
        if (!Scenes.ContainsKey(scene))
        {
            Debug.LogError("Scene '" + scene + "' is not in the build, so it can't be loaded.");
            return;
        }
        behaviours.Clear();
        objects.Clear();
        fadeEnd = -1;
        Scene = SceneManager.loaded = scene;
        var scripts = new List<Type> { Scenes[scene], typeof(Fader) };
        if (GameData.PlatformType == 2)
            scripts.Add(typeof(Resizer));
        foreach (var type in scripts)
        {
            var script = (MonoBehaviour)new GameObject(type.Name).AddComponent(type);
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType.Assembly == typeof(GameObject).Assembly))
            {
                if (!objects.ContainsKey(field.Name))
                    objects[field.Name] = Create(field.Name, field.FieldType);
                field.SetValue(script, objects[field.Name]);
            }
            behaviours.Add(script);
        }
        foreach (var (child, parent) in Parents)
            if (objects.ContainsKey(child) && objects.ContainsKey(parent))
                ((Component)objects[child]).gameObject.SetParent(((Component)objects[parent]).gameObject);
        foreach (var script in behaviours)
            Call(script, "Start");
        LoadRequested();
    }

    object Create(string name, Type type)
    {
        if (type == typeof(TextAsset))
            return Resources.Load<TextAsset>(name);
        var go = new GameObject(name);
        if (type == typeof(GameObject))
        {
            go.AddComponent<Image>();
            return go;
        }
        var component = go.AddComponent(type);
        if (component is Button)
        {
            var label = new GameObject(name + " label");
            label.AddComponent<Text>();
            label.SetParent(go);
        }
        if (component is Text text)
        {
            go.AddComponent<Outline>();
            if (Colours.TryGetValue(name, out var colour))
                text.color = colour;
            if (Labels.TryGetValue(name, out var label))
            {
                text.text = label.words;
                go.transform.localPosition = new Vector3(label.x, 0, 0);
            }
        }
        if (Closed.Contains(name))
            go.SetActive(false);
        if (Popups.Contains(name))
            ((Canvas)component).enabled = false;
        return component;
    }

    void LoadRequested()
    {
        var scene = SceneManager.requested;
        SceneManager.requested = null;
        if (scene != null)
            Load(scene);
    }

    static void Call(MonoBehaviour script, string method) =>
        script.GetType().GetMethod(method, Scripted, Type.EmptyTypes)?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);

    // One frame: Update, then the due Invoke calls, then the FadeOut animation and a scene change.
    public void Frame()
    {
        Time.deltaTime = DeltaTime;
        Time.time += DeltaTime;
        foreach (var script in behaviours.ToArray())
            if (script.isActiveAndEnabled)
                Call(script, "Update");
        foreach (var script in behaviours.ToArray())
            script.RunDueInvokes();
        Input.keyDown = null;
        var animator = Get<Animator>("animator");
        // A FadeOut trigger ends a fixed FadeSeconds later, whatever clip a Unity Animator would
        // play. A second trigger while one is pending does not restart the wait.
        if (animator.triggers.Contains("FadeOut") && fadeEnd < 0)
            fadeEnd = Time.time + FadeSeconds;
        animator.triggers.Clear();
        if (fadeEnd >= 0 && Time.time >= fadeEnd)
        {
            fadeEnd = -1;
            behaviours.OfType<Fader>().First().FadeComplete();
        }
        LoadRequested();
    }

    public void Wait(double seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / DeltaTime) && !Application.quitCalled; frame++)
            Frame();
    }

    public void Key(KeyCode key)
    {
        Input.keyDown = key;
        Frame();
    }

    // A tap on a button calls its handler: a public method of the scene's scripts.
    public bool Tap(string method, int? argument = null)
    {
        foreach (var script in behaviours)
        {
            // Unlike a Unity button, whose onClick is wired in the scene, a tap here calls the
            // first public method declared on a scene script that has this name and one parameter
            // when an argument is given, or none otherwise.
            var handler = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (handler != null)
            {
                handler.Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new object[] { argument.Value }, null);
                LoadRequested();
                return true;
            }
        }
        return false;
    }

    // Runs one typed command; says why when it is unknown, and then changes nothing.
    public string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;
        int number;
        if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
            Key(key);
        else if (words[0] == "set" && words.Length == 3 && Get<Dropdown>(words[1]) is Dropdown dropdown && int.TryParse(words[2], out number))
        {
            dropdown.value = number;
            if (Wired.TryGetValue(words[1], out var handler))
                Tap(handler);
        }
        else if (words[0] == "set" && words.Length == 3 && Get<Toggle>(words[1]) is Toggle toggle && bool.TryParse(words[2], out var on))
            toggle.isOn = on;
        else if (words[0] == "resize" && words.Length == 3 && int.TryParse(words[1], out number) && int.TryParse(words[2], out var height))
            Screen.SetResolution(number, height, Screen.fullScreen);
        else if (words[0] == "wait" && words.Length == 2 && double.TryParse(words[1], out var seconds))
            Wait(seconds);
        else if (words.Length > 2 || words.Length == 2 && !int.TryParse(words[1], out _) || !Tap(words[0], words.Length == 2 ? int.Parse(words[1]) : null))
            return "unknown command or field: " + line;
        return null;
    }

    // Hidden: disabled, inactive, faded out, on a closed canvas, or moved off the 1210x680 canvas.
    static bool Visible(Component component)
    {
        if (component is Behaviour behaviour && !behaviour.enabled || !component.gameObject.activeInHierarchy
            || component is Graphic graphic && graphic.alpha <= 0 && Time.time >= graphic.fadeEnd)
            return false;
        float x = 0, y = 0;
        for (var go = component.gameObject; go != null; go = go.parent)
        {
            if (go.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled)
                return false;
            x += go.transform.localPosition.x;
            y += go.transform.localPosition.y;
        }
        return Math.Abs(x) <= 605 && Math.Abs(y) <= 340;
    }

    // What a person would see now, and the sounds played and the URL opened since the last screen.
    public string Render()
    {
        var screen = new StringBuilder("== " + Scene + " ==\n");
        var canvases = new List<string>();
        foreach (var (name, found) in objects)
        {
            if (found is Text text && text.text != "" && Visible(text))
            {
                string ink = text.color.Equals(new Color(1, 1, 1)) ? "" : " (ink " + Colours.FirstOrDefault(c => c.Value.Equals(text.color)).Key + ")";
                string moved = text.transform.localPosition.x == 0 ? "" : " (x " + text.transform.localPosition.x + ")";
                screen.Append(name + ": " + text.text.Replace("\n", "\n    ") + ink + moved + "\n");
            }
            if (found is Button button && Visible(button))
                screen.Append("[" + name + "] " + button.GetComponentInChildren<Text>().text + "\n");
            if (found is Image image && Visible(image))
                screen.Append("image " + name + ": " + image.sprite?.name + "\n");
            if (found is Toggle toggle && Visible(toggle))
                screen.Append(name + ": " + (toggle.isOn ? "on" : "off") + "\n");
            if (found is Dropdown dropdown && Visible(dropdown))
                screen.Append(name + ": " + dropdown.value + "\n");
            if (found is Canvas canvas && Visible(canvas))
                canvases.Add(name);
        }
        screen.Append("canvases: " + string.Join(", ", canvases) + "\n");
        if (AudioSource.played.Count > 0)
            screen.Append("sounds: " + string.Join(", ", AudioSource.played) + "\n");
        if (Application.openedURL != null)
            screen.Append("opened " + Application.openedURL + "\n");
        if (GameData.PlatformType == 2)
            screen.Append("window " + Screen.width + "x" + Screen.height + "\n");
        AudioSource.played.Clear();
        Application.openedURL = null;
        return screen.ToString();
    }

    public static void Main(string[] args)
    {
        int platform = args.Length == 2 && args[0] == "--platform" ? int.Parse(args[1]) : 0;
        var player = new Player(platform);
        Console.Write(player.Render());
        string line;
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(player.Run(line) is string error ? error + "\n" : player.Render());
        }
        if (Application.quitCalled)
            Console.WriteLine("The game quit.");
    }
}
