/*
 * Runs one timed round of a color-naming game: a word naming a color appears in an ink color, and
 * the player must press the button for the ink, not the word. The first Update reads the mode and
 * round length from GameData. After that, Update drives one countdown that also covers a
 * four-second get-ready phase. Each press scores the round, locks input and uses Invoke to
 * schedule a fade-out and the next color. When time runs out, the totals go into GameData and a
 * fade trigger leads to the results scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ColorChaosManager : MonoBehaviour
{
    /// <summary>
    /// Replaced on the first Update by GameData.GameMode; SetupGame accepts only 501 to 503 and
    /// falls back to 502.
    /// </summary>
    private int gamemode = 500;
    public Text SceneToLoad;
    public Animator animator;
    public Text countdown_timer;
    public Text color;
    public Image marking_correct;
    public Image marking_incorrect;
	
	public Button button_red;
	public Button button_green;
	public Button button_blue;
	public Button button_yellow;
	public Button button_purple;
	public Button button_orange;
	public Button button_pink;
	
	public Text red;
	public Text green;
	public Text blue;
	public Text yellow;
	public Text purple;
	public Text orange;
	public Text pink;
	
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
    /// Holds the round length plus the get-ready seconds, so the get-ready phase is counted inside
    /// it.
    /// </summary>
    private float timeremaining;
    private float getreadytime;
    private float equationx;
    /// <summary>
    /// Number of colors in play (3, 5 or 7 by mode); both random draws in CreateColor pick from 1
    /// to this value.
    /// </summary>
    private int colorlimit;
    private bool isSetup;
    private bool paused;
    private bool isAnimating;
    private bool sound = true;
    /// <summary>
    /// Limits the clock sound to one play per round, since the timer label reads "5" for about a
    /// second of frames.
    /// </summary>
    private bool clockticked;
	
    private int correctcount;
    private int incorrectcount;
    private int score;
    private int record;
    private int previousscore;
    private int streak;
    private int randomsign;
    private int eqNum1;
    private int eqNum2;
    private int offsetlimit;
    private int randomoffset;
    private int eqAnswer;
    private int randomtemp;
    private int truefake;
    private int randomanswer;
    private int wronganswer;
	private int temp;
	private int random;
	/// <summary>
	/// Index 1 to 7 of the current ink color, in the order red, green, blue, yellow, purple,
	/// orange, pink; it starts at 0, so the first ink draw is never rejected.
	/// </summary>
	private int correctcolor;
	
    private string answerUpdate;
    private string equationString;
    private string signString;
    private string answerString;
	

    void Start ()
    {
        get_ready_canvas.GetComponent<Canvas>().enabled = true;
        LoadSettings();
        if (GameData.PlatformType == 2)
        {
            countdown_timer.gameObject.GetComponent<Text>().GetComponent<Outline>().effectDistance = new Vector2(1f,1f);
        }
        // timeremaining is still zero here because SetupGame runs on the first Update, so the
        // label shows 0 until then.
        countdown_timer.text = "" + (int) timeremaining;
    }


    void Update ()
    {
        if (!isSetup)
        {
            gamemode = GameData.GameMode;
            SetupGame ();
        }
        
        if (!paused)
        {
            CountdownSeconds ();
        }
        
        // Escape opens the quit dialog only while playing outside the get-ready phase; otherwise,
        // including when already paused, it closes the dialog and resumes.
        if (Input.GetKeyDown (KeyCode.Escape)) 
        {
            if (!paused && !get_ready_canvas.isActiveAndEnabled)
            {
                paused = true;
                quit_canvas.gameObject.SetActive(true);
            }
            else
            {
                CancelQuit ();
            }
        }
    }


    void LoadSettings ()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so sound stays on unless MuteSound is
        // exactly 1.
        int temp = PlayerPrefs.GetInt ("MuteSound");
        if (temp == 1) 
        {
            sound = false;
        }
        else
        {
            sound = true;
        }
    }


    void DebugOutput ()
    {
        debug.text = "Game Mode: " + gamemode;
    }


    public void Quit ()
    {
        GameData.FirstLaunch = 1;
        SceneToLoad.text = "MainMenu";
        // Platform types 1 and 2 choose their own main menu scene; any other value keeps
        // "MainMenu".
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


    public void CancelQuit ()
    {
        paused = false;
        quit_canvas.gameObject.SetActive(false);
    }


    void CountdownSeconds ()
    {
        // Both timers use the same frame delta, so the get-ready seconds are taken out of
        // timeremaining. Once it reaches zero, ShowResults runs on this frame and on every later
        // frame.
        if (timeremaining > 0) 
        {
            timeremaining -= Time.deltaTime;
            countdown_timer.text = "" + (int) timeremaining;
            if (countdown_timer.text == "5" && sound && !clockticked)
            {
                sfx_clock.Play ();
                clockticked = true;
            }
            
            if (getreadytime > 0)
            {
                GetReadyCountdown ();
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
            ShowResults ();
            debug.text = "Done";
        }
    }


    void GetReadyCountdown ()
    {
        get_ready_count.text = "" + (int) getreadytime;
        // With getreadytime at 4 the label reads 4, 3, 2, 1; below 1 it shows "Go!" while the
        // panel and both texts fade to clear over a quarter second.
        if (getreadytime < 1)
        {
            get_ready_count.text = "Go!";
            get_ready_panel.GetComponent<Image>().CrossFadeAlpha (0f, 0.25f, false);
            get_ready_count.GetComponent<Text>().CrossFadeAlpha (0f, 0.25f, false);
            get_ready_text.GetComponent<Text>().CrossFadeAlpha (0f, 0.25f, false);
        }
    }


    void SetupGame ()
    {
        score = 0;
        correctcount = 0;
        incorrectcount = 0;
		// A GameData.Time below 10, including an unset 0, becomes 20, and four get-ready seconds
		// are then added: Time 60 gives 64, Time 5 gives 24.
		timeremaining = GameData.Time;
		if (timeremaining < 10){
			timeremaining = 20;
		}
        getreadytime = 4;
        timeremaining += getreadytime;
        if (gamemode < 501 || gamemode > 503)
        {
            gamemode = 502;
        }
        countdown_timer.text = "" + (int) timeremaining;
        isSetup = true;
        // Each mode hides the buttons beyond its color count and loads its own stored record.
        if (gamemode == 501)
        {
            colorlimit = 3;
			
			button_yellow.gameObject.SetActive(false);
			button_purple.gameObject.SetActive(false);
			button_orange.gameObject.SetActive(false);
			button_pink.gameObject.SetActive(false);
			
            record = PlayerPrefs.GetInt("Record501");
        }
        if (gamemode == 502) 
        {
            colorlimit = 5;
            button_orange.gameObject.SetActive(false);
			button_pink.gameObject.SetActive(false);
            record = PlayerPrefs.GetInt("Record502");
        }
        if (gamemode == 503)
        {
            colorlimit = 7;
            record = PlayerPrefs.GetInt("Record503");
        }
        marking_correct.enabled = false;
        marking_incorrect.enabled = false;
        color.text = string.Empty;
        CreateColor ();
        GetReadyCountdown ();
    }


    void CreateColor ()
    {
        // Checked because ShowMarking schedules this call a second later, when time may be up; in
        // that case no new color appears and isAnimating stays true.
        if (timeremaining > 0)
        {
            marking_correct.enabled = false;
            marking_incorrect.enabled = false;
			
			// Random.Range with integers excludes the upper bound, so the +1 makes colorlimit
			// reachable. This draw sets only the word, which may match the ink or differ from it.
			temp = Random.Range (1,colorlimit+1);
			if (temp == 1){
				color.GetComponentInChildren<Text>().text = "Red";
			}	
			if (temp == 2){
				color.GetComponentInChildren<Text>().text = "Green";
			}
			if (temp == 3){
				color.GetComponentInChildren<Text>().text = "Blue";
			}
			if (temp == 4){
				color.GetComponentInChildren<Text>().text = "Yellow";
			}
			if (temp == 5){
				color.GetComponentInChildren<Text>().text = "Purple";
			}
			if (temp == 6){
				color.GetComponentInChildren<Text>().text = "Orange";
			}
			if (temp == 7){
				color.GetComponentInChildren<Text>().text = "Pink";
			}
			
			// The ink is redrawn until it differs from the previous round's ink, so the same
			// answer never comes twice in a row; with three colors, each round has two possible
			// inks.
			do
			{
				temp = Random.Range(1,colorlimit+1);
				if (temp == 1){
					color.color = red.color;
				}
				if (temp == 2){
					color.color = green.color;
				}
				if (temp == 3){
					color.color = blue.color;
				}
				if (temp == 4){
					color.color = yellow.color;
				}
				if (temp == 5){
					color.color = purple.color;
				}
				if (temp == 6){
					color.color = orange.color;
				}
				if (temp == 7){
					color.color = pink.color;
				}
			}
			while (temp == correctcolor);
			
			correctcolor = temp;
				
            isAnimating = false;
            FadeInColor ();
            DebugOutput ();
        }
    }


    void ShowMarking ()
    {
        // The marking stays for 0.6 s, the color then fades over 0.3 s, and the next color arrives
        // at 1 s.
        Invoke ("FadeOutColor", 0.6f);
        Invoke ("CreateColor", 1f);
    }


    void FadeOutColor ()
    {
        color.CrossFadeAlpha (0f, 0.3f, false);
    }


    void FadeInColor ()
    {
        color.CrossFadeAlpha (1f, 0.3f, false);
    }
  
    void CorrectAnswer ()
    {
		correctcount++;
        streak++;
        GameData.Correct = correctcount;
        if (sound) sfx_correct.Play ();
        marking_correct.enabled = true;
        marking_incorrect.enabled = false;
    }


    void IncorrectAnswer ()
    {
		incorrectcount++;
        streak = 0;
        GameData.Incorrect = incorrectcount;
        answerUpdate = "" + eqNum1 + (signString) + eqNum2 + " = " + answerString;
        if (sound) sfx_incorrect.Play ();
        marking_correct.enabled = false;
        marking_incorrect.enabled = true;
    }
	
    public void AnswerButtonPressed (int buttonnumber)
    {
        if (!isAnimating)
        {
			// Button numbers follow the same 1 to 7 color order as CreateColor. A number outside
			// that range scores nothing but still locks input and schedules the next color.
			if (buttonnumber == 1){
				if (correctcolor == 1){
					CorrectAnswer();
				}
				else {
					IncorrectAnswer();
				}
			}
			if (buttonnumber == 2){
				if (correctcolor == 2){
					CorrectAnswer();
				}
				else {
					IncorrectAnswer();
				}
			}
			if (buttonnumber == 3){
				if (correctcolor == 3){
					CorrectAnswer();
				}
				else {
					IncorrectAnswer();
				}
			}
			if (buttonnumber == 4){
				if (correctcolor == 4){
					CorrectAnswer();
				}
				else {
					IncorrectAnswer();
				}
			}
			if (buttonnumber == 5){
				if (correctcolor == 5){
					CorrectAnswer();
				}
				else {
					IncorrectAnswer();
				}
			}
			if (buttonnumber == 6){
				if (correctcolor == 6){
					CorrectAnswer();
				}
				else {
					IncorrectAnswer();
				}
			}
			if (buttonnumber == 7){
				if (correctcolor == 7){
					CorrectAnswer();
				}
				else {
					IncorrectAnswer();
				}
			}
			isAnimating = true;
            ShowMarking ();
            Debug.Log ("Streak: " + streak);
        }
    }


    void ShowResults ()
    {
        // Score is correct minus incorrect, floored at zero: 12 and 3 give 9, 12 and 15 give 0.
        score = correctcount - incorrectcount;
        
        if (score < 0)
        {
            score = 0;
        }
        GameData.Correct = correctcount;
        GameData.Incorrect = incorrectcount;
        GameData.Score = score;
        // The record passed on is the one read in SetupGame; nothing here stores a new record.
        GameData.Record = record;
        
        SceneToLoad.text = "Results";
        animator.SetTrigger("FadeOut");
    }

}
