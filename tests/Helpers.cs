using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player as a fresh run of the game, on its own temporary PlayerPrefs file.
public abstract class PlayerTests : IDisposable
{
    public static readonly string[] ColourLabels = { "red", "green", "blue", "yellow", "purple", "orange", "pink" };
    public static readonly string[] ExerciseScenes = { "", "SpeedMath", "BalloonBurst", "CardCount", "ShapeShift", "ColorChaos", "MissingSigns" };

    /// <summary>
    /// A new GUID per test instance, so no two tests share a preferences file, and a saved value
    /// never reaches the next test.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid().ToString("N"));

    protected Player Start(int platform = 0, params (string key, int value)[] saved)
    {
        // Setting the path also drops the values cached from the previous file, so the saved pairs
        // below start from an empty set.
        PlayerPrefs.path = Path.Combine(folder, "PlayerPrefs.txt");
        foreach (var (key, value) in saved)
            PlayerPrefs.SetInt(key, value);
        // Only non-public static int fields are zeroed, and this must happen before new Player,
        // whose constructor loads MainMenu and runs its Start.
        foreach (var field in typeof(GameData).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Concat(typeof(UnlockData).GetFields(BindingFlags.Static | BindingFlags.NonPublic)))
            if (field.FieldType == typeof(int))
                field.SetValue(null, 0);
        // Set on its own because the loop above resets only non-public int fields.
        GameData.isDailyTraining = false;
        return new Player(platform);
    }

    public void Dispose()
    {
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }

    protected static string TextOf(Player player, string field) => player.Get<Text>(field).text;

    protected static string LabelOf(Player player, string button) => player.Get<Button>(button).GetComponentInChildren<Text>().text;

    protected static void Until(Player player, Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            // Fails the test after 10000 frames, which is 200 seconds on the player's 0.02 s step,
            // rather than looping forever.
            Assert.True(frame < 10000);
            player.Frame();
        }
    }

    protected static void UntilScene(Player player, string scene) => Until(player, () => player.Scene == scene);

    protected static void SetField(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    // Answers the question on the screen rightly or wrongly, as a player reading it would; says
    // whether the answer was right.
    protected static readonly Dictionary<string, Func<Player, bool, bool>> Answer = new Dictionary<string, Func<Player, bool, bool>>
    {
        ["SpeedMath"] = (player, right) =>
        {
            var words = TextOf(player, "equation").Split(' ');
            int a = int.Parse(words[0]), b = int.Parse(words[2]);
            // The equation is read as "a op b" split on spaces; for "7 × 3" the answer sought is
            // 21, and any other operator is treated as division.
            return PressLabel(player, words[1] == "-" ? a - b : words[1] == "+" ? a + b : words[1] == "×" ? a * b : a / b, right);
        },
        ["CardCount"] = (player, right) =>
            PressLabel(player, new[] { "card1", "card2", "card3" }.Sum(card => int.Parse(player.Get<Image>(card).sprite.name.Substring(5))), right),
        ["ShapeShift"] = (player, right) =>
            PressNumber(player, int.Parse(player.Get<Image>("Shape").sprite.name.Split('_')[1]), right),
        ["ColorChaos"] = (player, right) =>
            PressNumber(player, Array.FindIndex(ColourLabels, label => player.Get<Text>(label).color.Equals(player.Get<Text>("color").color)) + 1, right),
        ["MissingSigns"] = (player, right) =>
        {
            var words = TextOf(player, "equation").Split(' ');
            int a = int.Parse(words[0]), b = int.Parse(words[2]), c = int.Parse(words[4]);
            // Index 0 to 3 stands for minus, plus, times and divide; IndexOf picks the first sign
            // that gives c when right is true, or the first that doesn't when it is false.
            bool[] makesItTrue = { a - b == c, a + b == c, a * b == c, a != 0 && b != 0 && a / b == c };
            player.Tap("AnswerButtonPressed", Array.IndexOf(makesItTrue, right));
            return right;
        },
        ["BalloonBurst"] = (player, right) =>
        {
            var values = new[] { 1, 2, 3 }.Select(balloon => int.Parse(LabelOf(player, "balloon" + balloon))).ToArray();
            var lowestFirst = new[] { 1, 2, 3 }.OrderBy(balloon => values[balloon - 1]).ToArray();
            // A wrong answer pops the highest balloon first. When all three values are equal, no
            // order is wrong, so every balloon is popped and the answer counts as right.
            if (!right && values.Distinct().Count() > 1)
            {
                player.Tap("Balloon" + lowestFirst[2] + "Pop");
                return false;
            }
            foreach (var balloon in lowestFirst)
                player.Tap("Balloon" + balloon + "Pop");
            return true;
        },
    };

    static bool PressLabel(Player player, int answer, bool right)
    {
        // Picks the first of the six buttons whose label equals the answer when right is true, or
        // the first whose label differs when it is false.
        int button = Enumerable.Range(1, 6).First(number => (LabelOf(player, "button_answer" + number) == answer.ToString()) == right);
        player.Tap("AnswerButtonPressed", button);
        return right;
    }

    static bool PressNumber(Player player, int answer, bool right)
    {
        // A wrong answer taps 2 when the right one is 1, and 1 otherwise.
        player.Tap("AnswerButtonPressed", right ? answer : answer == 1 ? 2 : 1);
        return right;
    }
}
