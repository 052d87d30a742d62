/*
 * Checks the rules behind the jobs: star bands, IQ rebasing, daily difficulty, the time bonus,
 * balloon order, sign checking and the fallbacks for an unset mode. Most tests set `GameData` or
 * private script fields directly (`SetField` on `player.Script`) to force one case, then read the
 * screen or saved values.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : PlayerTests
{
    [Fact]
    public void StarBandsAverageOnlyThePlayedModes()
    {
        // Modes never played do not drag the average down. Card count has 12 and 13 played and
        // gets three stars, while bubble burst and shape shift get none.
        var player = Start(0, ("Record101", 32), ("Record201", 4), ("Record301", 12), ("Record302", 13), ("Record503", 36), ("Record601", 11));
        Assert.Equal(new[] { "5", "0", "3", "0", "5", "1" },
            new[] { "SMstars", "BBstars", "CAstars", "SSstars", "COstars", "MSstars" }.Select(stars => player.Get<Image>(stars).sprite.name));
    }

    [Theory]
    [InlineData(172, "93", "Average")]
    [InlineData(250, "100", "Above Average")]
    [InlineData(310, "117", "Superior Intellect")]
    [InlineData(430, "135", "Genius")]
    [InlineData(550, "150", "Genius")]
    public void TheIqIsRebasedTowardItsBand(int firstTwoPercents, string iq, string band)
    {
        var player = Start();
        // Step 3 of daily training with a preset `DailyScore1` shows the IQ popup straight from
        // the results. Each row pairs a preset total with the IQ and band expected.
        GameData.isDailyTraining = true;
        GameData.DailyTrainingStep = 3;
        GameData.DailyScore1 = firstTwoPercents;
        GameData.GameMode = 101;
        GameData.Time = 60;
        GameData.Score = 13;
        player.Load("Results");
        player.Tap("NextExercise");
        player.Wait(5);
        Assert.Equal(iq, TextOf(player, "results_iqscore"));
        Assert.Equal(band, TextOf(player, "results_iqanalysis"));
        Assert.Equal(int.Parse(iq), PlayerPrefs.GetInt("IQ"));
    }

    [Theory]
    [InlineData(89, 1)]
    [InlineData(90, 2)]
    [InlineData(110, 3)]
    public void DailyDifficultyFollowsTheIqAndCapsThreeExercisesAtTwo(int iq, int difficulty)
    {
        var player = Start();
        GameData.IQ = iq;
        player.Load("DailyTraining");
        player.Wait(3);
        var bases = new[] { 1, 2, 3 }.Select(thumb => int.Parse(player.Get<Image>("exercise" + thumb + "thumb").sprite.name)).ToArray();
        player.Tap("BeginTraining");
        // IQ below 90 gives difficulty 1, 90 to 109 gives 2 and 110 or more gives 3. Base modes
        // 200 to 400 never go above 2.
        Assert.Equal(bases.Select(mode => mode + (mode >= 200 && mode <= 400 ? Math.Min(difficulty, 2) : difficulty)),
            new[] { GameData.DailyMode1, GameData.DailyMode2, GameData.DailyMode3 });
    }

    /// <summary>
    /// Worked numbers with a score of 14: 10 seconds gives x6 and 84, 30 gives x2 and 28, and 60
    /// gives x1 and 14. A time not in the table, 20, shows no bonus and a score of 0.
    /// </summary>
    [Theory]
    [InlineData(10, "x6", "84")]
    [InlineData(30, "x2", "28")]
    [InlineData(45, "x1.3", "18")]
    [InlineData(60, "x1", "14")]
    [InlineData(20, "", "0")]
    public void TheTimeBonusScalesTheScoreToSixtySeconds(int time, string bonus, string score)
    {
        var player = Start();
        GameData.GameMode = 101;
        GameData.Time = time;
        GameData.Correct = 14;
        GameData.Score = 14;
        player.Load("Results");
        Assert.Equal(bonus, TextOf(player, "results_timebonus"));
        Assert.Equal(score, TextOf(player, "results_score"));
    }

    [Fact]
    public void BalloonsBurstLowestFirstWithTiesOrHighestFirstInReverse()
    {
        var player = Start();
        GameData.GameMode = 201;
        GameData.Time = 60;
        player.Load("BalloonBurst");
        player.Wait(4.5);
        Assert.NotNull(player.Get<Image>("image_balloon1").sprite);
        // Each row sets the order flag and the three balloon values, then pops in the given order.
        // Equal values may pop either way round. In reverse order, popping the lowest first is
        // wrong at once.
        foreach (var (reverse, values, order, right) in new[]
        {
            (false, new[] { 7, 7, 12 }, new[] { 2, 1, 3 }, true),
            (true, new[] { 5, 9, 9 }, new[] { 1 }, false),
            (true, new[] { 5, 9, 9 }, new[] { 3, 2, 1 }, true),
        })
        {
            SetField(player.Script, "reverseballoons", reverse);
            for (int balloon = 1; balloon <= 3; balloon++)
                SetField(player.Script, "b" + balloon + "value", values[balloon - 1]);
            foreach (var balloon in order)
                player.Tap("Balloon" + balloon + "Pop");
            var screen = player.Render();
            Assert.Equal(right, screen.Contains("sfx_correct"));
            Assert.Equal(!right, screen.Contains("sfx_incorrect"));
            player.Wait(1);
        }
    }

    [Fact]
    public void MissingSignsCountsAnySignThatFitsAndRefusesDivisionByZero()
    {
        var player = Start();
        GameData.GameMode = 603;
        GameData.Time = 60;
        player.Load("MissingSigns");
        player.Wait(4.5);
        // 2 and 2 make 4 under both sign 1 and sign 2, so both count as right. With sign 3, 5 and
        // 0 is refused while 0 and 5 giving 0 is accepted.
        foreach (var (first, second, answer, sign, right) in new[] { (2, 2, 4, 1, true), (2, 2, 4, 2, true), (5, 0, 5, 3, false), (0, 5, 0, 3, true), (12, 11, 1, 3, false) })
        {
            SetField(player.Script, "eqNum1", first);
            SetField(player.Script, "eqNum2", second);
            SetField(player.Script, "eqAnswer", answer);
            player.Tap("AnswerButtonPressed", sign);
            Assert.Contains(right ? "sfx_correct" : "sfx_incorrect", player.Render());
            player.Wait(1.2);
        }
    }

    [Fact]
    public void UnknownModesFallBackAndEasyShapeShiftHidesTwoAnswers()
    {
        var player = Start();
        // Loaded straight after `Start`, with no mode set, color chaos falls back to 502, shows
        // purple and not orange, and card count falls back to 302.
        player.Load("ColorChaos");
        player.Wait(0.1);
        var screen = player.Render();
        Assert.Contains("debug: Game Mode: 502", screen);
        Assert.Contains("[button_purple]", screen);
        Assert.DoesNotContain("[button_orange]", screen);
        player.Load("CardCount");
        player.Wait(0.1);
        Assert.Contains("debug: Game Mode: 302", player.Render());

        // Easy shape shift shows answers up to the fourth and hides the fifth and sixth.
        GameData.GameMode = 401;
        player.Load("ShapeShift");
        player.Wait(0.1);
        screen = player.Render();
        Assert.Contains("[button_answer4]", screen);
        Assert.DoesNotContain("[button_answer5]", screen);
        Assert.DoesNotContain("[button_answer6]", screen);
    }
}
