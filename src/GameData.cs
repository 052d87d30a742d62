/*
 * Passes values between scenes through static fields, which keep their values across scene loads,
 * using plain get and set properties with no checks. The color game reads the mode, time and
 * platform type, and writes the correct, incorrect, score and record values for the results scene.
 */
using UnityEngine;

public static class GameData
{
    /// <summary>
    /// Stays 0 unless set; ColorChaosManager treats 0 as out of range and plays mode 502.
    /// </summary>
    private static int gamemode;
    private static int correct;
    private static int incorrect;
    private static int score;
    private static int record;

    private static int firstlaunch;
    /// <summary>
    /// Stays 0 unless set; ColorChaosManager turns any value below 10 into a 20-second round.
    /// </summary>
    private static int time;
    private static int dailymode1;
    private static int dailymode2;
    private static int dailymode3;

    private static int dailytrainingstep;
    private static int dailyscore1;
    private static int dailyscore2;
    private static int dailyscore3;
    private static int iq;

    private static bool isdailytraining;
    /// <summary>
    /// Starts true; every other field except gameid starts at zero or false.
    /// </summary>
    private static bool isadsupported = true;
    private static string gameid = "YOUR_GAME_ID";

    private static int platformtype; //0 = am 1 = ipad 2 = Desktop


    public static string gameId
    {
        get { return gameid; }
        set { gameid = value; }
    }

    public static int FirstLaunch
    {
        get { return firstlaunch; }
        set { firstlaunch = value; }
    }

    public static int PlatformType
    {
        get { return platformtype; }
        set { platformtype = value; }
    }

    public static int IQ
    {
        get { return iq; }
        set { iq = value; }
    }

    public static int DailyMode1
    {
        get { return dailymode1; }
        set { dailymode1 = value; }
    }

    public static int DailyMode2
    {
        get { return dailymode2; }
        set { dailymode2 = value; }
    }

    public static int DailyMode3
    {
        get { return dailymode3; }
        set { dailymode3 = value; }
    }

    public static int DailyScore1
    {
        get { return dailyscore1; }
        set { dailyscore1 = value; }
    }

    public static int DailyScore2
    {
        get { return dailyscore2; }
        set { dailyscore2 = value; }
    }

    public static int DailyScore3
    {
        get { return dailyscore3; }
        set { dailyscore3 = value; }
    }


    public static int DailyTrainingStep
    {
        get { return dailytrainingstep; }
        set { dailytrainingstep = value; }
    }

    public static bool isDailyTraining
    {
        get { return isdailytraining; }
        set { isdailytraining = value; }
    }

    public static bool isAdSupported
    {
        get { return isadsupported; }
        set { isadsupported = value; }
    }

    public static int GameMode
    {
        get { return gamemode; }
        set { gamemode = value; }
    }


    public static int Correct
    {
        get { return correct; }
        set { correct = value; }
    }

    public static int Incorrect
    {
        get { return incorrect; }
        set { incorrect = value; }
    }

    public static int Score
    {
        get { return score; }
        set { score = value; }
    }

    /// <summary>
    /// ColorChaosManager fills this from the PlayerPrefs record for the current mode when the round
    /// ends.
    /// </summary>
    public static int Record
    {
        get { return record; }
        set { record = value; }
    }

    public static int Time
    {
        get { return time; }
        set { time = value; }
    }


}
