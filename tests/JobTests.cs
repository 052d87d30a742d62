using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// One test a job of ../shared/JOBS.md, driven through the scenes as the player builds them.
public class JobTests : PlayerTests
{
    /// <summary>
    /// Seven rows of three base modes, read by `DayOfWeek` so Sunday is row 0; the daily-training
    /// test expects today's row as the three thumbnails.
    /// </summary>
    static readonly int[][] Week = { new[] { 200, 400, 100 }, new[] { 100, 500, 200 }, new[] { 300, 400, 600 }, new[] { 600, 500, 300 }, new[] { 100, 400, 500 }, new[] { 300, 500, 100 }, new[] { 600, 200, 400 } };

    [Fact]
    public void MenuStartShowsTheWelcomeOrATipTheBoardTheIqAndTheStars()
    {
        var player = Start();
        var screen = player.Render();
        Assert.Contains("Welcome to Brain App!", screen);
        Assert.Contains("sounds: startup_sound", screen);
        Assert.Equal("???", TextOf(player, "IQ"));
        Assert.Equal("Unknown", TextOf(player, "IQanalysis"));

        // The pairs seed saved values that the menu reads back. `Record102` is left unset, so its
        // slot shows "-" rather than a number.
        player = Start(0, ("Record101", 30), ("Record103", 24), ("IQ", 95));
        Assert.Equal(new[] { "30", "-", "24" }, new[] { "Record101", "Record102", "Record103" }.Select(record => TextOf(player, record)));
        Assert.Equal("95", TextOf(player, "IQ"));
        Assert.Equal("Average", TextOf(player, "IQanalysis"));
        // Speed math has two played modes, 30 and 24, and they earn four stars.
        Assert.Equal("4", player.Get<Image>("SMstars").sprite.name);

        // With `FirstLaunch` set, opening menu 0 shows the tip panel instead of an exercise.
        GameData.FirstLaunch = 1;
        player.Tap("SetupMenu", 0);
        Assert.Equal("Did you know...", TextOf(player, "exercise_header"));
        // The tip file holds one tip per line, with line breaks written as a backslash and n; the
        // test turns these into real breaks so they can match the screen.
        var tips = File.ReadAllText(Path.Combine(Resources.root, "tips.txt")).Split('\n').Select(tip => tip.Replace("\\n", "\n"));
        // Tips come up in no fixed order, so `ReadTip` is tapped until one with a line break
        // shows. That proves the escaped break was turned into a real one.
        Until(player, () => { player.Tap("ReadTip"); return TextOf(player, "exercise_desc").Contains('\n'); });
        Assert.Contains(TextOf(player, "exercise_desc"), tips);
    }

    [Fact]
    public void PickingAnExerciseShowsItsChoicesAndStartEngineLoadsIt()
    {
        int today = DateTime.Now.Day;
        // An unlock value equal to today's day counts as unlocked, so 500 and 600 open while 200,
        // with nothing stored, stays locked.
        var player = Start(0, ("Record402", 9), ("Record502", 7), ("Record603", 4), ("u500", today), ("u600", today));
        player.Tap("SetupMenu", 200);
        var screen = player.Render();
        Assert.Contains("[button_unlockexercise]", screen);
        Assert.DoesNotContain("canvas_difficulty", screen);
        Assert.DoesNotContain("exercise_bestscore", screen);

        player.Tap("SetupMenu", 400);
        Assert.Equal("Your best score is 9 points.", TextOf(player, "exercise_bestscore"));
        player.Tap("SetupMenu", 500);
        Assert.Equal("Your best score is 7 points.", TextOf(player, "exercise_bestscore"));
        player.Tap("SetupMenu", 600);
        // On exercise 600, dropdown index 2 selects the third difficulty, so the best score shown
        // switches to that of `Record603`, which is 4.
        Assert.Null(player.Run("set dropdown_3 2"));
        player.Tap("UpdateRecordString");
        Assert.Equal("Your best score is 4 points.", TextOf(player, "exercise_bestscore"));

        player.Tap("SetupMenu", 100);
        Assert.Contains("canvas_difficulty3", player.Render());
        // Index 2 in both dropdowns starts mode 103 with 60 seconds, so the difficulty index
        // counts from 0 for difficulty 1.
        player.Run("set dropdown_3 2");
        player.Run("set droptime_3 2");
        player.Tap("StartEngine");
        UntilScene(player, "SpeedMath");
        Assert.Equal(103, GameData.GameMode);
        Assert.Equal(60, GameData.Time);
    }

