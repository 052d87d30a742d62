/*
 * Shows the end-of-round results screen, shared by every game mode, and decides what happens next.
 * Start reads the finished round from GameData, applies the time multiplier to the score, fills in
 * the labels and stores a new record. The player then replays the mode or quits to the menu, where
 * an ad may play first. In daily training, NextExercise instead saves this round's percentage and
 * moves on to the next mode. After the third round it computes an IQ value and animates a popup, a
 * counting number and a drumroll through repeated Invoke callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ResultsManager : MonoBehaviour
{


    /// <summary>
    /// Its text holds the name of the scene to move to; every path sets it before firing the
    /// animator's FadeOut trigger.
    /// </summary>
    public Text SceneToLoad;
    public Animator animator;
    public Canvas iqpopup;
    public Button playagainbutton;
    public Button quitbutton;
    public Button nextexercisebutton;
    public Button iqquitbutton;
    public AudioSource sfx_scorebad;
    public AudioSource sfx_scoregood;
    public AudioSource sfx_scorenew;
    public AudioSource sfx_drumroll;

    private string analysis;
    private string gamemodeshort;
    private string gamemodelong;
    private string gamedifficulty;
    public Text game_mode;
    public Text game_difficulty;
    public Text game_time;

    public Text results_correct;
    public Text results_incorrect;
    public Text results_timebonus;
    public Text results_speed;
    public Text results_accuracy;
    public Text results_score;
    public Text results_record;
    public Text results_iqscore;
    public Text results_iqanalysis;


    private int correct;
    private int incorrect;
    private int score;
    private int record;
    private int gamemode;
    private int time;
    /// <summary>
    /// Number shown by RollupIQ as it counts up to GameData.IQ; it starts at 0 and rises by one per
    /// tick.
    /// </summary>
    private int rollup;

    /// <summary>
    /// Tick counter for ShowIQPopup; it starts at 0, and the popup settles on tick 12.
    /// </summary>
    private int popupanimatestep;
    private float popupscalerstep;

    private double speed;
    private double scorepercent;

    /// <summary>
    /// False only when the MuteSound preference is 1; it gates every Play call in this class.
    /// </summary>
    private bool sound = true;

    // Use this for initialization

    void Start()
    {

        if (GameData.isAdSupported == true)
        {
            // The ads service is started here so that QuitToMenu can later check
            // Advertisement.IsReady.
            Advertisement.Initialize(GameData.gameId);

        }

        // Loads the mute setting first, so the drumroll and score sounds respect it later in the
        // flow.
        LoadSettings();

        this.iqpopup.enabled = false;

        gamemode = GameData.GameMode;

        correct = GameData.Correct;
        incorrect = GameData.Incorrect;
        score = GameData.Score;
        record = GameData.Record;
        time = GameData.Time;

        // Daily training replaces Play Again and Quit with a single Next button; on the third step
        // that button leads to the IQ result.
        if (GameData.isDailyTraining == true)
        {
            this.playagainbutton.gameObject.SetActive(false);
            this.quitbutton.gameObject.SetActive(false);
            this.nextexercisebutton.gameObject.SetActive(true);

            if (GameData.DailyTrainingStep == 3)
            {
                this.nextexercisebutton.GetComponentInChildren<Text>().text = "Brain App IQ";
            }

        }
        else
        {
            this.playagainbutton.gameObject.SetActive(true);
            this.quitbutton.gameObject.SetActive(true);
            this.nextexercisebutton.gameObject.SetActive(false);

        }



        // The multiplier must be applied before the score label is filled and before
        // CalcScorePercent reads score.
        CalcTimeBonus();

        if (correct + incorrect > 0)
        {
            CalcSpeed();
        }

        // With no correct answers the accuracy label is not touched, and CalcAccuracy never sees a
        // zero total.
        if (correct > 0)
        {
            CalcAccuracy();
        }

        // The code is game type times 100 plus a difficulty digit. For example, 302 gives "Card
        // Count" and "Normal".
        if (gamemode >= 101 && gamemode <= 103)
        {
            gamemodeshort = "Speed Math";
        }
        if (gamemode == 201 || gamemode == 202)
        {
            gamemodeshort = "Balloon Burst";

        }
        if (gamemode == 301 || gamemode == 302)
        {
            gamemodeshort = "Card Count";

        }
        if (gamemode == 401 || gamemode == 402)
        {
            gamemodeshort = "Shape Shift";

        }
        if (gamemode >= 501 && gamemode <= 503)
        {
            gamemodeshort = "Color Chaos";

        }
        if (gamemode >= 601 && gamemode <= 603)
        {
            gamemodeshort = "Missing Signs";

        }
        if (gamemode == 101 || gamemode == 201 || gamemode == 301 || gamemode == 401 || gamemode == 501 || gamemode == 601)
        {
            gamedifficulty = "Easy";
        }
        if (gamemode == 102 || gamemode == 202 || gamemode == 302 || gamemode == 402 || gamemode == 502 || gamemode == 602)
        {
            gamedifficulty = "Normal";
        }
        // Only these three game types have an Advanced level (code ending in 3).
        if (gamemode == 103 || gamemode == 503 || gamemode == 603)
        {
            gamedifficulty = "Advanced";
        }

        game_mode.text = gamemodeshort;
        game_difficulty.text = gamedifficulty;
        game_time.text = time + " Seconds";


        results_correct.text = correct.ToString();
        results_incorrect.text = incorrect.ToString();
        results_score.text = score.ToString();
        // The record label is filled here, before the check below updates record.
        results_record.text = record.ToString();

        CalcScorePercent();

        // A record is stored only when this round's multiplied score is strictly higher than the
        // stored one.
        if (score > record)
        {
            record = score;
            SaveResults();

        }

    }

    /// <summary>
    /// Scales score by round length: a 10 s round is x6, 30 s is x2, 45 s is x1.33 and 60 s is x1.
    /// For example, a score of 7 in a 45 s round gives 9.31, truncated to 9. Any other length
    /// leaves the multiplier at 0, so score becomes 0 and the bonus label keeps its previous text.
    /// </summary>
    private void CalcTimeBonus()
    {

        double tmptimebonus = 0;

        if (time == 10)
        {
            tmptimebonus = score * 6;
            this.results_timebonus.text = "x6";
        }
        if (time == 60)
        {
            tmptimebonus = score * 1;
            this.results_timebonus.text = "x1";
        }
        if (time == 30)
        {
            tmptimebonus = score * 2;
            this.results_timebonus.text = "x2";
        }
        if (time == 45)
        {
            tmptimebonus = score * 1.33;
            this.results_timebonus.text = "x1.3";
        }


        this.score = (int)tmptimebonus;

    }

    /// <summary>
    /// Speed is the number of answers given, as a percentage of a per-game expected count. That
    /// count is the round length times a factor. For example, Speed Math over 60 s expects 42
    /// answers, so 42 attempts give 100% and 21 give 50%. Values above 100% are not capped.
    /// </summary>
    private void CalcSpeed()
    {

        double tmpspeedbase = 0;
        double tmpspeedvalue = 0;

        if (gamemode >= 101 && gamemode <= 103)
        {
            tmpspeedbase = time * 0.7;
        }
        if (gamemode == 201 || gamemode == 202)
        {
            tmpspeedbase = time * 0.5;
        }
        if (gamemode == 301 || gamemode == 302)
        {
            tmpspeedbase = time * 0.4;
        }
        if (gamemode == 401 || gamemode == 402)
        {
            tmpspeedbase = time * 0.25;
        }
        if (gamemode >= 501 && gamemode <= 503)
        {
            tmpspeedbase = time * 0.9;
        }
        if (gamemode >= 601 && gamemode <= 603)
        {
            tmpspeedbase = time * 0.7;
        }

        if ((correct + incorrect) > 0)
        {
            tmpspeedvalue = ((correct + incorrect) / tmpspeedbase) * 100;
        }
        else
        {
            tmpspeedvalue = 0;
        }

        this.speed = tmpspeedvalue;

        this.results_speed.text = speed.ToString("N0") + "%";
    }

    /// <summary>
    /// Accuracy is 100 minus the incorrect share. For example, 8 correct and 2 incorrect give 20%
    /// incorrect, so 80% accuracy, shown with no decimals.
    /// </summary>
    private void CalcAccuracy()
    {

        float incper = 0f;
        float accper = 0f;
        float corperfloat = this.correct;
        float incperfloat = this.incorrect;

        incper = (incperfloat / (corperfloat + incperfloat)) * 100;

        accper = (incper - 100) * -1;

        this.results_accuracy.text = accper.ToString("N0") + "%";
    }

    private void LoadSettings()
    {

        // GetInt returns 0 for a missing key, so sound stays on until the player sets MuteSound to
        // 1.
        int tmpMuteSound = PlayerPrefs.GetInt("MuteSound");
        if (tmpMuteSound == 1)
        {
            sound = false;
        }
        else
        {
            sound = true;
        }

    }

    /// <summary>
    /// Writes the record under the key "Record" plus the mode code, for example "Record402". Mode
    /// codes outside the listed fifteen write nothing.
    /// </summary>
    void SaveResults()
    {

        if (gamemode == 101)
        {
            PlayerPrefs.SetInt("Record101", record);
        }

        if (gamemode == 102)
        {
            PlayerPrefs.SetInt("Record102", record);
        }

        if (gamemode == 103)
        {
            PlayerPrefs.SetInt("Record103", record);
        }

        if (gamemode == 201)
        {
            PlayerPrefs.SetInt("Record201", record);
        }

        if (gamemode == 202)
        {
            PlayerPrefs.SetInt("Record202", record);
        }

        if (gamemode == 301)
        {
            PlayerPrefs.SetInt("Record301", record);
        }

        if (gamemode == 302)
        {
            PlayerPrefs.SetInt("Record302", record);
        }

        if (gamemode == 401)
        {
            PlayerPrefs.SetInt("Record401", record);
        }

        if (gamemode == 402)
        {
            PlayerPrefs.SetInt("Record402", record);
        }

        if (gamemode == 501)
        {
            PlayerPrefs.SetInt("Record501", record);
        }

        if (gamemode == 502)
        {
            PlayerPrefs.SetInt("Record502", record);
        }

        if (gamemode == 503)
        {
            PlayerPrefs.SetInt("Record503", record);
        }

        if (gamemode == 601)
        {
            PlayerPrefs.SetInt("Record601", record);
        }

        if (gamemode == 602)
        {
            PlayerPrefs.SetInt("Record602", record);
        }

        if (gamemode == 603)
        {
            PlayerPrefs.SetInt("Record603", record);
        }


    }

    /// <summary>
    /// Handles the Next button during daily training, driven by GameData.DailyTrainingStep (1 to
    /// 3). Steps 1 and 2 store this round's percentage, switch GameData.GameMode to the next daily
    /// mode and load that game's scene. Step 3 stores the last percentage and starts the IQ reveal
    /// without leaving the scene.
    /// </summary>
    public void NextExercise()
    {

        // This runs before GameMode is reassigned, so the percentage uses the divisor of the mode
        // just played.
        CalcScorePercent();

        if (GameData.DailyTrainingStep == 1)
        {
            Debug.Log("ScorePercent: " + this.scorepercent);
            // The percentage is truncated to an int, so 96.15 is stored as 96.
            GameData.DailyScore1 = (int)this.scorepercent;
            GameData.GameMode = GameData.DailyMode2;
        }

        if (GameData.DailyTrainingStep == 2)
        {
            Debug.Log("ScorePercent: " + this.scorepercent);
            GameData.DailyScore2 = (int)this.scorepercent;
            GameData.GameMode = GameData.DailyMode3;
        }

        // The popup check keeps later taps from computing the IQ again and restarting the
        // animation once the popup is showing.
        if (GameData.DailyTrainingStep == 3 && this.iqpopup.enabled == false)
        {
            Debug.Log("ScorePercent: " + this.scorepercent);
            GameData.DailyScore3 = (int)this.scorepercent;
            CalcIQ();
            InvokeRepeating("ShowIQPopup", 0.0f, 0.04f);
            

        }

        Debug.Log("GameData.GameMode: " + GameData.GameMode);
        // GameMode now holds the next daily mode, so the scene name chosen here is the next game's
        // scene.
        if (GameData.DailyTrainingStep < 3)
        {

            if (GameData.GameMode >= 101 && GameData.GameMode <= 103)
            {
                this.SceneToLoad.text = "SpeedMath";

            }

            if (GameData.GameMode >= 201 && GameData.GameMode <= 203)
            {
                this.SceneToLoad.text = "BalloonBurst";
            }

            if (GameData.GameMode >= 301 && GameData.GameMode <= 303)
            {
                this.SceneToLoad.text = "CardCount";

            }

            if (GameData.GameMode >= 401 && GameData.GameMode <= 403)
            {
                this.SceneToLoad.text = "ShapeShift";
            }

            if (GameData.GameMode >= 501 && GameData.GameMode <= 503)
            {
                this.SceneToLoad.text = "ColorChaos";

            }

            if (GameData.GameMode >= 601 && GameData.GameMode <= 603)
            {
                this.SceneToLoad.text = "MissingSigns";
            }

            GameData.DailyTrainingStep++;
            this.animator.SetTrigger("FadeOut");

        }

    }

    /// <summary>
    /// Runs every 0.04 s. On ticks 0 to 10 it grows the popup in equal steps up to 0.8733656. On
    /// tick 11 it overshoots to 10.5 steps (about 0.917). On tick 12 it settles back to 0.8733656
    /// and stops itself, so the whole animation lasts about half a second.
    /// </summary>
    private void ShowIQPopup()
    {

        this.popupscalerstep = 0.08733656f;
        this.iqpopup.enabled = true;


        if (this.popupanimatestep < 11)
        {

            this.iqpopup.transform.localScale = new Vector3(popupscalerstep * this.popupanimatestep, popupscalerstep * this.popupanimatestep, 0.8733656f);

        }

        if (this.popupanimatestep == 11)
        {

            this.iqpopup.transform.localScale = new Vector3((popupscalerstep * this.popupanimatestep) - (popupscalerstep / 2), (popupscalerstep * this.popupanimatestep) - (popupscalerstep / 2), 0.8733656f);

        }

        if (this.popupanimatestep == 12)
        {
            this.iqpopup.transform.localScale = new Vector3(0.8733656f, 0.8733656f, 0.8733656f);

            CancelInvoke("ShowIQPopup");

        }

        this.popupanimatestep++;

    }

    /// <summary>
    /// Turns the multiplied score into a percentage of a fixed per-game divisor. For example, Card
    /// Count divides by 9, so a score of 9 gives 100% and 12 gives about 133%. There is no upper
    /// cap. A score of 0, or a mode outside the listed ranges, gives 0.
    /// </summary>
    void CalcScorePercent()
    {

        this.scorepercent = 0;
        double scorepercenttmp = score;

        // This reads GameData.GameMode rather than the local gamemode field. In NextExercise it is
        // called before that value changes, so both match there.
        if (GameData.GameMode >= 101 && GameData.GameMode <= 103 && this.score > 0)
        {
            this.scorepercent = (scorepercenttmp / 26.0) * 100;
        }

        if (GameData.GameMode >= 201 && GameData.GameMode <= 203 && this.score > 0)
        {
            this.scorepercent = (scorepercenttmp / 16.0) * 100;
        }

        if (GameData.GameMode >= 301 && GameData.GameMode <= 303 && this.score > 0)
        {
            this.scorepercent = (scorepercenttmp / 9.0) * 100;
        }

        if (GameData.GameMode >= 401 && GameData.GameMode <= 403 && this.score > 0)
        {
            this.scorepercent = (scorepercenttmp / 5.0) * 100;
        }

        if (GameData.GameMode >= 501 && GameData.GameMode <= 503 && this.score > 0)
        {
            this.scorepercent = (scorepercenttmp / 26.0) * 100;
        }

        if (GameData.GameMode >= 601 && GameData.GameMode <= 603 && this.score > 0)
        {
            this.scorepercent = (scorepercenttmp / 24.0) * 100;
        }

        Debug.Log("GameMode: " + GameData.GameMode + " Score: " + score + " Percent: " + scorepercent + " Scoref: " + scorepercenttmp);

    }

    /// <summary>
    /// Averages the three daily percentages into a base of 100 with integer division. For example,
    /// 80+90+100=270 gives 570/6 = 95. Below 100, the value is pulled halfway toward 100, so 95
    /// becomes 97. From 101 to 125 it moves halfway toward 125, and from 126 to 139 halfway toward
    /// 140. Exactly 100, and anything from 140 up, stay as they are. Three zero rounds give 50,
    /// then 75.
    /// </summary>
    private void CalcIQ()
    {

        int tmpscore = GameData.DailyScore1 + GameData.DailyScore2 + GameData.DailyScore3;
        GameData.IQ = (tmpscore + 300) / 6;

        double iqrebased = 100;

        if (GameData.IQ < 100)
        {
            iqrebased = (GameData.IQ + 100) / 2;
        }

        if (GameData.IQ > 100 && GameData.IQ <= 125)
        {
            iqrebased = (GameData.IQ + 125) / 2;
        }

        if (GameData.IQ > 125 && GameData.IQ < 140)
        {
            iqrebased = (GameData.IQ + 140) / 2;
        }

        if (GameData.IQ >= 140)
        {
            iqrebased = GameData.IQ;
        }

        GameData.IQ = (int)iqrebased;

        Debug.Log("BrainAppIQ: " + GameData.IQ);

        // The final value is kept in PlayerPrefs under "IQ" as well as in GameData.
        PlayerPrefs.SetInt("IQ", GameData.IQ);

        // The text bands run from the lowest up: below 85, 85–99, 100–114, 115–129, and 130 or
        // more.
        if (GameData.IQ < 85)
        {
            results_iqanalysis.text = "Below Average";

        }

        if (GameData.IQ >= 85 && GameData.IQ < 100)
        {
            results_iqanalysis.text = "Average";

        }

        if (GameData.IQ >= 100 && GameData.IQ < 115)
        {
            results_iqanalysis.text = "Above Average";

        }

        if (GameData.IQ >= 115 && GameData.IQ < 130)
        {
            results_iqanalysis.text = "Superior Intellect";

        }

        if (GameData.IQ >= 130)
        {
            results_iqanalysis.text = "Genius";

        }

        // The quit button is hidden, and the analysis text made fully transparent at once, so both
        // can be revealed after the count-up ends.
        iqquitbutton.gameObject.SetActive(false);
        results_iqanalysis.CrossFadeAlpha(0.0f, 0f, false);
        // The drumroll starts silent and RollupIQ raises its volume as the number climbs.
        sfx_drumroll.volume = 0;

        if (sound == true)
        {
            sfx_drumroll.Play();

        }


        InvokeRepeating("RollupIQ", 0.1f, 0.025f);

    }

    /// <summary>
    /// Each tick adds one to the displayed number and 0.01 to the drumroll volume, so the volume
    /// reaches 1 after 100 ticks (about 2.5 s at 0.025 s per tick). When the number reaches the IQ
    /// value, the tick fades in the analysis text over 0.5 s, cancels itself and plays the bad
    /// sound below 90 or the good sound otherwise. The quit button appears 2 s later.
    /// </summary>
    private void RollupIQ()
    {

        if (rollup < GameData.IQ)
        {

            rollup++;
            results_iqscore.text = rollup.ToString();

            if (sfx_drumroll.volume < 1)
            {
                sfx_drumroll.volume = sfx_drumroll.volume + 0.01f;
            }

        }
        else
        {
            results_iqanalysis.CrossFadeAlpha(1.0f, 0.5f, false);
            CancelInvoke("RollupIQ");

            if (sound == true)
            {
                sfx_drumroll.Stop();

                if (GameData.IQ < 90)
                {
                    sfx_scorebad.Play();
                }

                if (GameData.IQ >= 90)
                {
                    sfx_scoregood.Play();
                }
            }

            Invoke("ShowIQQuitButton", 2);

        }

    }

    private void ShowIQQuitButton()
    {

        iqquitbutton.gameObject.SetActive(true);

    }


    /// <summary>
    /// Reloads the scene of the mode just played. Mode codes outside the listed ranges leave
    /// SceneToLoad unchanged and fire no fade.
    /// </summary>
    public void PlayAgain()
    {

        if (gamemode >= 101 && gamemode <= 103)
        {
            this.SceneToLoad.text = "SpeedMath";
            this.animator.SetTrigger("FadeOut");
        }

        if (gamemode == 201 || gamemode == 202)
        {
            this.SceneToLoad.text = "BalloonBurst";
            this.animator.SetTrigger("FadeOut");

        }

        if (gamemode == 301 || gamemode == 302)
        {
            this.SceneToLoad.text = "CardCount";
            this.animator.SetTrigger("FadeOut");
        }

        if (gamemode == 401 || gamemode == 402)
        {
            this.SceneToLoad.text = "ShapeShift";
            this.animator.SetTrigger("FadeOut");
        }

        if (gamemode >= 501 && gamemode <= 503)
        {
            this.SceneToLoad.text = "ColorChaos";
            this.animator.SetTrigger("FadeOut");
        }

        if (gamemode >= 601 && gamemode <= 603)
        {
            this.SceneToLoad.text = "MissingSigns";
            this.animator.SetTrigger("FadeOut");
        }

    }

    public void QuitToMenu()
    {

        // Sets GameData.FirstLaunch to 1 before going back to the menu.
        GameData.FirstLaunch = 1;
        this.SceneToLoad.text = "MainMenu";

        // PlatformType 1 and 2 pick tablet and desktop menu scenes; any other value keeps
        // "MainMenu".
        if (GameData.PlatformType == 1)
        {
            this.SceneToLoad.text = "MainMenuiPad";
        }

        if (GameData.PlatformType == 2)
        {
            this.SceneToLoad.text = "MainMenuDesktop";
        }

        // With no ad support or no network, the fade starts at once. Otherwise the fade waits for
        // the "video" ad's callback, or starts at once if no ad is ready.
        if (GameData.isAdSupported == false || Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.animator.SetTrigger("FadeOut");
        }

        else
        {
            this.quitbutton.GetComponentInChildren<Text>().text = "Please wait...";
            if (Advertisement.IsReady("video"))
            {
                var options = new ShowOptions { resultCallback = HandleShowAdResult };
                Advertisement.Show("video", options);
            }
            else
            {
                this.animator.SetTrigger("FadeOut");
            }

        }

    }

    /// <summary>
    /// All three outcomes end the same way; they differ only in the log message.
    /// </summary>
    private void HandleShowAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown. ");
                this.animator.SetTrigger("FadeOut");

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                this.animator.SetTrigger("FadeOut");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                this.animator.SetTrigger("FadeOut");
                break;
        }
    }

}
