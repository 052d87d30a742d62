/*
 * Drives the main menu: it loads saved settings and best scores, shows a description and best
 * score for the chosen exercise, and turns the difficulty and time picks into a game mode code and
 * a scene name. Start loads settings (which loads scores and star ratings) before SetupMenu(0)
 * builds the welcome screen. After that, UI events call SetupMenu with a menu mode, and
 * StartEngine later reads that stored mode together with the dropdowns. On ad-supported builds an
 * exercise needs an unlock stamp matching today's day of month. A finished rewarded advert writes
 * that stamp, saves it to PlayerPrefs and rebuilds the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement; // necessary for unloading all scenes on startup
using UnityEngine.Events;
using UnityEngine.UI; //For accessing UI elements
using UnityEngine.Advertisements;
using System;

public class MenuManager : MonoBehaviour {

    //UI Elements
    public Text exercise_header;
    public Text exercise_desc;
	public Text welcome_text;
    public Text exercise_bestscore;
	public Text SceneToLoad;
	/// <summary>
	/// Score table labels, one per exercise and difficulty code, plus the IQ value and its verbal
	/// band; LoadScores fills them all.
	/// </summary>
	public Text Record101, Record102, Record103, Record201, Record202, Record301, Record302, Record401, Record402, Record501, Record502, Record503, Record601, Record602, Record603, IQ, IQanalysis;
	public AudioSource click_sound, startup_sound;
	public Animator animator; //for animation transitions
	/// <summary>
	/// The "_3" dropdowns serve exercises with three difficulties (codes 100, 500, 600) and the
	/// "_2" ones serve those with two (200, 300, 400); the droptime dropdowns pick 30, 45 or 60
	/// seconds by index 0, 1 or 2.
	/// </summary>
	public Dropdown dropdown_3, dropdown_2, droptime_3, droptime_2;
	public Canvas canvas_difficulty2, canvas_difficulty3, canvas_exercisemode, canvas_scoremode, canvas_iq, canvas_unlock;
	public Button button_unlockexercise, button_watchad;
	/// <summary>
	/// Sprites for zero to five stars, loaded from Resources each time UpdateStars runs.
	/// </summary>
	private Sprite stars0, stars1, stars2, stars3, stars4, stars5;
	public Image SMstars, BBstars, CAstars, COstars, SSstars, MSstars;
	public TextAsset tips;
	
	//Variables
 	private string headertext = string.Empty;
	private string desctext = string.Empty;
    private string recordtext = string.Empty;
    private bool sound = true;
	/// <summary>
	/// Current menu mode: 0 for the welcome screen, 10 for the score view, or an exercise base code
	/// from 100 to 600; UpdateRecordString, StartEngine and HandleShowAdResult all branch on it.
	/// </summary>
	private int gamemode;
	public int selectedtime;
	private string tip;
	/// <summary>
	/// Running sum of stars across the six exercise groups, from 0 to 30, rebuilt on each
	/// UpdateStars call.
	/// </summary>
	private int starcount = 0;
	private int record101 = 0, record102 = 0, record103 = 0, record201 = 0, record202 = 0, record301 = 0, record302 = 0, record303 = 0, record401 = 0, record402 = 0, record501 = 0, record502 = 0, record503 = 0, record601 = 0, record602 = 0, record603 = 0, iq = 0;
	/// <summary>
	/// Current frame of the unlock popup scale animation: it counts up from 0 to 12 when showing
	/// and down from 10 to 0 when hiding.
	/// </summary>
	private int popupanimatestep;
	private float popupscalerstep;

	/// <summary>
	/// Picks a random line from the tips asset and shows it under a fixed header; on non-phone
	/// layouts the tip goes into the welcome text and the description is cleared.
	/// </summary>
	public void ReadTip()
    {
		// "\n"[0] is the newline character, so the asset is split into one entry per line.
		string[] tipsArray = tips.text.Split("\n"[0]);
		// The upper bound of the integer Random.Range is exclusive, so any index from 0 to
		// Length-1 can be chosen.
		int randomTip = UnityEngine.Random.Range(0, tipsArray.Length);
		tip = tipsArray[randomTip];
		headertext = "Did you know...";
		desctext = newLineReplace(tip);
		
		if(GameData.PlatformType == 0)
		{
			exercise_header.text = headertext;
			exercise_desc.text = desctext;
		}
		else
		{
			exercise_header.text = headertext;
			exercise_desc.text = String.Empty;
			welcome_text.text = desctext;
		}
    }

	/// <summary>
	/// Turns each two-character sequence of a backslash and an 'n' into a real newline, so tips can
	/// hold line breaks written literally, for example "A\nB" stored as five characters becomes A,
	/// newline, B.
	/// </summary>
	private string newLineReplace(string text)
	{
		bool stillReplacing = true;
		int index = 0;
		while(stillReplacing)
		{

			// Searching again from the start each pass is safe because the replacement newline no
			// longer matches the two-character pattern, so the loop ends once no sequence is left.
			index = text.IndexOf("\\n");

			if(index == -1)
			{
				stillReplacing = false;
			}
			else
			{
				text = text.Remove(index, 2);
				text = text.Insert(index,"\n");
			}			
		}

		return text;
	}

	/// <summary>
	/// Only records the scene name and starts the fade; the scene is chosen from SceneToLoad rather
	/// than from any GameData mode.
	/// </summary>
	public void DailyTraining()
    {
		SceneToLoad.text = "DailyTraining";
		animator.SetTrigger("FadeOut");
	}
	
	/// <summary>
	/// Rates each of the six exercise groups from zero to five stars and sets that group's star
	/// image. The rating comes from the integer average of its best scores, counting only
	/// difficulties with a score above zero. It reads the record fields, so LoadScores must fill
	/// them first.
	/// </summary>
	private void UpdateStars()
		{
			stars0 = Resources.Load<Sprite>("Images/Stars/0");
			stars1 = Resources.Load<Sprite>("Images/Stars/1");
			stars2 = Resources.Load<Sprite>("Images/Stars/2");
			stars3 = Resources.Load<Sprite>("Images/Stars/3");
			stars4 = Resources.Load<Sprite>("Images/Stars/4");
			stars5 = Resources.Load<Sprite>("Images/Stars/5");
			
			starcount = 0;
			int total = 0;
			// Number of difficulties in the current group with a recorded score; it is the
			// divisor, so unplayed modes do not pull the average down.
			int exercisecount = 0;
			
			if(record101 > 0)
				exercisecount++;
			if(record102 > 0)
				exercisecount++;
			if(record103 > 0)
				exercisecount++;
			
			// Example: records 30, 0 and 24 give exercisecount 2 and total 54, so 54/2 = 27, which
			// falls in the 26 to 31 band and earns 4 stars.
			total = record101 + record102 + record103;
			
			// A total of zero means nothing in the group has been played, which shows zero stars
			// and skips the division.
			if(total>0)
			{
				// The bands below are mutually exclusive ranges of the truncated average, so
				// exactly one sprite is set per group; the cut-offs differ from group to group.
				if(total/exercisecount >= 32)
				{
					SMstars.GetComponent<Image>().sprite = stars5;
					starcount+=5;
				}
					
				if(total/exercisecount < 32 && total/exercisecount >= 26)
				{
					SMstars.GetComponent<Image>().sprite = stars4;
					starcount+=4;
				}
					
				if(total/exercisecount < 26 && total/exercisecount >= 18)
				{
					SMstars.GetComponent<Image>().sprite = stars3;
					starcount+=3;
				}
					
				if(total/exercisecount < 18 && total/exercisecount >= 12)
				{
					SMstars.GetComponent<Image>().sprite = stars2;
					starcount+=2;
				}
					
				if(total/exercisecount < 12 && total/exercisecount >= 5)
				{
					SMstars.GetComponent<Image>().sprite = stars1;
					starcount+=1;
				}
					
				if(total/exercisecount < 5)
				{
					SMstars.GetComponent<Image>().sprite = stars0;
				}
			}
			else
			{
				SMstars.GetComponent<Image>().sprite = stars0;
			}
			
			// The counter is reset before each group because it is reused; otherwise earlier
			// groups would inflate the divisor.
			exercisecount = 0;
			
			if(record201 > 0)
				exercisecount++;
			if(record202 > 0)
				exercisecount++;
			
			// Example: 20 on easy and nothing on normal gives an average of 20, which is in the 18
			// to 22 band and earns 4 stars.
			total = record201 + record202;
			
			if(total>0)
			{
				if(total/exercisecount >= 23)
				{
					BBstars.GetComponent<Image>().sprite = stars5;
					starcount+=5;
				}
					
				if(total/exercisecount < 23 && total/exercisecount >= 18)
				{
					BBstars.GetComponent<Image>().sprite = stars4;
					starcount+=4;
				}
					
				if(total/exercisecount < 18 && total/exercisecount >= 14)
				{
					BBstars.GetComponent<Image>().sprite = stars3;
					starcount+=3;
				}
					
				if(total/exercisecount < 14 && total/exercisecount >= 8)
				{
					BBstars.GetComponent<Image>().sprite = stars2;
					starcount+=2;
				}
					
				if(total/exercisecount < 8 && total/exercisecount >= 5)
				{
					BBstars.GetComponent<Image>().sprite = stars1;
					starcount+=1;
				}
					
				if(total/exercisecount < 5)
				{
					BBstars.GetComponent<Image>().sprite = stars0;
				}
			}
			else
			{
				BBstars.GetComponent<Image>().sprite = stars0;
			}	
			
			exercisecount = 0;
			
			if(record301 > 0)
				exercisecount++;
			if(record302 > 0)
				exercisecount++;
			
			total = record301 + record302;
			
			if(total>0)
			{
				if(total/exercisecount >= 20)
				{
					CAstars.GetComponent<Image>().sprite = stars5;
					starcount+=5;
				}
					
				if(total/exercisecount < 20 && total/exercisecount >= 17)
				{
					CAstars.GetComponent<Image>().sprite = stars4;
					starcount+=4;
				}
					
				if(total/exercisecount < 17 && total/exercisecount >= 12)
				{
					CAstars.GetComponent<Image>().sprite = stars3;
					starcount+=3;
				}
					
				if(total/exercisecount < 12 && total/exercisecount >= 8)
				{
					CAstars.GetComponent<Image>().sprite = stars2;
					starcount+=2;
				}
					
				if(total/exercisecount < 8 && total/exercisecount >= 4)
				{
					CAstars.GetComponent<Image>().sprite = stars1;
					starcount+=1;
				}
					
				if(total/exercisecount < 4)
				{
					CAstars.GetComponent<Image>().sprite = stars0;
				}
			}
			else
			{
				CAstars.GetComponent<Image>().sprite = stars0;
			}
			
			exercisecount = 0;
			
			if(record401 > 0)
				exercisecount++;
			if(record402 > 0)
				exercisecount++;
			
			total = record401 + record402;
			
			if(total>0)
			{
				if(total/exercisecount >= 14)
				{
					SSstars.GetComponent<Image>().sprite = stars5;
					starcount+=5;
				}
					
				if(total/exercisecount < 14 && total/exercisecount >= 12)
				{
					SSstars.GetComponent<Image>().sprite = stars4;
					starcount+=4;
				}
					
				if(total/exercisecount < 12 && total/exercisecount >= 8)
				{
					SSstars.GetComponent<Image>().sprite = stars3;
					starcount+=3;
				}
					
				if(total/exercisecount < 8 && total/exercisecount >= 6)
				{
					SSstars.GetComponent<Image>().sprite = stars2;
					starcount+=2;
				}
					
				if(total/exercisecount < 6 && total/exercisecount >= 4)
				{
					SSstars.GetComponent<Image>().sprite = stars1;
					starcount+=1;
				}
					
				if(total/exercisecount < 4)
				{
					SSstars.GetComponent<Image>().sprite = stars0;
				}
			}
			else
			{
				SSstars.GetComponent<Image>().sprite = stars0;
			}
			
			exercisecount = 0;
			
			if(record501 > 0)
				exercisecount++;
			if(record502 > 0)
				exercisecount++;
			if(record503 > 0)
				exercisecount++;
			
			total = record501 + record502 + record503;
			
			// This group needs a higher average than the others; anything under 14 gives zero
			// stars even when modes have been played.
			if(total>0)
			{
				if(total/exercisecount >= 36)
				{
					COstars.GetComponent<Image>().sprite = stars5;
					starcount+=5;
				}
					
				if(total/exercisecount < 36 && total/exercisecount >= 28)
				{
					COstars.GetComponent<Image>().sprite = stars4;
					starcount+=4;
				}
					
				if(total/exercisecount < 28 && total/exercisecount >= 22)
				{
					COstars.GetComponent<Image>().sprite = stars3;
					starcount+=3;
				}
					
				if(total/exercisecount < 22 && total/exercisecount >= 17)
				{
					COstars.GetComponent<Image>().sprite = stars2;
					starcount+=2;
				}
					
				if(total/exercisecount < 17 && total/exercisecount >= 14)
				{
					COstars.GetComponent<Image>().sprite = stars1;
					starcount+=1;
				}
					
				if(total/exercisecount < 14)
				{
					COstars.GetComponent<Image>().sprite = stars0;
				}
			}
			else
			{
				COstars.GetComponent<Image>().sprite = stars0;
			}
			
			exercisecount = 0;
			
			if(record601 > 0)
				exercisecount++;
			if(record602 > 0)
				exercisecount++;
			if(record603 > 0)
				exercisecount++;
			
			total = record601 + record602 + record603;
			
			if(total>0)
			{
				if(total/exercisecount >= 26)
				{
					MSstars.GetComponent<Image>().sprite = stars5;
					starcount+=5;
				}
					
				if(total/exercisecount < 26 && total/exercisecount >= 21)
				{
					MSstars.GetComponent<Image>().sprite = stars4;
					starcount+=4;
				}
					
				if(total/exercisecount < 21 && total/exercisecount >= 18)
				{
					MSstars.GetComponent<Image>().sprite = stars3;
					starcount+=3;
				}
					
				if(total/exercisecount < 18 && total/exercisecount >= 12)
				{
					MSstars.GetComponent<Image>().sprite = stars2;
					starcount+=2;
				}
					
				if(total/exercisecount < 12 && total/exercisecount >= 5)
				{
					MSstars.GetComponent<Image>().sprite = stars1;
					starcount+=1;
				}
					
				if(total/exercisecount < 5)
				{
					MSstars.GetComponent<Image>().sprite = stars0;
				}
			}
			else
			{
				MSstars.GetComponent<Image>().sprite = stars0;
			}
		}

    /// <summary>
    /// Rebuilds the side panel for a menu mode. It hides both difficulty canvases, then shows the
    /// one matching the exercise if it is unlocked or ads are not supported. It writes the header
    /// and description for the current platform and fades them in. For an exercise mode it finally
    /// shows the best score for the current difficulty.
    /// </summary>
    public void SetupMenu(int menumode)
    {
        gamemode = menumode;
        Debug.Log("Menu mode: " + menumode);

        // The welcome screen is opened from Start, so the click sound is left out there.
        if(menumode != 0)
            PlaySound();

		canvas_difficulty2.enabled = false;
		canvas_difficulty3.enabled = false;
		
		if(GameData.PlatformType == 0)
		{			
			canvas_unlock.enabled = false;
			button_unlockexercise.gameObject.SetActive(false);
			
			// On phones the exercise panel and the score panel share space, so mode 10 swaps one
			// for the other.
			if(menumode == 10)		//scoremode open (10)
			{
				canvas_exercisemode.GetComponent<Canvas>().enabled = false;
				canvas_scoremode.GetComponent<Canvas>().enabled = true;
			}
			else	//else assume menu opens (0 or actual exercise)
			{
				canvas_exercisemode.GetComponent<Canvas>().enabled = true;
				canvas_scoremode.GetComponent<Canvas>().enabled = false;
			}
		}
		
		//if Desktop (Both open at the same time on welcome screen)
		if(GameData.PlatformType == 2)
		{
			canvas_exercisemode.GetComponent<Canvas>().enabled = true;
			canvas_scoremode.GetComponent<Canvas>().enabled = true;
		}
		
		exercise_bestscore.enabled = true;
		
		// GameData.FirstLaunch 0 plays the startup sound and shows the welcome text, 2 shows the
		// welcome text silently, and 1 shows a random tip instead.
		if(menumode == 0)	//If first launch or welcome menu
		{
			if(GameData.FirstLaunch == 0)	//First Launch
			{
				if(sound)
					startup_sound.Play();
			}
			
			if(GameData.FirstLaunch == 0 || GameData.FirstLaunch == 2)
			{
				headertext = "Welcome to Brain App!";
				
				if(GameData.PlatformType == 0)
					desctext = "Choose an exercise from the selection on the left, or select Daily Training to have Brain App choose three exercises for you.\n\nYour performance in each exercise is rated from zero to five stars. Practicing every day will help you improve.\n\nYou can view your scores by selecting the trophy icon below Daily Training.";
				
				if(GameData.PlatformType == 1 || GameData.PlatformType == 2)
					desctext = "Choose an exercise from the selection above, or select Daily Training to have Brain App choose three exercises for you.\n\nYour performance in each exercise is rated from zero to five stars. Practicing every day will help you improve.\n\n";
			}
		
			// ReadTip writes to the labels directly, and the common code below then writes the tip
			// text again from headertext and desctext.
			if(GameData.FirstLaunch == 1)	//If not first launch, get random tip
			{
				ReadTip();
			}
		}
		
        if(menumode == 100) //Display Speed Math information
        {
			headertext = "Speed Math";
			desctext = "Solve as many equations as possible within the time limit.\n\nPoints are awarded for solving each equation, and deducted for a wrong answer.";
			
			// Locked means the stored unlock day differs from today's day of month; the best score
			// is hidden and the unlock button shown instead of the difficulty picker.
			if(GameData.isAdSupported)
				if(UnlockData.Unlock100 != DateTime.Now.Day)
				{
					exercise_bestscore.enabled = false;
					button_unlockexercise.gameObject.SetActive(true);
				}
				else
					canvas_difficulty3.enabled = true;
			else
				canvas_difficulty3.enabled = true;
        }
        if(menumode == 200)//Display Balloon Burst information
        {
			headertext = "Balloon Burst";
			desctext = "Burst the numbered balloons in order.\n\nIn easy mode the order is always lowest to highest. In normal mode the order will change at random, so pay close attention.";
			
			if(GameData.isAdSupported)
				if(UnlockData.Unlock200 != DateTime.Now.Day)
				{
					exercise_bestscore.enabled = false;
					button_unlockexercise.gameObject.SetActive(true);
				}
				else
					canvas_difficulty2.enabled = true;
			else
				canvas_difficulty2.enabled = true;
        }
        if(menumode == 300)	//Display CardCount information
        {
			headertext = "Card Count";
			desctext = "Three playing cards at a time will be dealt from a deck. Quickly total the value of the cards.\n\nIn easy mode only numbered cards are dealt, but in normal mode there are also Kings, Queens, Jacks, and Aces.";
			
			if(GameData.isAdSupported)
				if(UnlockData.Unlock300 != DateTime.Now.Day)
				{
					exercise_bestscore.enabled = false;
					button_unlockexercise.gameObject.SetActive(true);
				}
				else
					canvas_difficulty2.enabled = true;
			else
				canvas_difficulty2.enabled = true;
        }
        if(menumode == 400)	//Display Shape Shift information
        {
			headertext = "Shape Shift";
			desctext = "A shape will be shown on screen, picture how it would look if it were rotated by the specified angle. A selection of options will be given, select the correct one.\n\nNormal Mode includes some more complex shapes and more possible options.";
			
			if(GameData.isAdSupported)
				if(UnlockData.Unlock400 != DateTime.Now.Day)
				{
					exercise_bestscore.enabled = false;
					button_unlockexercise.gameObject.SetActive(true);
				}
				else
					canvas_difficulty2.enabled = true;
			else
				canvas_difficulty2.enabled = true;
        }
		
        if(menumode == 500)	//Display Color Chaos information
        {
			headertext = "Color Chaos";
			desctext = "Words will be displayed in colored text on the screen, press the button that matches the color of the text displayed. Match the color of the text, NOT the actual word.\n\nEasy mode has three colors, normal mode has five, and advanced mode has 7 colors.";
			
			if(GameData.isAdSupported)
				if(UnlockData.Unlock500 != DateTime.Now.Day)
				{
					exercise_bestscore.enabled = false;
					button_unlockexercise.gameObject.SetActive(true);
				}
				else
					canvas_difficulty3.enabled = true;
			else
				canvas_difficulty3.enabled = true;
        }
        if(menumode == 600)	//Display Missing Signs information
        {
			headertext = "Missing Signs";
			desctext = "You'll be given two numbers and an answer, from this you must work out if the numbers have been added, subtracted or multiplied.\n\nIn advanced mode division is also a possibility.";
			
			if(GameData.isAdSupported)
				if(UnlockData.Unlock600 != DateTime.Now.Day)
				{
					exercise_bestscore.enabled = false;
					button_unlockexercise.gameObject.SetActive(true);
				}
				else
					canvas_difficulty3.enabled = true;
			else
				canvas_difficulty3.enabled = true;
        }
		
		// Both difficulty dropdowns go back to index 1, the middle or normal choice, and every
		// dropdown list is closed whenever a mode is opened.
		dropdown_2.value=1;
		dropdown_2.Hide();
		dropdown_3.value=1;
		dropdown_3.Hide();
		droptime_2.Hide();
		droptime_3.Hide();
		
		// The zero-duration fade snaps the text to transparent so the following fade always starts
		// from invisible, with the description appearing more slowly than the header.
		exercise_header.CrossFadeAlpha(0.0f, 0f, false);
		exercise_header.CrossFadeAlpha(1.0f, 0.75f, false);
		exercise_desc.CrossFadeAlpha(0.0f, 0f, false);
		exercise_desc.CrossFadeAlpha(1.0f, 1.25f, false);
		
		exercise_header.text = headertext;
		
		if(GameData.PlatformType == 0)
			exercise_desc.text = desctext;
		
		if(GameData.PlatformType == 1 || GameData.PlatformType == 2)
		{
			// On iPad and desktop the welcome text has its own label, which is cleared once an
			// exercise is picked so the two texts never show together.
			if(menumode == 0)
			{
				welcome_text.text = desctext;
				exercise_desc.text = String.Empty;
			}
			else
			{
				welcome_text.text = String.Empty;
				exercise_desc.text = desctext;
			}
		}
		
		gamemode = menumode;
		
		exercise_bestscore.text = String.Empty;
		
		// UpdateRecordString branches on gamemode, so it must run after gamemode has been set
		// above.
		if(menumode != 0)
			UpdateRecordString();
    }

	/// <summary>
	/// Shows the stored best score for the current exercise and the difficulty index in its
	/// dropdown. Scores are read straight from PlayerPrefs, where a missing key yields 0. For
	/// example, gamemode 300 with dropdown_2 at index 1 reads Record302. A value of zero or less
	/// shows the not-played message.
	/// </summary>
	public void UpdateRecordString()
	{
		int recordvalue = 0;
		
		if(gamemode == 100)
		{
			if(dropdown_3.value == 0)
				recordvalue = PlayerPrefs.GetInt("Record101");
			
			if(dropdown_3.value == 1)
				recordvalue = PlayerPrefs.GetInt("Record102");
			
			if(dropdown_3.value == 2)
				recordvalue = PlayerPrefs.GetInt("Record103");
		}
		
		if(gamemode == 200)
		{
			if(dropdown_2.value == 0)
				recordvalue = PlayerPrefs.GetInt("Record201");
			
			if(dropdown_2.value == 1)
				recordvalue = PlayerPrefs.GetInt("Record202");
		}
		
		if(gamemode == 300)
		{
			if(dropdown_2.value == 0)
				recordvalue = PlayerPrefs.GetInt("Record301");
			
			if(dropdown_2.value == 1)
				recordvalue = PlayerPrefs.GetInt("Record302");
		}
		
		if(gamemode == 400)
		{
			if(dropdown_2.value == 0)
				recordvalue = PlayerPrefs.GetInt("Record401");
			
			if(dropdown_2.value == 1)
				recordvalue = PlayerPrefs.GetInt("Record402");
		}
		
		if(gamemode == 500)
		{
			if(dropdown_3.value == 0)
				recordvalue = PlayerPrefs.GetInt("Record501");
			
			if(dropdown_3.value == 1)
				recordvalue = PlayerPrefs.GetInt("Record502");
			
			if(dropdown_3.value == 2)
				recordvalue = PlayerPrefs.GetInt("Record503");
		}
		
		if(gamemode == 600)
		{
			if(dropdown_3.value == 0)
				recordvalue = PlayerPrefs.GetInt("Record601");
			
			if(dropdown_3.value == 1)
				recordvalue = PlayerPrefs.GetInt("Record602");
			
			if(dropdown_3.value == 2)
				recordvalue = PlayerPrefs.GetInt("Record603");
		}

		if(recordvalue > 0)
			recordtext = "Your best score is " + recordvalue + " points.";
		else
			recordtext = "You've not played this mode yet";
		
		exercise_bestscore.text = recordtext;
	}

    /// <summary>
    /// Turns the stored menu mode plus the difficulty index into a game mode code, equal to the
    /// base code plus the index plus one. It then stores the round time, clears the daily-training
    /// flag and sets the scene name before starting the fade.
    /// </summary>
    public void StartEngine()
    {
        //Set up game mode here, based on menu mode and difficulty selected
		
		TimeSelect();

		// Example: gamemode 500 with dropdown_3 at index 2 gives 503, which the range checks below
		// map to the ColorChaos scene; for menu modes 0 and 10 GameData.GameMode keeps its
		// previous value.
		if(gamemode == 100)	{ if(dropdown_3.value == 0) { GameData.GameMode = 101; } if(dropdown_3.value == 1) { GameData.GameMode = 102; }  if(dropdown_3.value == 2) { GameData.GameMode = 103; } }
		if(gamemode == 200)	{ if(dropdown_2.value == 0) { GameData.GameMode = 201; }if(dropdown_2.value == 1) { GameData.GameMode = 202; } }
		if(gamemode == 300)	{ if(dropdown_2.value == 0) { GameData.GameMode = 301; }if(dropdown_2.value == 1) { GameData.GameMode = 302; } }
		if(gamemode == 400) { if(dropdown_2.value == 0) {GameData.GameMode = 401; } if(dropdown_2.value == 1) {GameData.GameMode = 402; } }
		if(gamemode == 500) { if(dropdown_3.value == 0) { GameData.GameMode = 501; } if(dropdown_3.value == 1) { GameData.GameMode = 502; }  if(dropdown_3.value == 2) { GameData.GameMode = 503; } }
		if(gamemode == 600) { if(dropdown_3.value == 0) { GameData.GameMode = 601; } if(dropdown_3.value == 1) { GameData.GameMode = 602; }  if(dropdown_3.value == 2) { GameData.GameMode = 603; } }
		
		GameData.Time = selectedtime;
		
		GameData.isDailyTraining = false;

		Debug.Log("GameData.GameMode: " + GameData.GameMode);
		
		// Each range check covers a whole exercise family, so the scene name depends only on the
		// hundreds digit of the code.
		if(GameData.GameMode >= 101 && GameData.GameMode <= 103)
			SceneToLoad.text = "SpeedMath";
		if(GameData.GameMode >= 201 && GameData.GameMode <= 203)
			SceneToLoad.text = "BalloonBurst";
		if (GameData.GameMode >= 301 && GameData.GameMode <= 303)
			SceneToLoad.text = "CardCount";
		if(GameData.GameMode >= 401 && GameData.GameMode <= 403)
			SceneToLoad.text = "ShapeShift";
		if(GameData.GameMode >= 501 && GameData.GameMode <= 503)
			SceneToLoad.text = "ColorChaos";
		if(GameData.GameMode >= 601 && GameData.GameMode <= 603)
			SceneToLoad.text = "MissingSigns";
		
        animator.SetTrigger("FadeOut");
    }
	
	public void Settings() 
	{
		SceneToLoad.text = "Settings";
		
        animator.SetTrigger("FadeOut");
    }

    /// <summary>
    /// Unloads every scene whose name differs from the given one; the count is read once before the
    /// loop starts.
    /// </summary>
    void UnloadAllScenesExcept(string sceneName)
    {
        int sceneCount = SceneManager.sceneCount;
        for(int i = 0; i < sceneCount; i++)
        {
            Scene sceneAt = SceneManager.GetSceneAt(i);
            if(sceneAt.name != sceneName)
            {
                SceneManager.UnloadSceneAsync(sceneAt);
            }
        }
    }
	
	/// <summary>
	/// Reads the mute flag, where a stored 1 silences the click and startup sounds and anything
	/// else leaves sound on. It then loads scores and, only on ad-supported builds, the unlock
	/// stamps.
	/// </summary>
	private void LoadSettings()
	{
		int soundSetting;

        soundSetting = PlayerPrefs.GetInt("MuteSound");

        if(soundSetting == 1)
            sound = false;
        else
            sound = true;
		
		LoadScores();
		if(GameData.isAdSupported)
			LoadUnlockData();
	}
	
	/// <summary>
	/// Copies every best score from PlayerPrefs into the fields and the score table, showing "-"
	/// for zero. It sets the IQ value and its band and refreshes the star ratings. The record
	/// fields must be filled before UpdateStars runs.
	/// </summary>
	public void LoadScores()
	{
		record101 = PlayerPrefs.GetInt("Record101");
		record102 = PlayerPrefs.GetInt("Record102");
		record103 = PlayerPrefs.GetInt("Record103");
		record201 = PlayerPrefs.GetInt("Record201");
		record202 = PlayerPrefs.GetInt("Record202");
		record301 = PlayerPrefs.GetInt("Record301");
		record302 = PlayerPrefs.GetInt("Record302");
		record401 = PlayerPrefs.GetInt("Record401");
		record402 = PlayerPrefs.GetInt("Record402");
		record501 = PlayerPrefs.GetInt("Record501");
		record502 = PlayerPrefs.GetInt("Record502");
		record503 = PlayerPrefs.GetInt("Record503");
		record601 = PlayerPrefs.GetInt("Record601");
		record602 = PlayerPrefs.GetInt("Record602");
		record603 = PlayerPrefs.GetInt("Record603");
		iq = PlayerPrefs.GetInt("IQ");

        Record101.text = record101.ToString();
		Record102.text = record102.ToString();
		Record103.text = record103.ToString();
		Record201.text = record201.ToString();
		Record202.text = record202.ToString();
		Record301.text = record301.ToString();
		Record302.text = record302.ToString();
		Record401.text = record401.ToString();
		Record402.text = record402.ToString();
		Record501.text = record501.ToString();
		Record502.text = record502.ToString();
		Record503.text = record503.ToString();
		Record601.text = record601.ToString();
		Record602.text = record602.ToString();
		Record603.text = record603.ToString();
		
		if(Record101.text == "0")
			Record101.text = "-";
		if(Record102.text == "0")
			Record102.text = "-";
		if(Record103.text == "0")
			Record103.text = "-";
		if(Record201.text == "0")
			Record201.text = "-";
		if(Record202.text == "0")
			Record202.text = "-";
		if(Record301.text == "0")
			Record301.text = "-";
		if(Record302.text == "0")
			Record302.text = "-";
		if(Record401.text == "0")
			Record401.text = "-";
		if(Record402.text == "0")
			Record402.text = "-";
		if(Record501.text == "0")
			Record501.text = "-";
		if(Record502.text == "0")
			Record502.text = "-";
		if(Record503.text == "0")
			Record503.text = "-";
		if(Record601.text == "0")
			Record601.text = "-";
		if(Record602.text == "0")
			Record602.text = "-";
		if(Record603.text == "0")
			Record603.text = "-";

        if(IQ.text == "0")
            IQ.text = "???";

        GameData.IQ = iq;
		
		// The number is written here and then overwritten with "???" below when the stored IQ is
		// zero.
		IQ.text = iq.ToString();
		
		if(GameData.IQ == 0)
		{
			IQanalysis.text = "Unknown";
			IQ.text = "???";
		}

        // Bands: 1 to 84 Below Average, 85 to 99 Average, 100 to 114 Above Average, 115 to 129
        // Superior Intellect, 130 and up Genius; for example 112 shows Above Average.
        if(GameData.IQ != 0 && GameData.IQ < 85)
            IQanalysis.text = "Below Average";
		
		if(GameData.IQ >= 85 && GameData.IQ < 100)
			IQanalysis.text = "Average";
		
		if(GameData.IQ >= 100 && GameData.IQ < 115)
			IQanalysis.text = "Above Average";
		
		if(GameData.IQ >= 115 && GameData.IQ < 130)
			IQanalysis.text = "Superior Intellect";

		if(GameData.IQ >= 130)
			IQanalysis.text = "Genius";
		
		UpdateStars();
		
		// With no IQ stored, the IQ panel is hidden on every platform except iPad.
		if(iq == 0)
			if(GameData.PlatformType != 1)
				canvas_iq.enabled = false;
	}
	
	public void PlaySound()
	{
		if(sound)
			click_sound.Play();
	}
	
	/// <summary>
	/// Each platform runs the same setup against its own menu scene. Phone also initialises adverts
	/// when supported, and iPad and desktop load their menu scene when another scene is active. The
	/// time dropdowns start at index 1, which is 45 seconds.
	/// </summary>
	void Start() 
	{
		if(GameData.PlatformType == 0) //Phone
		{
			LoadSettings();
			
			UnloadAllScenesExcept("MainMenu");

			SetupMenu(0);

			Debug.Log("Start");

			// These are set after SetupMenu, which hides the time lists but does not reset their
			// values.
			droptime_2.value = 1;
			droptime_3.value = 1;
			
			if(GameData.isAdSupported)
				Advertisement.Initialize (GameData.gameId);
		}
		
		if(GameData.PlatformType == 1) //iPad
		{
			Scene currentScene = SceneManager.GetActiveScene();
			string sceneName = currentScene.name;

			if (sceneName != "MainMenuiPad") 
				SceneManager.LoadScene("MainMenuiPad");
				
			LoadSettings();
			
			UnloadAllScenesExcept("MainMenuiPad");

			SetupMenu(0);

			Debug.Log("Start");

			droptime_2.value = 1;
			droptime_3.value = 1;
			
			
		}

		if(GameData.PlatformType == 2) //Desktop
		{
			Scene currentScene = SceneManager.GetActiveScene();
			string sceneName = currentScene.name;

			if (sceneName != "MainMenuDesktop") 
				SceneManager.LoadScene("MainMenuDesktop");
				
			LoadSettings();
			
			UnloadAllScenesExcept("MainMenuDesktop");

			SetupMenu(0);

			Debug.Log("Start");

			droptime_2.value = 1;
			droptime_3.value = 1;
		}
	}

	/// <summary>
	/// Reads the time index from whichever difficulty canvas is visible, so 0, 1 and 2 map to 30,
	/// 45 and 60 seconds. It copies that index to the other dropdown so both stay matched. If
	/// neither canvas is enabled, selectedtime keeps its last value; if both are, the
	/// three-difficulty dropdown is applied last and wins.
	/// </summary>
	public void TimeSelect()
	{
		//Verify time option is the same for both drops
		if(canvas_difficulty2.enabled == true)
		{
			
			if(droptime_2.value == 0)
				selectedtime = 30;
			if(droptime_2.value == 1)
				selectedtime = 45;
			if(droptime_2.value == 2)
				selectedtime = 60;
			
			droptime_3.value = droptime_2.value;
		}
		
		if(canvas_difficulty3.enabled == true)
		{
			
			if(droptime_3.value == 0)
				selectedtime = 30;
			if(droptime_3.value == 1)
				selectedtime = 45;
			if(droptime_3.value == 2)
				selectedtime = 60;
			
			droptime_2.value = droptime_3.value;
		}
	}

	void Update()               
	{
		// On Android the back button reports as Escape, so it also closes the app.
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit(); 
		}			
	}
	
	/// <summary>
	/// Restarts the grow-in animation from frame 0 with a tick every 0.04 s; the earlier
	/// CancelInvoke stops a second trigger from running two timers at once.
	/// </summary>
	public void TriggerPopup()
	{
		popupanimatestep = 0;
		CancelInvoke("ShowPopup");
		InvokeRepeating("ShowPopup", 0.0f, 0.04f);
	}
	
	/// <summary>
	/// Starts the shrink from frame 10, the full-size frame, and cancels both timers so a
	/// half-finished grow cannot fight the shrink.
	/// </summary>
	public void UntriggerPopup()
	{
		popupanimatestep = 10;
		CancelInvoke("ShowPopup");
		CancelInvoke("HidePopup");
		InvokeRepeating("HidePopup", 0.0f, 0.02f);
	}
	
	/// <summary>
	/// Frames 0 to 10 scale X and Y linearly to 0.0853 times the frame, reaching 0.853 at frame 10.
	/// Frame 11 overshoots to 0.9383 - 0.04265 = 0.89565, and frame 12 settles at 0.853 and stops
	/// the timer. That takes about 0.48 s.
	/// </summary>
	public void ShowPopup()
	{
		button_watchad.GetComponentInChildren<Text>().text = "Watch advert (unlock until tomorrow)";
		
		popupscalerstep = 0.0853f;
		
		canvas_unlock.enabled = true;
		
		if(popupanimatestep < 11)
			canvas_unlock.transform.localScale = new Vector3(popupscalerstep*popupanimatestep,popupscalerstep*popupanimatestep,0.853f);
	
		if(popupanimatestep == 11)
			canvas_unlock.transform.localScale = new Vector3((popupscalerstep*popupanimatestep)-(popupscalerstep/2),(popupscalerstep*popupanimatestep)-(popupscalerstep/2),0.853f);
		
		if(popupanimatestep == 12)
		{
			canvas_unlock.transform.localScale = new Vector3(0.853f,0.853f,0.853f);
			CancelInvoke("ShowPopup");
		}
		
		popupanimatestep ++;
	}
	
	/// <summary>
	/// Counts the scale down from 0.853 by 0.0853 per 0.02 s tick; at frame 0 the scale is zero, so
	/// the timer stops and the canvas is disabled, leaving the frame at -1.
	/// </summary>
	public void HidePopup()
	{
		popupscalerstep = 0.0853f;
		
		canvas_unlock.enabled = true;
		
		if(popupanimatestep <= 10)
			canvas_unlock.transform.localScale = new Vector3(popupscalerstep*popupanimatestep,popupscalerstep*popupanimatestep,0.853f);
		
		if(popupanimatestep == 0)
		{
			CancelInvoke("HidePopup");
			canvas_unlock.enabled = false;
		}
		
		popupanimatestep--;
	}

	/// <summary>
	/// Sets a loading label, then shows an error if the device has no network, or otherwise plays a
	/// rewarded advert when one is ready. If none is ready, the loading label simply remains.
	/// </summary>
	public void WatchAdUnlock()
	{
		button_watchad.GetComponentInChildren<Text>().text = "Loading Advert...";
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			button_watchad.GetComponentInChildren<Text>().text = "Unable to load advert. Check connection.";
		}
		else  
		{
			if (Advertisement.IsReady("rewardedVideo"))
			{
				var options = new ShowOptions { resultCallback = HandleShowAdResult };
				Advertisement.Show("unlockVideo", options);
			}
		}
	}
	
	/// <summary>
	/// Only a fully watched advert unlocks anything. It stamps today's day of month on the unlock
	/// slot for the current menu mode and rebuilds the menu, so the difficulty picker replaces the
	/// unlock button. The stamps are then saved.
	/// </summary>
	void HandleShowAdResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown. ");

			if(gamemode == 100)
				UnlockData.Unlock100 = System.DateTime.Now.Day;
			if(gamemode == 200)
				UnlockData.Unlock200 = System.DateTime.Now.Day;
			if(gamemode == 300)
				UnlockData.Unlock300 = System.DateTime.Now.Day;
			if(gamemode == 400)
				UnlockData.Unlock400 = System.DateTime.Now.Day;
			if(gamemode == 500)
				UnlockData.Unlock500 = System.DateTime.Now.Day;
			if(gamemode == 600)
				UnlockData.Unlock600 = System.DateTime.Now.Day;
			
			SetupMenu(gamemode);
			SaveUnlockData();
			
			break;
		// A skipped advert leaves every unlock stamp and label unchanged.
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			button_watchad.GetComponentInChildren<Text>().text = "Unable to load advert. Check connection.";

			break;
		}
	}
	
	public void PurchaseBrainApp()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=app.exampleapps.brainapp");
	}
	
	/// <summary>
	/// Each unlock stamp is stored under a short key ("u" plus the exercise base code), which
	/// LoadUnlockData reads back.
	/// </summary>
	private void SaveUnlockData()
	{
		PlayerPrefs.SetInt("u100", UnlockData.Unlock100);
		PlayerPrefs.SetInt("u200", UnlockData.Unlock200);
		PlayerPrefs.SetInt("u300", UnlockData.Unlock300);
		PlayerPrefs.SetInt("u400", UnlockData.Unlock400);
		PlayerPrefs.SetInt("u500", UnlockData.Unlock500);
		PlayerPrefs.SetInt("u600", UnlockData.Unlock600);
	}
	
	public void LoadUnlockData()
	{		
		// A missing key reads as 0, which never equals a day of month, so that exercise counts as
		// locked.
		UnlockData.Unlock100 = PlayerPrefs.GetInt("u100");
		UnlockData.Unlock200 = PlayerPrefs.GetInt("u200");
		UnlockData.Unlock300 = PlayerPrefs.GetInt("u300");
		UnlockData.Unlock400 = PlayerPrefs.GetInt("u400");
		UnlockData.Unlock500 = PlayerPrefs.GetInt("u500");
		UnlockData.Unlock600 = PlayerPrefs.GetInt("u600");
		
		// Speed Math and Shape Shift are then stamped with today's day, so they pass the unlock
		// check in SetupMenu whatever was stored.
		UnlockData.Unlock100 = System.DateTime.Now.Day;
		UnlockData.Unlock400 = System.DateTime.Now.Day;
	}
}
