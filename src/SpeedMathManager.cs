/*
 * Runs one timed arithmetic round. After setup on the first frame, a countdown that includes a
 * short get-ready phase drives the game each Update, while a repeating invoke slides finished
 * equations out and new ones in. CreateEquation builds a random problem for the selected mode,
 * then CreateAnswers fills six buttons with nearby fake values and overwrites one, chosen at
 * random, with the true result, remembered in correctbutton. AnswerButtonPressed scores the press,
 * starts the slide and makes the next problem, and when time runs out the counts go to GameData
 * and the animator gets a FadeOut trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class SpeedMathManager : MonoBehaviour
{
    /// <summary>
    /// Carries the name of the next scene; Quit and ShowResults write it just before setting the
    /// animator's FadeOut trigger, and no scene is loaded directly in this class.
    /// </summary>
    public Text SceneToLoad;
    public Animator animator;
    public Text countdown_timer;
    public Text equation;
    public Text equation_complete;
    public Image marking_correct;
    public Image marking_incorrect;
    public Button button_answer1;
    public Button button_answer2;
    public Button button_answer3;
    public Button button_answer4;
    public Button button_answer5;
    public Button button_answer6;
    public AudioSource sfx_correct;
    public AudioSource sfx_incorrect;
    public AudioSource sfx_clock;

    public Text debug;

    public Text get_ready_count;
    public Text get_ready_text;
    public Canvas get_ready_canvas;
    public GameObject get_ready_panel;

    public Canvas quit_canvas;

    /// <summary>
    /// Seconds left in the round, including the get-ready seconds that SetupGame adds.
    /// </summary>
    float timeremaining;
    float getreadytime;
    /// <summary>
    /// Horizontal offset of the slide animation, running from 0 down to -775.
    /// </summary>
    float equationx;
    /// <summary>
    /// Operands are drawn from 0 to numberlimit - 1, and offsetlimit bounds how far fake answers
    /// stray from the true one.
    /// </summary>
    int numberlimit;

    bool isSetup;
    bool paused;
    bool isAnimating;
    bool clockticked;

    /// <summary>
    /// Stays 100 until the first Update copies GameData.GameMode in.
    /// </summary>
    int gamemode = 100;
    int correctcount;
    int incorrectcount;
    int score;
    int record;
    int previousscore;
    int streak;
    int randomsign;
    int eqNum1;
    int eqNum2;
    int offsetlimit;
    int randomoffset;
    int eqAnswer;
    int randomtemp;
    int truefake;
    int randomanswer;
    int wronganswer;
    int temp;
    int random;
    int answer1value;
    int answer2value;
    int answer3value;
    int answer4value;
    int answer5value;
    int answer6value;
    /// <summary>
    /// Number 1 to 6 of the button holding the true answer; presses are judged only against this
    /// value.
    /// </summary>
    int correctbutton;

    string answerUpdate;
    string equationString;
    string signString;
    string answerString;

    bool sound = true;

	// Use this for initialization
	void Start ()
    {
        get_ready_canvas.GetComponent<Canvas>().enabled = true;

        LoadSettings();

        countdown_timer.text = "" + (int) timeremaining;

        // Runs every 0.03 s independently of Update and of pausing, until CountdownSeconds cancels
        // it when time is up.
        InvokeRepeating("AnimateEquation", 0.0f, 0.03f);

        // PlatformType 2 narrows the text outlines to one unit.
        if (GameData.PlatformType == 2)
        {
            equation.gameObject.GetComponent<Text>().GetComponent<Outline>().effectDistance = new Vector2(1, 1);
            equation_complete.gameObject.GetComponent<Text>().GetComponent<Outline>().effectDistance = new Vector2(1, 1);
            countdown_timer.gameObject.GetComponent<Text>().GetComponent<Outline>().effectDistance = new Vector2(1, 1);
        }

	}
	
	// Update is called once per frame
	void Update ()
    {
        // Setup runs on the first frame rather than in Start, and only once, because SetupGame
        // sets isSetup.
        if(!isSetup)
        {
            gamemode = GameData.GameMode;
            SetupGame();
        }

        if(!paused)
        {
            CountdownSeconds();
        }

        // Escape opens the quit dialog and stops the clock, but not while the get-ready overlay is
        // showing; any other Escape press closes the dialog and resumes.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(!paused && !get_ready_canvas.isActiveAndEnabled)
            {
                paused = true;
                quit_canvas.gameObject.SetActive(true);
            }
            else
            {
                CancelQuit();
            }
        }
    }

    void LoadSettings()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so sound stays on unless MuteSound was
        // saved as 1.
        var sndInt = PlayerPrefs.GetInt("MuteSound");

        if (sndInt == 1)
        {
            sound = false;
        }
        else
        {
            sound = true;
        }

    }

    void DebugOutput()
    {
        debug.text = "Game Mode: " + gamemode;
    }

    public void Quit()
    {
        GameData.FirstLaunch = 1;
        // Phone menu by default; PlatformType 1 and 2 switch to the iPad and desktop menus.
        SceneToLoad.text = "MainMenu";

        if (GameData.PlatformType == 1)
        {
            SceneToLoad.text = "MainMenuiPad";
        }
        if (GameData.PlatformType == 2)
        {
            SceneToLoad.text = "MainMenuDesktop";
        }

        animator.SetTrigger("FadeOut");
    }

    public void CancelQuit()
    {
        paused = false;
        quit_canvas.gameObject.SetActive(false);
    }

    void CountdownSeconds()
    {
        if (timeremaining > 0)
        {
            timeremaining -= Time.deltaTime;
            // The cast truncates, so 5.9 seconds left shows "5"; the clock sound plays on the
            // first frame that reads "5", and clockticked keeps it from repeating.
            countdown_timer.text = "" + (int) timeremaining;

            if(countdown_timer.text == "5" && sound && !clockticked)
            {
                sfx_clock.Play();
                clockticked = true;
            }

            // The get-ready overlay counts down on the same frames as the main timer, so the four
            // extra seconds are spent inside it.
            if (getreadytime > 0)
            {
                GetReadyCountdown();
                getreadytime -= Time.deltaTime;
                get_ready_canvas.gameObject.SetActive(true);
            }
            else
            {
                get_ready_canvas.gameObject.SetActive(false);
            }
        }
        else
        {
            // Once the clock reaches zero the slide animation stops and the results are handed
            // over.
            CancelInvoke("AnimateEquation");
            ShowResults();
            debug.text = "Done";
        }
    }

    void GetReadyCountdown()
    {
        get_ready_count.text = "" + (int)getreadytime;

        // Below one second the number is replaced by "Go!", and the panel and its texts fade out
        // over a quarter second.
        if (getreadytime < 1)
        {
            get_ready_count.text = "Go!";
            get_ready_panel.GetComponent<Image>().CrossFadeAlpha(0, 0.25f, false);
            get_ready_count.GetComponent<Text>().CrossFadeAlpha(0, 0.25f, false);
            get_ready_text.GetComponent<Text>().CrossFadeAlpha(0, 0.25f, false);
        }
    }

    void SetupGame()
    {
        score = 0;
        correctcount = 0;
        incorrectcount = 0;

        //prevents crash when timeleft in gamedata is not set
        timeremaining = GameData.Time;
        // Any time under 10, including an unset 0, becomes 20; a time of 60 becomes 64 after the
        // get-ready time is added.
        if (timeremaining < 10)
        {
            timeremaining = 20;
        }

        getreadytime = 4.0f;

        //gives the player an extra 4 seconds to get ready
        timeremaining += getreadytime;
        countdown_timer.text = "" + (int)timeremaining;

        isSetup = true;

 
        // Only modes 101 to 103 set the number ranges and read a saved record.
        if (gamemode == 101)
        {
            numberlimit = 10;
            offsetlimit = 4;
            record = PlayerPrefs.GetInt("Record101");
        }
        if (gamemode == 102)
        {
            numberlimit = 20;
            offsetlimit = 5;
            record = PlayerPrefs.GetInt("Record102");
        }
        if (gamemode == 103)
        {
            numberlimit = 30;
            offsetlimit = 5;
            record = PlayerPrefs.GetInt("Record103");
        }
           
        marking_correct.enabled = false;
        marking_incorrect.enabled = false;
        equation_complete.text = string.Empty;
        equation.text = string.Empty;

        CreateEquation();
        GetReadyCountdown();
            
 
    }

    void CreateEquation()
    {

        // No new problem is made once the time is used up.
        if (timeremaining > 0)
        {

            // Redraws when a subtraction would go negative, when both operands are 0, or when a
            // product's first factor exceeds a third of numberlimit, which is at most 3 in mode
            // 101.
            do
            {
                // Range with int arguments excludes the upper bound, so mode 101 draws 0 to 9.
                eqNum1 = UnityEngine.Random.Range(0, numberlimit);
                eqNum2 = UnityEngine.Random.Range(0, numberlimit);

                if (gamemode == 101 || gamemode == 102)
                {
                    // Modes 101 and 102 pick among subtraction, addition and multiplication; other
                    // modes can also pick division.
                    randomsign = UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    randomsign = UnityEngine.Random.Range(0, 4);
                }

                if (randomsign == 0)
                {
                    eqAnswer = eqNum1 - eqNum2;
                    signString = " - ";
                }

                if (randomsign == 1)
                {
                    eqAnswer = eqNum1 + eqNum2;
                    signString = " + ";
                }

                if (randomsign == 2)
                {
                    eqAnswer = eqNum1 * eqNum2;
                    signString = " × ";
                }

                // Division is built backwards so it always comes out even. The quotient is
                // eqNum1/4+1, the divisor is eqNum2/4+2, and their product becomes the dividend;
                // draws of 13 and 9 give 4 and 4, shown as "16 ÷ 4 = ?" with answer 4.
                if (randomsign == 3)
                {
                    eqNum1 = eqNum1 / 4;
                    eqNum2 = eqNum2 / 4;
                    eqNum1 = eqNum1 + 1;
                    eqNum2 = eqNum2 + 1;
                    eqNum2 = eqNum2 + 1;
                    eqAnswer = eqNum1 * eqNum2;
                    temp = eqAnswer;
                    eqAnswer = eqNum1;
                    eqNum1 = temp;
                    signString = " ÷ ";
                }


                equationString = eqNum1 + signString + eqNum2 + " = ?";

            } while (eqNum2 > eqNum1 && randomsign == 0 || eqNum2 == 0 && eqNum1 == 0 || eqNum1 > (numberlimit / 3) && randomsign == 2);

            equation.GetComponentInChildren<Text>().text = equationString;

            CreateAnswers();
            DebugOutput();
        }

    }

    void CreateAnswers()
    {
        // Each FakeAnswer call leaves one fake in answerUpdate, which goes straight onto the next
        // button.
        FakeAnswer();
        answer1value = eqAnswer - randomoffset;
        button_answer1.GetComponentInChildren<Text>().text = answerUpdate;

        FakeAnswer();
        answer2value = eqAnswer - randomoffset;
        button_answer2.GetComponentInChildren<Text>().text = answerUpdate;

        FakeAnswer();
        answer3value = eqAnswer - randomoffset;
        button_answer3.GetComponentInChildren<Text>().text = answerUpdate;

        FakeAnswer();
        answer4value = eqAnswer - randomoffset;
        button_answer4.GetComponentInChildren<Text>().text = answerUpdate;

        FakeAnswer();
        answer5value = eqAnswer - randomoffset;
        button_answer5.GetComponentInChildren<Text>().text = answerUpdate;

        FakeAnswer();
        answer6value = eqAnswer - randomoffset;
        button_answer6.GetComponentInChildren<Text>().text = answerUpdate;


        //at the end, just one of them is chosen at random and changed in the game
        //it's the correct one
        randomanswer = UnityEngine.Random.Range(0, 6);

        // The true answer replaces exactly one of the six fakes, chosen uniformly, and
        // correctbutton records which button holds it.
        if (randomanswer == 0)
        {
            button_answer1.GetComponentInChildren<Text>().text = "" + eqAnswer;
            answer1value = eqAnswer;
            correctbutton = 1;
        }

        if (randomanswer == 1)
        {
            button_answer2.GetComponentInChildren<Text>().text = "" + eqAnswer;
            answer2value = eqAnswer;
            correctbutton = 2;
        }

        if (randomanswer == 2)
        {
            button_answer3.GetComponentInChildren<Text>().text = "" + eqAnswer;
            answer3value = eqAnswer;
            correctbutton = 3;
        }

        if (randomanswer == 3)
        {
            button_answer4.GetComponentInChildren<Text>().text = "" + eqAnswer;
            answer4value = eqAnswer;
            correctbutton = 4;
        }

        if (randomanswer == 4)
        {
            button_answer5.GetComponentInChildren<Text>().text = "" + eqAnswer;
            answer5value = eqAnswer;
            correctbutton = 5;
        }

        if (randomanswer == 5)
        {
            button_answer6.GetComponentInChildren<Text>().text = "" + eqAnswer;
            answer6value = eqAnswer;
            correctbutton = 6;
        }
        
    }

    void FakeAnswer()
    {
        // The offset is shifted so it is never 0: with offsetlimit 4 it runs from 1 to 4, and with
        // 5 it runs from 1 to 5, so a fake never equals the answer before the sign step.
        randomoffset = UnityEngine.Random.Range(0, offsetlimit);

        randomoffset = (randomoffset + 2) - (offsetlimit / 3);

        // Picks at random whether the fake lies below or above the answer.
        randomtemp = UnityEngine.Random.Range(0, 2);

        if (randomtemp == 0)
        {
            truefake = eqAnswer - randomoffset;
        }

        if (randomtemp == 1)
        {
            truefake = eqAnswer + randomoffset;
        }

        // Negative fakes are made positive unless that would reproduce the true answer; with
        // answer 2, an offset of 4 downward gives -2, which stays -2, while answer 1 and offset 3
        // give -2, which becomes 2.
        if (truefake < 0 && (truefake * -1) != eqAnswer)
        {
            truefake = truefake * -1;
        }

        answerUpdate = "" + truefake;
    }

    void CorrectAnswer()
    {
        correctcount++;
        streak++;
        GameData.Correct = correctcount;
        // Shows the solved equation that slides out while the next problem slides in.
        equation_complete.text = eqNum1 + signString + eqNum2 + " = " + eqAnswer;
        if (sound)
        {
            sfx_correct.Play();
        }
        marking_correct.enabled = true;
        marking_incorrect.enabled = false;
    }

    void IncorrectAnswer()
    {
        incorrectcount++;
        streak = 0;
        GameData.Incorrect = incorrectcount;
        // The wrong choice is shown as the result, read from the pressed button's text.
        answerUpdate = eqNum1 + signString + eqNum2 + " = " + answerString;
        equation_complete.text = answerUpdate;
        if(sound)
        {
            sfx_incorrect.Play();
        }
        marking_correct.enabled = false;
        marking_incorrect.enabled = true;
    }

    public void TransitionEquation()
    {
        equationx = 0;
        // The completed equation starts in place and the new one waits 775 units to its right;
        // AnimateEquation then moves both.
        equation_complete.rectTransform.localPosition = new Vector3(equationx, 37, 0);
        equation.rectTransform.localPosition = new Vector3(equationx + 775, 37, 0);
        isAnimating = true;
    }

    void AnimateEquation()
    {

        // At 25 units per 0.03 s tick the slide reaches -775 after 31 ticks, about 0.93 s, after
        // which the markings return to their home positions and are hidden.
        if (isAnimating && equationx > -775)
        {
            equationx -= 25f;
            equation_complete.rectTransform.localPosition = new Vector3(equationx, 37, 0);
            equation.rectTransform.localPosition = new Vector3(equationx + 775, 37, 0);
            marking_correct.rectTransform.localPosition = new Vector3(equationx + 260, 37, 0);
            marking_incorrect.rectTransform.localPosition = new Vector3(equationx + 246, 42, 0);
            equation_complete.enabled = true;
        }
        else if (isAnimating)
        {
            isAnimating = false;
            equationx = 0;
            marking_correct.rectTransform.localPosition = new Vector3(260, 37, 0);
            marking_incorrect.rectTransform.localPosition = new Vector3(246, 42, 0);
            marking_correct.enabled = false;
            marking_incorrect.enabled = false;
            equation_complete.enabled = false;
        }

    }

    public void AnswerButtonPressed(int buttonnumber)
    {
        // Presses during a slide are ignored, so each problem is answered only once.
        if(!isAnimating)
        {
            if (buttonnumber == 1)
            {
                answerString = button_answer1.GetComponentInChildren<Text>().text;
                if (correctbutton == 1)
                {
                    CorrectAnswer();
                }
                else
                {
                    IncorrectAnswer();
                }
            }
            if (buttonnumber == 2)
            {
                answerString = button_answer2.GetComponentInChildren<Text>().text;
                if (correctbutton == 2)
                {
                    CorrectAnswer();
                }
                else
                {
                    IncorrectAnswer() ;
                }
            }
            if (buttonnumber == 3)
            {
                answerString = button_answer3.GetComponentInChildren<Text>().text;
                if (correctbutton == 3)
                {
                    CorrectAnswer();
                }
                else
                {
                    IncorrectAnswer();
                }
            }
            if (buttonnumber == 4)
            {
                answerString = button_answer4.GetComponentInChildren<Text>().text;
                if (correctbutton == 4)
                {
                    CorrectAnswer();
                }
                else
                {
                    IncorrectAnswer() ;
                }
            }
            if (buttonnumber == 5)
            {
                answerString = button_answer5.GetComponentInChildren<Text>().text;
                if (correctbutton == 5)
                {
                    CorrectAnswer();
                }
                else
                {
                    IncorrectAnswer();
                }
            }
            if (buttonnumber == 6)
            {
                answerString = button_answer6.GetComponentInChildren<Text>().text;
                if (correctbutton == 6)
                {
                    CorrectAnswer();
                }
                else
                {
                    IncorrectAnswer();
                }
            }

            TransitionEquation();

            // CreateEquation replaces the problem and the button labels at once; only the text
            // positions are animated.
            CreateEquation();

            Debug.Log("Streak: " + streak);
        }
    }

    void ShowResults()
    {
        // Each wrong answer cancels one right one and the score floors at 0, so 12 right and 15
        // wrong give 0.
        score = correctcount - incorrectcount;

        if (score < 0)
        {
            score = 0;
        }

        GameData.Correct = correctcount;
        GameData.Incorrect = incorrectcount;
        GameData.Score = score;
        // The record read in SetupGame is passed on unchanged; nothing here saves a new one.
        GameData.Record = record;

        SceneToLoad.text = "Results";
        animator.SetTrigger("FadeOut");
    }
}