    [Fact]
    public void AFinishedAdvertUnlocksTheOpenExerciseUntilTomorrow()
    {
        var player = Start();
        player.Tap("SetupMenu", 200);
        player.Tap("TriggerPopup");
        player.Wait(1);
        // The unlock popup grows in over time, so the test waits one second before checking its
        // scale.
        Assert.Equal(0.853f, player.Get<Canvas>("canvas_unlock").transform.localScale.x, 3);
        player.Tap("WatchAdUnlock");
        // Offline by default, the advert button shows the connection error instead of an advert.
        Assert.Contains("[button_watchad] Unable to load advert. Check connection.", player.Render());

        // Once online, a skipped advert leaves `u200` at 0 and keeps the unlock button on screen.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Advertisement.result = ShowResult.Skipped;
        player.Tap("WatchAdUnlock");
        Assert.Equal(0, PlayerPrefs.GetInt("u200"));
        Assert.Contains("[button_unlockexercise]", player.Render());

        Advertisement.result = ShowResult.Finished;
        // Only a finished advert stores today's day under `u200`. After the popup closes, exercise
        // 200 shows its difficulty choices.
        player.Tap("WatchAdUnlock");
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("u200"));
        player.Tap("UntriggerPopup");
        player.Wait(1);
        var screen = player.Render();
        Assert.DoesNotContain("button_unlockexercise", screen);
        Assert.DoesNotContain("canvas_unlock", screen);
        Assert.Contains("canvas_difficulty2", screen);
    }

    [Fact]
    public void ALinkOpensItsUrlAndTheDesktopLeavesFullScreenFirst()
    {
        var player = Start();
        player.Tap("PurchaseBrainApp");
        Assert.Contains("opened https://play.google.com/store/apps/details?id=app.exampleapps.brainapp", player.Render());

        player = Start(2);
        player.Load("Settings");
        Screen.fullScreen = true;
        player.Tap("Website");
        Assert.False(Screen.fullScreen);
        Assert.Contains("opened http://www.puzzlestudio.example/", player.Render());
    }

    [Fact]
    public void DailyTrainingPicksTodaysExercisesAndBeginsTheFirst()
    {
        var player = Start(0, ("IQ", 95));
        player.Tap("DailyTraining");
        UntilScene(player, "DailyTraining");
        // The thumbnails appear one at a time. None shows at first, and the second is still hidden
        // 0.6 seconds in.
        Assert.DoesNotContain("thumb", player.Render());
        player.Wait(0.6);
        Assert.DoesNotContain("exercise2thumb", player.Render());
        player.Wait(2);
        // After 2.6 seconds all three thumbnails show, named after today's base modes.
        var today = Week[(int)DateTime.Now.DayOfWeek];
        Assert.Equal(today.Select(mode => mode.ToString()), new[] { 1, 2, 3 }.Select(thumb => player.Get<Image>("exercise" + thumb + "thumb").sprite.name));

        player.Tap("BeginTraining");
        // An IQ of 95 falls in the middle band, so each daily mode is its base plus 2, and each
        // daily exercise runs for 30 seconds.
        UntilScene(player, ExerciseScenes[today[0] / 100]);
        Assert.Equal(30, GameData.Time);
        Assert.Equal(today.Select(mode => mode + 2), new[] { GameData.DailyMode1, GameData.DailyMode2, GameData.DailyMode3 });

        // `Quit` from daily training returns to the main menu without starting an exercise.
        player.Load("DailyTraining");
        player.Tap("Quit");
        UntilScene(player, "MainMenu");
    }

    [Theory]
    [InlineData("SpeedMath", 102)]
    [InlineData("BalloonBurst", 201)]
    [InlineData("CardCount", 302)]
    [InlineData("ShapeShift", 402)]
    [InlineData("ColorChaos", 503)]
    [InlineData("MissingSigns", 603)]
    public void ARoundMarksAndCountsAnswersAndEndsOnResults(string scene, int mode)
    {
        // The record of 10 is seeded above any score three answers can make at 60 seconds (bonus
        // x1), so the results must keep 10 and leave the saved record alone.
        var player = Start(0, ("Record" + mode, 10));
        GameData.GameMode = mode;
        GameData.Time = 60;
        player.Load(scene);
        player.Wait(1);
        // Escape is ignored during the get-ready count, one second in.
        player.Key(KeyCode.Escape);
        var screen = player.Render();
        Assert.Contains("get_ready_count: ", screen);
        Assert.DoesNotContain("quit_canvas", screen);
        player.Wait(3.5);
        // After the count, Escape opens the quit canvas and stops the clock: the timer reads the
        // same two seconds later.
        player.Key(KeyCode.Escape);
        string clock = TextOf(player, "countdown_timer");
        player.Wait(2);
        Assert.Contains("quit_canvas", player.Render());
        Assert.Equal(clock, TextOf(player, "countdown_timer"));
        player.Tap("CancelQuit");
        Assert.DoesNotContain("quit_canvas", player.Render());

        int right = 0, wrong = 0;
        foreach (bool answer in new[] { true, false, true })
        {
            // `Answer` maps each scene to a helper that answers right or wrong as asked and
            // reports whether the answer was right. The test tallies that report and compares it
            // with the results.
            if (Answer[scene](player, answer))
                right++;
            else
                wrong++;
            Assert.Contains(answer ? "sfx_correct" : "sfx_incorrect", player.Render());
            player.Wait(1.5);
        }
        UntilScene(player, "Results");
        Assert.Equal(right.ToString(), TextOf(player, "results_correct"));
        Assert.Equal(wrong.ToString(), TextOf(player, "results_incorrect"));
        // With right 2 and wrong 1 the score is 1.
        Assert.Equal((right - wrong).ToString(), TextOf(player, "results_score"));
        Assert.Equal("10", TextOf(player, "results_record"));
        Assert.Equal(10, PlayerPrefs.GetInt("Record" + mode));
        Assert.Contains("sfx_clock", player.Render());
    }

    [Fact]
    public void ResultsRateTheRoundSaveABeatenRecordAndLeave()
    {
        var player = Start(0, ("Record102", 5));
        GameData.GameMode = 102;
        GameData.Time = 30;
        // Worked numbers: 30 seconds earns x2, so a score of 8 becomes 16. Accuracy is 10 of 12,
        // or 83%. The 16 beats the record of 5 and is saved.
        GameData.Correct = 10;
        GameData.Incorrect = 2;
        GameData.Score = 8;
        GameData.Record = 5;
        player.Load("Results");
        Assert.Equal(new[] { "Speed Math", "Normal", "30 Seconds", "x2", "57%", "83%", "16", "5" },
            new[] { "game_mode", "game_difficulty", "game_time", "results_timebonus", "results_speed", "results_accuracy", "results_score", "results_record" }.Select(field => TextOf(player, field)));
        Assert.Equal(16, PlayerPrefs.GetInt("Record102"));

        // A score of 2 doubles to 4, below 16, so the saved record is unchanged.
        GameData.Score = 2;
        GameData.Record = 16;
        player.Load("Results");
        Assert.Equal(16, PlayerPrefs.GetInt("Record102"));
        player.Tap("PlayAgain");
        UntilScene(player, "SpeedMath");

        player.Load("Results");
        // Online with adverts on, but the advert has not loaded.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Advertisement.gameId = null;
        player.Tap("QuitToMenu");
        UntilScene(player, "MainMenu");
    }

    [Fact]
    public void ThreeDailyExercisesEndInTheIqPopup()
    {
        var player = Start();
        // Setting the daily flags and step 1 by hand starts the three-exercise chain at speed math
        // without going through the menu.
        GameData.isDailyTraining = true;
        GameData.DailyTrainingStep = 1;
        GameData.GameMode = GameData.DailyMode1 = 101;
        GameData.DailyMode2 = 501;
        GameData.DailyMode3 = 601;
        GameData.Time = 30;
        player.Load("SpeedMath");
        foreach (var next in new[] { "ColorChaos", "MissingSigns", "Results" })
        {
            player.Wait(4.5);
            for (int answer = 0; answer < 3; answer++)
            {
                // `player.Scene` selects the answer helper for whichever exercise is current.
                Answer[player.Scene](player, true);
                player.Wait(1.5);
            }
            UntilScene(player, "Results");
            // Daily results offer no play-again button, only the next exercise.
            Assert.DoesNotContain("[playagainbutton]", player.Render());
            player.Tap("NextExercise");
            if (next != "Results")
                UntilScene(player, next);
        }
        // After the third exercise, the next button leads to the IQ popup. The quit button stays
        // hidden until the score has shown.
        Assert.Equal("Brain App IQ", LabelOf(player, "nextexercisebutton"));
        Assert.DoesNotContain("iqquitbutton", player.Render());
        player.Wait(3);
        // Nine right answers at 30 seconds give an IQ of 80, which is saved and rated Below
        // Average.
        Assert.Equal("80", TextOf(player, "results_iqscore"));
        Assert.Equal(80, PlayerPrefs.GetInt("IQ"));
        Assert.Contains("results_iqanalysis: Below Average", player.Render());
        player.Wait(2);
        Assert.Contains("[iqquitbutton]", player.Render());
    }

    [Fact]
    public void SettingsSaveTheSoundAndEraseTheScores()
    {
        var player = Start(0, ("Record101", 12), ("Record603", 3), ("IQ", 101));
        player.Load("Settings");
        Assert.True(player.Get<Toggle>("sound").isOn);
        // The sound toggle is saved as `MuteSound` 1 when leaving settings. A round played
        // afterwards renders no sound effects.
        player.Run("set sound false");
        player.Tap("Quit");
        UntilScene(player, "MainMenu");
        Assert.Equal(1, PlayerPrefs.GetInt("MuteSound"));
        GameData.GameMode = 101;
        GameData.Time = 10;
        player.Load("SpeedMath");
        player.Wait(4.5);
        Answer["SpeedMath"](player, true);
        UntilScene(player, "Results");
        Assert.DoesNotContain("sfx_", player.Render());

        player.Load("Settings");
        Assert.False(player.Get<Toggle>("sound").isOn);
        // `EraseScores` needs the popup open first. It zeroes each record and the IQ, then returns
        // to a menu showing "-".
        player.Tap("TriggerPopup");
        player.Wait(1);
        Assert.Contains("popup", player.Render());
        player.Tap("EraseScores");
        Assert.Equal(new[] { 0, 0, 0 }, new[] { "Record101", "Record603", "IQ" }.Select(PlayerPrefs.GetInt));
        UntilScene(player, "MainMenu");
        Assert.Equal("-", TextOf(player, "Record101"));
    }

    [Fact]
    public void FadeToSceneLoadsTheSceneNamedInSceneToLoad()
    {
        var player = Start();
        player.Load("Settings");
        // `FadeToScene` loads whatever scene `SceneToLoad` names, here daily training.
        player.Get<Text>("SceneToLoad").text = "DailyTraining";
        player.Tap("FadeToScene");
        UntilScene(player, "DailyTraining");
    }

    [Fact]
    public void TheDesktopWindowKeepsItsShape()
    {
        var player = Start(2);
        Assert.Equal("MainMenuDesktop", player.Scene);
        // The desktop window keeps a width-to-height ratio of about 1.78. A window too tall is cut
        // to 1000/1.78 = 561 high, and one too short is widened to 600×1.78 = 1068.
        player.Run("resize 1000 680");
        player.Wait(1);
        Assert.Contains("window 1000x561", player.Render());
        player.Run("resize 1000 600");
        player.Wait(1);
        Assert.Contains("window 1068x600", player.Render());
    }

    [Fact]
    public void EscapeQuitsTheMenuAndLeavesSettingsAndDailyTraining()
    {
        var player = Start();
        // Escape leaves settings and daily training for the main menu. Only on the main menu does
        // it quit the application.
        foreach (var scene in new[] { "Settings", "DailyTraining" })
        {
            player.Load(scene);
            player.Key(KeyCode.Escape);
            UntilScene(player, "MainMenu");
        }
        Assert.False(Application.quitCalled);
        player.Key(KeyCode.Escape);
        Assert.True(Application.quitCalled);
    }
}
