/*
 * Runs a timed card-sum quiz: three distinct playing cards are shown, and the player picks their
 * total from six buttons, one correct and five near misses. Update sets the game up on its first
 * frame, then drives the countdown, the get-ready overlay and the Escape pause menu. AnimateCards
 * runs on a repeating invoke and slides cards off after each answer, then deals and slides in a
 * new hand. CreateCards, CreateAnswers and FakeAnswer share fields such as eqAnswer, randomoffset
 * and answerUpdate, so they must run in that order. When time runs out, ShowResults writes the
 * tallies to GameData and fires the fade trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public class CardCountManager : MonoBehaviour
{
	/// <summary>
	/// Replaced from GameData.GameMode on the first Update; only 301 and 302 change the game's
	/// behaviour.
	/// </summary>
	private int gamemode = 300;
	private float timeremaining;
	private float getreadytime;

	//Assigned Components
	public Text SceneToLoad;
	public Animator animator;
	public Text countdown_timer;
	public Text instructions2;
	public Image marking_correct;
	public Image marking_incorrect;
	public Image card1;
	public Image card2;
	public Image card3;
	private Sprite cardSprite;
	public Button button_answer1;
	public Button button_answer2;
	public Button button_answer3;
	public Button button_answer4;
	public Button button_answer5;
	public Button button_answer6;
	public AudioSource sfx_correct, sfx_incorrect;
	public AudioSource sfx_clock;
	public AudioSource sfx_cards;
	public Text debug;
	public Text get_ready_count;
	public Text get_ready_text;
	public Canvas get_ready_canvas;
	public GameObject get_ready_panel;
	public Canvas quit_canvas;
	
	//Private Variables
	private float card1x, card2x, card3x;
	private bool sound = true;
	private bool isSetup = false;
	private bool paused = false;
	/// <summary>
	/// True from the moment a new hand is dealt off-screen until card 1 has slid back into its
	/// slot.
	/// </summary>
	private bool cardsoff = false;
	private bool shuffleplayed = false;
	private bool isAnimating;
	private bool clockticked = false;
	/// <summary>
	/// Cleared by AnswerButtonPressed to start the exit slide, and set again by CreateCards once a
	/// new hand exists.
	/// </summary>
	private bool createdcards = false;
	private int correctcount;
	private int incorrectcount;
	private int score;
	private int record;
	private int previousscore;
	private int streak;
	private int randomsign;
	private int eqNum1, eqNum2;
	/// <summary>
	/// Width of the random range for fake-answer offsets: 4 in mode 301 and 5 in mode 302.
	/// </summary>
	private int offsetlimit;
	private int randomoffset;
	private int eqAnswer;
	private int randomtemp;
	private int truefake;
	private int randomanswer;
	private int wronganswer;
	private int temp;
	private int random;
	private int card1value, card2value, card3value, cardsuit;
	private int answer1value, answer2value, answer3value, answer4value, answer5value, answer6value;
	/// <summary>
	/// Which button (1–6) holds the true sum for the current hand.
	/// </summary>
	private int correctbutton;
	private string answerUpdate;
	private string card1filename = string.Empty;
	private string card2filename = string.Empty;
	private string card3filename = string.Empty;
	private string equationString;
	private string signString;
	private string answerString;
	
	// Use this for initialization
	void Start ()
	{
		get_ready_canvas.GetComponent<Canvas> ().enabled = true;
		LoadSettings ();

		// Desktop
		if (GameData.PlatformType == 2) {

			// Adjust the offset to get the text to look nice
			countdown_timer.gameObject.GetComponent<Text> ().GetComponent<Outline> ().effectDistance = new Vector2 (1,1);


		}
		
		countdown_timer.text = string.Empty + ((int)timeremaining);
		// Ticks about every 0.03 seconds whether or not the game is paused; only the countdown
		// stops when paused.
		InvokeRepeating ("AnimateCards", 0f, 0.03f);

	}

	// Update is called once per frame
	void Update ()
	{
		// SetupGame sets isSetup, so this block runs on the first frame only, and that same frame
		// then goes on to run CountdownSeconds.
		if (isSetup == false) {
			gamemode = GameData.GameMode;

			// Any stored mode other than 301 or 302 falls back to 302.
			if (gamemode != 301 && gamemode != 302) {
				gamemode = 302;
			}

			SetupGame ();
		}

		if (paused == false) {
			CountdownSeconds ();
		}

		// Escape opens the quit menu only while the get-ready overlay is hidden; pressing it while
		// paused, or during get-ready, goes through CancelQuit instead.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (paused == false && get_ready_canvas.isActiveAndEnabled == false) {
				paused = true;
				quit_canvas.gameObject.SetActive (true);
			} else {
				CancelQuit ();
			}
		}
		
	}

	private void LoadSettings ()
	{
		int muteSound;

		// GetInt returns 0 for a missing key, so sound stays on unless the stored value is exactly
		// 1.
		muteSound = PlayerPrefs.GetInt ("MuteSound");

		if (muteSound == 1) {
			sound = false;
		} else {
			sound = true;
		}


	}
	
	private void DebugOutput ()
	{
		debug.text = "Game Mode: " + gamemode;
	}

	/// <summary>
	/// Writes the platform's menu scene name into SceneToLoad's text and fires the same FadeOut
	/// trigger that ShowResults uses with "Results".
	/// </summary>
	public void Quit ()
	{
		GameData.FirstLaunch = 1;
		SceneToLoad.text = "MainMenu";

		if (GameData.PlatformType == 1) {
			// iOS
			SceneToLoad.text = "MainMenuiPad";
		}

		if (GameData.PlatformType == 2) {
			// Desktop
			SceneToLoad.text = "MainMenuDesktop";
		}

		animator.SetTrigger ("FadeOut");
	}

	public void CancelQuit ()
	{
		
		paused = false;
		quit_canvas.gameObject.SetActive (false);
	}
	public void LoadCardImages ()
	{
		// Builds each path from the file names CreateCards chose, so it must run after
		// CreateCards.
		cardSprite = Resources.Load<Sprite> ("Images/Cards/" + card1filename);
		card1.GetComponent<Image> ().sprite = cardSprite;
		cardSprite = Resources.Load<Sprite> ("Images/Cards/" + card2filename);
		card2.GetComponent<Image> ().sprite = cardSprite;
		cardSprite = Resources.Load<Sprite> ("Images/Cards/" + card3filename);
		card3.GetComponent<Image> ().sprite = cardSprite;
		
	}

	private void CountdownSeconds ()
	{
		if (timeremaining > 0f) {
			
			timeremaining -= Time.deltaTime;
			countdown_timer.text = string.Empty + ((int)timeremaining);
			// Compares the truncated display text, so the clock sound plays once, as soon as the
			// whole seconds reach 5.
			if (countdown_timer.text == "5" && sound == true && clockticked == false) {
				sfx_clock.Play ();
				clockticked = true;
			}

			// The get-ready time is counted inside timeremaining, so both clocks run down together
			// for the first 4 seconds.
			if (getreadytime > 0f) {
				GetReadyCountdown ();
				getreadytime -= Time.deltaTime;
				get_ready_canvas.gameObject.SetActive (true);
			} else {
				get_ready_canvas.gameObject.SetActive (false);
			}
		} else {
			// Once time is out the card animation stops; this branch runs again on every unpaused
			// frame after that.
			CancelInvoke ("AnimateCards");

			ShowResults ();
			debug.text = "Done";
		}
	}

	private void GetReadyCountdown ()
	{

		get_ready_count.text = string.Empty + ((int)getreadytime);
		// Shows 4, 3, 2, 1 from the truncated timer, then "Go!" for the last second while the
		// overlay fades out over 0.25 seconds.
		if (getreadytime < 1f) {
			get_ready_count.text = "Go!";
			get_ready_panel.GetComponent<Image> ().CrossFadeAlpha (0f, 0.25f, false);
			get_ready_count.GetComponent<Text> ().CrossFadeAlpha (0f, 0.25f, false);
			get_ready_text.GetComponent<Text> ().CrossFadeAlpha (0f, 0.25f, false);
		
		}
	}

	
	private void SetupGame ()
	{
		score = 0;

		correctcount = 0;
		incorrectcount = 0;
		timeremaining = GameData.Time;
		// Settings under 10 seconds fall back to 20; for example 5 becomes 20, and then 24 once
		// get-ready time is added.
		if (timeremaining < 10f) {
			timeremaining = 20f;
		}
		getreadytime = 4f;
		timeremaining = timeremaining + getreadytime;
		countdown_timer.text = string.Empty + ((int)timeremaining);
		
		
		isSetup = true;
		

		
		DebugOutput ();

		if (gamemode == 301) {
			instructions2.enabled = false;
			offsetlimit = 4;
			record = PlayerPrefs.GetInt ("Record301");
			
		}
		
		if (gamemode == 302) {
			instructions2.enabled = true;
			offsetlimit = 5;
			record = PlayerPrefs.GetInt ("Record302");
		}
		
		marking_correct.enabled = false;
		marking_incorrect.enabled = false;
		
		CreateCards ();
		GetReadyCountdown ();
		         
	}
	/// <summary>
	/// Does nothing once time is out, so createdcards stays false and the cards stay off-screen.
	/// </summary>
	private void CreateCards ()
	{
		if (timeremaining > 0f) {
			createdcards = true;

			if (gamemode == 301) {
				// Range's upper bound is exclusive: mode 301 deals 2–10 and mode 302 deals 1–13.
				card1value = UnityEngine.Random.Range (2, 11);
				card2value = UnityEngine.Random.Range (2, 11);
				card3value = UnityEngine.Random.Range (2, 11);

				
			}
			
			if (gamemode == 302) {
				card1value = UnityEngine.Random.Range (1, 14);
				card2value = UnityEngine.Random.Range (1, 14);
				card3value = UnityEngine.Random.Range (1, 14);
				
			}
			// Suit 1–4 picks the file name prefix letter, and the value is appended to it.
			cardsuit = UnityEngine.Random.Range (1, 5);
			if (cardsuit == 1) {
				card1filename = "cardh" + card1value;
				
			}
			if (cardsuit == 2) {
				card1filename = "cardd" + card1value;
			}
			if (cardsuit == 3) {
				card1filename = "cards" + card1value;
			}
			if (cardsuit == 4) {
				card1filename = "cardc" + card1value;
			}
				// Rerolls only the suit until the file name differs from the earlier cards; with
				// four suits per value, three cards can always be made distinct.
				do {
			cardsuit = UnityEngine.Random.Range (1, 5);
			if (cardsuit == 1) {
				card2filename = "cardh" + card2value;
			}
			if (cardsuit == 2) {
				card2filename = "cardd" + card2value;
			}
			if (cardsuit == 3) {
				card2filename = "cards" + card2value;
			}
			if (cardsuit == 4) {
				card2filename = "cardc" + card2value;
			}
		} while (card2filename == card1filename);
			do {
				cardsuit = UnityEngine.Random.Range (1, 5);
				if (cardsuit == 1) {
					card3filename = "cardh" + card3value;
				}
				if (cardsuit == 2) {
					card3filename = "cardd" + card3value;
				}
				if (cardsuit == 3) {
					card3filename = "cards" + card3value;
				}
				if (cardsuit == 4) {
					card3filename = "cardc" + card3value;
				}
			} while (card3filename == card1filename || card3filename == card2filename);
			// Sums run from 6 to 30 in mode 301 and from 3 to 39 in mode 302.
			eqAnswer = card1value + card2value + card3value;
			
			
			
			CreateAnswers ();
			LoadCardImages ();
		}
	}
	private void CreateAnswers ()
	{
		// Each FakeAnswer call overwrites answerUpdate and randomoffset, so each button's text is
		// taken right after its own call. Fakes may repeat one another.
		FakeAnswer ();
		answer1value = eqAnswer - randomoffset;

		button_answer1.GetComponentInChildren<Text> ().text = answerUpdate;
		FakeAnswer ();
		answer2value = eqAnswer - randomoffset;
		button_answer2.GetComponentInChildren<Text> ().text = answerUpdate;
		FakeAnswer ();
		answer3value = eqAnswer - randomoffset;
		button_answer3.GetComponentInChildren<Text> ().text = answerUpdate;
		FakeAnswer ();
		answer4value = eqAnswer - randomoffset;
		button_answer4.GetComponentInChildren<Text> ().text = answerUpdate;
		FakeAnswer ();
		answer5value = eqAnswer - randomoffset;
		button_answer5.GetComponentInChildren<Text> ().text = answerUpdate;
		FakeAnswer ();
		answer6value = eqAnswer - randomoffset;
		button_answer6.GetComponentInChildren<Text> ().text = answerUpdate;
		
		// One of the six buttons, chosen uniformly, is then overwritten with the true sum.
		randomanswer = UnityEngine.Random.Range (0, 6);
		if (randomanswer == 0) {
			button_answer1.GetComponentInChildren<Text> ().text = "" + eqAnswer;
			answer1value = eqAnswer;
			correctbutton = 1;
		}
		if (randomanswer == 1) {
			button_answer2.GetComponentInChildren<Text> ().text = "" + eqAnswer;
			answer2value = eqAnswer;
			correctbutton = 2;
		}
		if (randomanswer == 2) {
			button_answer3.GetComponentInChildren<Text> ().text = "" + eqAnswer;
			answer3value = eqAnswer;
			correctbutton = 3;
		}
		if (randomanswer == 3) {
			button_answer4.GetComponentInChildren<Text> ().text = "" + eqAnswer;
			answer4value = eqAnswer;
			correctbutton = 4;
		}
		if (randomanswer == 4) {
			button_answer5.GetComponentInChildren<Text> ().text = "" + eqAnswer;
			answer5value = eqAnswer;
			correctbutton = 5;
		}
		if (randomanswer == 5) {
			button_answer6.GetComponentInChildren<Text> ().text = "" + eqAnswer;
			answer6value = eqAnswer;
			correctbutton = 6;
		}
	}
	private void FakeAnswer ()
	{
		// Range gives 0 to offsetlimit-1; adding 2 and subtracting offsetlimit/3 (1 for both 4 and
		// 5) turns this into 1–4 in mode 301 or 1–5 in mode 302, so a fake never equals the sum
		// before the sign flip below.
		randomoffset = UnityEngine.Random.Range (0, offsetlimit);
		
		
#region Adjust Difficulty
		// Adjust Difficulty
		// -----------------------------------------
		// Reduces the damping effect on the Random Offset
		
		randomoffset = (randomoffset + 2) - (offsetlimit / 3);
#endregion
       
		// Coin flip for whether the fake sits below or above the sum.
		randomtemp = UnityEngine.Random.Range (0, 2);
		if (randomtemp == 0) {
			truefake = eqAnswer - randomoffset;
		}
		if (randomtemp == 1) {
			truefake = eqAnswer + randomoffset;
		}
		// Make negative instances into positive
		if (truefake < 0 && truefake * -1 != eqAnswer) {
			// A negative fake is made positive unless that would land on the true sum; for example
			// sum 3 with offset 5 gives -2, which becomes 2.
			truefake *= -1;
		}
		
		answerUpdate = truefake.ToString ();
	}

	private void CorrectAnswer ()
	{
		// The running total goes to GameData after each answer, as well as in ShowResults.
		correctcount++;
		streak++;
		GameData.Correct = correctcount;
		
		if (sound == true) {
			sfx_correct.Play ();
		}
        marking_correct.enabled = true;
        marking_incorrect.enabled = false;
		
	}
	
	private void IncorrectAnswer ()
	{
		incorrectcount++;
		// Any wrong answer resets the streak to zero.
		streak = 0;
		GameData.Incorrect = incorrectcount;
		answerUpdate = eqNum1 + signString + eqNum2 + " = " + answerString;
		if (sound == true) {
			sfx_incorrect.Play ();
		}
		marking_correct.enabled = false;
		marking_incorrect.enabled = true;
		
	}

	public void TransitionCards ()
	{
		// Sets the cards' slot positions as the starting points of the exit slide.
		card1x = -215f;
		card2x = 0f;
		card3x =  215f;
		isAnimating = true;

	}

	private void AnimateCards ()
	{
		
		// Exit phase: card 3 moves right by 60 per tick until it reaches 830, then card 2 by 80,
		// then card 1 by 100.
		if (isAnimating == true && createdcards == false) {
			
			if (card3x <= 830f) {
				card3x += 60f;
				card3.rectTransform.localPosition = new Vector3 (card3x, 28f, 0f);
			}

			if (card3x >= 830f) {
				
				card2x += 80f;
				card2.rectTransform.localPosition = new Vector3 (card2x, 28f, 0f);
			}

			if (card2x >= 830f) {
				
				card1x += 100f;
				card1.rectTransform.localPosition = new Vector3 (card1x, 28f, 0f);
			}
			
			// With all three cards off the right edge, they are parked at -530 and the next hand
			// is dealt, which switches to the entry phase below.
			if (card1x >= 830f) {
				cardsoff = true;
				isAnimating = false;
				card1x = -530f;
				card2x = -530f;
				card3x = -530f;

				card1.rectTransform.localPosition = new Vector3 (card1x, 28f, 0f);
				card2.rectTransform.localPosition = new Vector3 (card2x, 28f, 0f);
				card3.rectTransform.localPosition = new Vector3 (card3x, 28f, 0f);
				shuffleplayed = false;
				CreateCards();
			}
		}

		// Entry phase, starting from -530: card 3 slides in by 100 per tick. After 8 ticks it
		// reaches 270 and is then held at 215.
		if (createdcards == true && cardsoff == true) {
			if (card3x < 215f) {
				if (shuffleplayed == false) {
					if (sound == true) {
						sfx_cards.Play();
					}
					shuffleplayed = true;

				}
				card3x += 100f;
				card3.rectTransform.localPosition = new Vector3 (card3x, 28f, 0f);
			}

			// Card 2 moves by 80 per tick; after 6 steps it reaches -50 and is drawn at 0. The
			// markings are cleared as the new hand arrives.
			if (card3x >= 215f && card2x < -80) {
				marking_correct.enabled = false;
				marking_incorrect.enabled = false;
				card3.rectTransform.localPosition = new Vector3 (215f, 28f, 0f);
				card2x += 80f;
				card2.rectTransform.localPosition = new Vector3 (card2x, 28f, 0f);
			}

			if (card2x >= -60f && card1x < -215f) {
				card2.rectTransform.localPosition = new Vector3 (0f, 28f, 0f);
				card1x += 60f;
				card1.rectTransform.localPosition = new Vector3 (card1x, 28f, 0f);}
			
			// Card 1 moves by 60 per tick; it reaches -230 on its fifth step and is snapped to
			// -215, which ends the entry.
			if (card1x >= -275f) {
				card1.rectTransform.localPosition = new Vector3 (-215f, 28f, 0f);
				cardsoff = false;
			}
		
		}
	}
	

	public void AnswerButtonPressed (int buttonnumber)
	{
		
		// Presses are ignored only during the exit slide; they are accepted while a hand is
		// sliding in.
		if (isAnimating == false) {
			if (buttonnumber == 1) {
				answerString = button_answer1.GetComponentInChildren<Text> ().text;
				if (correctbutton == 1) {
					CorrectAnswer ();
				} else {
					IncorrectAnswer ();
				}
			}
			
			if (buttonnumber == 2) {
				answerString = button_answer2.GetComponentInChildren<Text> ().text;
				if (correctbutton == 2) {
					CorrectAnswer ();
				} else {
					IncorrectAnswer ();
				}
			}
			
			if (buttonnumber == 3) {
				answerString = button_answer3.GetComponentInChildren<Text> ().text;
				if (correctbutton == 3) {
					CorrectAnswer ();
				} else {
					IncorrectAnswer ();
				}
			}
			if (buttonnumber == 4) {
				answerString = button_answer4.GetComponentInChildren<Text> ().text;
				if (correctbutton == 4) {
					CorrectAnswer ();
				} else {
					IncorrectAnswer ();
				}
			}
			if (buttonnumber == 5) {
        		answerString = button_answer5.GetComponentInChildren<Text> ().text;
				if (correctbutton == 5) {
					CorrectAnswer ();
				} else {
					IncorrectAnswer ();
				}
			}
			if (buttonnumber == 6) {
				answerString = button_answer6.GetComponentInChildren<Text> ().text;
				if (correctbutton == 6) {
					CorrectAnswer ();
				} else {
					IncorrectAnswer ();
				}
			}
				// Runs for any button number, so a value outside 1–6 scores nothing but still
				// moves on to a new hand.
				TransitionCards();
			Debug.Log ("Streak: " + streak);
            // Clearing this together with isAnimating being set is what puts AnimateCards into its
            // exit phase.
            createdcards = false;
		}else {
			return;
		}
	}
	
	private void ShowResults ()
    {
		// Each wrong answer cancels one correct answer, and the score never goes below 0; for
		// example 7 correct and 9 wrong gives 0.
		score = correctcount - incorrectcount;
		if (score < 0) {
			score = 0;
		}
		GameData.Correct = correctcount;
		GameData.Incorrect = incorrectcount;
		GameData.Score = score;
		// The record loaded from PlayerPrefs for the mode is passed on unchanged.
		GameData.Record = record;
		
		
		SceneToLoad.text = "Results";
		
		animator.SetTrigger ("FadeOut");

    }
}
