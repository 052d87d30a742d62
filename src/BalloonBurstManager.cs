/*
 * A timed number-ordering game in which three numbered balloons rise and bob, and the player must
 * pop them from the smallest value to the largest, or from the largest to the smallest when the
 * round is reversed. Start begins a repeating AnimateBalloons timer at 40 ticks per second, and
 * Update runs SetupGame on the first frame and then drives the countdown. Each pop handler checks
 * the tapped balloon against the shared popped flags and values. A finished round or a wrong pop
 * schedules RefreshBalloons to deal new numbers. When the timer runs out, the counts are written
 * to GameData and the scene fades to Results.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class BalloonBurstManager : MonoBehaviour {

	/// <summary>
	/// Holds the name of the next scene, which Quit and ShowResults write just before setting the
	/// FadeOut trigger on the animator.
	/// </summary>
	public Text SceneToLoad;
	public Animator animator;

	public Text countdown_timer;
	public Image marking_correct;
	public Image marking_incorrect;
	public Button balloon1;
	public Button balloon2;
	public Button balloon3;
	public Image image_balloon1;
	public Image image_balloon2;
	public Image image_balloon3;
	public AudioSource sfx_correct;
	public AudioSource sfx_incorrect;
	public AudioSource sfx_clock;
	public AudioSource sfx_burst;
	Sprite balloonBlue;
	Sprite balloonGreen;
	Sprite balloonPink;
	Sprite balloonPurple;
	Sprite balloonRed;
	Sprite balloonWhite;
	Sprite balloonYellow;
	public Text text_lowest;
	public Text text_highest;
	public Text debug;
	public Text get_ready_count;
	public Text get_ready_text;
	public Canvas get_ready_canvas;
	public GameObject get_ready_panel;
	public Canvas quit_canvas;

	/// <summary>
	/// Total seconds left, including the get-ready seconds that SetupGame adds; the round ends once
	/// this drops to zero.
	/// </summary>
	private float timeremaining;
	private float getreadytime;
	private float equationx;

	/// <summary>
	/// Update overwrites this before SetupGame and accepts only 201 or 202.
	/// </summary>
	private int gamemode = 100; //Default game mode
	private int numberlimit;

	private bool sound = true;
	private bool isSetup = false;
	private bool paused = false;

	//Balloon Animations
	private bool isAnimating = false;
	private bool bouncing = false;
	private bool clockticked = false;
	/// <summary>
	/// The bob offsets start at 0, 3 and 6 so the three balloons move out of step; each offset
	/// moves in 0.5 steps within 0 to 10.
	/// </summary>
	private double bounce1 = 0;
	private double bounce2 = 3;
	private double bounce3 = 6;

	/// <summary>
	/// 0 means the bob offset is rising, and 1 means it is falling.
	/// </summary>
	private int bounce1direction;
	private int bounce2direction;
	private int bounce3direction;

	private bool correct; //Used to check if values or correct or incorrect...

	//Counters
	private int correctcount;
	private int incorrectcount;
	private int score;
	private int record;
	private int previousscore;
	private int streak;

	//Equations
	private int randomsign;
	private int eqNum1;
	private int eqNum2;
	private int offsetlimit;
	private int randomoffset;
	private int eqAnswer;
	private int randomtemp;

	//Simple answer values
	private int truefake;
	private int randomanswer;
	private int wronganswer;

	private int temp;

	//Randomize
	private int random;
	private int answer1value;
	private int answer2value;
	private int answer3value;
	private int answer4value;
	private int answer5value;
	private int answer6value;
	private int correctbutton;

	//Balloons
	private int b1value;
	private int b2value;
	private int b3value;
	private int bouncevalue;
	private int ballooncolor;
	private int bg;
	/// <summary>
	/// Set when a pop is accepted and cleared by RefreshBalloons; the order checks read these to
	/// know which balloons are still in play.
	/// </summary>
	private bool b1popped;
	private bool b2popped;
	private bool b3popped;
	/// <summary>
	/// When true the player must pop the largest value first; it only changes in mode 202.
	/// </summary>
	private bool reverseballoons;
	/// <summary>
	/// Tracks the x of the text_highest label, which slides between about +123 and -123 while
	/// text_lowest mirrors it.
	/// </summary>
	private int highestx = 123;
	private int lowestx = -123;
	private int highlowx = 123;

	private bool correctballoon;
	private int balloon1y;
	private int balloon2y;
	private int balloon3y;

	void Start ()
	{
		//Load Scene Assets
		get_ready_canvas.GetComponent<Canvas>().enabled = true;

		//Load Settings
		LoadSettings ();

		//Adjust for other platforms
		if (GameData.PlatformType == 2) {
			// On platform type 2 the timer text gets a thinner 1x1 outline.
			countdown_timer.gameObject.GetComponent<Text> ().GetComponent<UnityEngine.UI.Outline> ().effectDistance = new Vector2 (1, 1);
		}

		countdown_timer.text = "" + (int)timeremaining; //Starting conditions of the timer.

		// Runs every 0.025 s regardless of the paused flag; CountdownSeconds cancels it only when
		// time runs out.
		InvokeRepeating ("AnimateBalloons", 0.0f, 0.025f);

		// A zero-duration fade hides both marking images at once, so they start invisible.
		marking_correct.CrossFadeAlpha (0, 0, false);
		marking_incorrect.CrossFadeAlpha (0, 0, false);
	}

	void Update ()
	{
		// isSetup is set inside SetupGame, so this block runs only on the first frame.
		if (isSetup == false) {
			gamemode = GameData.GameMode;
			// Any unrecognised mode, including the field's default of 100, falls back to 202.
			if (gamemode != 201 && gamemode != 202) {
				gamemode = 202;
			}
			SetupGame (); //Run setup function	
		}

		// Pausing stops only the timer; balloon animation and pop input are not blocked here.
		if (paused == false) {
			CountdownSeconds ();
		}

		// Escape opens the quit dialog only when not paused and the get-ready canvas is hidden;
		// any other press goes through CancelQuit and unpauses.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (paused == false && get_ready_canvas.isActiveAndEnabled == false) {
				paused = true;
				quit_canvas.gameObject.SetActive (true);
			} else {
				CancelQuit ();
			}
		}
	}

	void LoadImages ()
	{
		//Load Images
		balloonBlue = Resources.Load <Sprite> ("Images/Balloons/blue");
		balloonGreen = Resources.Load <Sprite> ("Images/Balloons/green");
		balloonPink = Resources.Load <Sprite> ("Images/Balloons/pink");
		balloonPurple = Resources.Load <Sprite> ("Images/Balloons/purple");
		balloonRed = Resources.Load <Sprite> ("Images/Balloons/red");
		balloonWhite = Resources.Load <Sprite> ("Images/Balloons/white");
		balloonYellow = Resources.Load <Sprite> ("Images/Balloons/yellow");
	}

	void LoadSettings ()
	{
		// A missing key reads as 0, so sound defaults to on; only a stored 1 mutes.
		int loadsound = PlayerPrefs.GetInt ("MuteSound");
		if (loadsound == 1) {
			sound = false;
		} else {
			sound = true;
		}
	}

	void DebugOutput ()
	{
		debug.text = "Game Mode: " + gamemode;
	}

	public void Quit ()
	{
		GameData.FirstLaunch = 1; //Flag first boot as completed after quit is selected so we play song or not

		// Platform 1 picks the iPad menu and platform 2 the desktop menu; any other value keeps
		// the default name.
		SceneToLoad.text = "MainMenu";

		if (GameData.PlatformType == 1) {
			SceneToLoad.text = "MainMenuiPad";
		}
		if (GameData.PlatformType == 2) {	
			SceneToLoad.text = "MainMenuDesktop";
		}

		animator.SetTrigger ("FadeOut");
	}

	public void CancelQuit ()
	{
		paused = false;
		quit_canvas.gameObject.SetActive (false);
	}

	void CountdownSeconds ()
	{
		if (timeremaining > 0) {
			// The display truncates, so for 12.7 s remaining it shows "12".
			timeremaining -= Time.deltaTime;

			countdown_timer.text = "" + (int)timeremaining;

			// The clock sound plays once, the first frame the display reads "5"; clockticked stops
			// it repeating on the later frames that also show 5.
			if (countdown_timer.text == "5" && sound == true && clockticked == false) {
				sfx_clock.Play ();
				clockticked = true;
			}

			//Do countdown until game starts.
			if (getreadytime > 0) {
				GetReadyCountdown ();
				getreadytime -= Time.deltaTime;
				get_ready_canvas.gameObject.SetActive (true);
			} else {
				get_ready_canvas.gameObject.SetActive (false);
			}			
		} else {
			// Once time is up, balloon animation stops and the results are handed off.
			CancelInvoke ("AnimateBalloons");
			ShowResults ();
			debug.text = "Done";
		}
	}

	void GetReadyCountdown ()
	{
		// Shows whole seconds, so 3.4 displays as "3".
		get_ready_count.text = "" + (int)getreadytime;

		//Clear Get Ready Text and Panel
		if (getreadytime < 1) {
			get_ready_count.text = "Go!";
			get_ready_panel.GetComponent<Image> ().CrossFadeAlpha (0f, 0.25f, false);
			get_ready_count.GetComponent<Text> ().CrossFadeAlpha (0f, 0.25f, false);
			get_ready_text.GetComponent<Text> ().CrossFadeAlpha (0f, 0.25f, false);
		}
	}

	void SetupGame ()
	{
		score = 0;
		correctcount = 0;
		incorrectcount = 0;

		//Timer Setup
		timeremaining = GameData.Time; //Timer Countdown amount in seconds
		// For example, a stored time of 5 becomes 20, and then 24 once the get-ready seconds are
		// added.
		if (timeremaining < 10) {
			timeremaining = 20; //if for some reason the time is set below 10 then default to 20 seconds.
		}
		getreadytime = 4f; //4 second countdown start
		timeremaining += getreadytime; //Add Get Ready seconds to Timer Countdown
		countdown_timer.text = "" + (int)timeremaining; //initial load

		isSetup = true;

		// Each mode keeps its own stored record, which ShowResults passes to GameData unchanged.
		if (gamemode == 201) {
			numberlimit = 10;
			offsetlimit = 4;
			record = PlayerPrefs.GetInt ("Record201");
		}
		if (gamemode == 202) {
			numberlimit = 20;
			offsetlimit = 5;
			record = PlayerPrefs.GetInt ("Record202");
		}

		// Sprites must load before ColorBalloons assigns them and before RefreshBalloons deals the
		// first round.
		LoadImages ();
		ColorBalloons ();
		RefreshBalloons ();
		GetReadyCountdown (); //Start Countdown
	}


	public void Balloon1Pop ()
	{
		// The pop is accepted when this balloon's value is no greater than every other unpopped
		// balloon (no smaller in reverse), and ties count as correct. For values 12, 40 and 7,
		// popping balloon 1 first fails because 12 > 7, but popping 3, then 1, then 2 succeeds.
		correctballoon = false;
		correct = false;

		if (reverseballoons == false) {
			// With both other balloons already popped, this one is the last left and is always
			// accepted.
			if (b2popped && b3popped) {
				correctballoon = true;
			}
			if ((b2popped && !b3popped) || (!b2popped && b3popped)) {
				if (b2popped && !b3popped && (b1value <= b3value)) {
					correctballoon = true;
				}
				if (!b2popped && b3popped && (b1value <= b2value)) {
					correctballoon = true;
				}
			}
			// All three must still be unpopped here, so tapping an already popped balloon while
			// both others remain falls through as incorrect.
			if (!b1popped && !b2popped && !b3popped && (b1value <= b2value) && (b1value <= b3value)) {
				correctballoon = true;
			}
		} else {
			if (b2popped && b3popped) {
				correctballoon = true;
			}
			if ((b2popped && !b3popped) || (!b2popped && b3popped)) {
				if (b2popped && !b3popped && (b1value >= b3value)) {
					correctballoon = true;
				}
				if (!b2popped && b3popped && (b1value >= b2value)) {
					correctballoon = true;
				}
			}
			if (!b1popped && !b2popped && !b3popped && (b1value >= b2value) && (b1value >= b3value)) {
				correctballoon = true;
			}
		}

		if (correctballoon == true) {
			if (sound == true) {
				sfx_burst.Play ();
			}
			// A single accepted pop does not score; only when all three are popped does the round
			// count as one correct and a new set of balloons arrive 0.5 s later.
			b1popped = true;
			if (b1popped && b2popped && b3popped) {
				correct = true;
				ShowMarking ();
				Invoke ("RefreshBalloons", 0.5f);
				CorrectBalloon ();
			}
		} 

		// A wrong pop ends the round at once, and IncorrectBalloon hides the set and schedules a
		// new one.
		if (correctballoon == false) {
			IncorrectBalloon ();
		}
	}

	public void Balloon2Pop ()
	{
		// Same ordering rule as Balloon1Pop, with balloons 1 and 3 as the others.
		correctballoon = false;
		correct = false;

		if (reverseballoons == false) {
			if (b1popped && b3popped) {
				correctballoon = true;
			}
			if ((b1popped && !b3popped) || (!b1popped && b3popped)) {
				if (b1popped && !b3popped && (b2value <= b3value)) {
					correctballoon = true;
				}
				if (!b1popped && b3popped && (b2value <= b1value)) {
					correctballoon = true;
				}
			}
			if (!b2popped && !b1popped && !b3popped && (b2value <= b1value) && (b2value <= b3value)) {
				correctballoon = true;
			}
		} else {
			if (b1popped && b3popped) {
				correctballoon = true;
			}
			if ((b1popped && !b3popped) || (!b1popped && b3popped)) {
				if (b1popped && !b3popped && (b2value >= b3value)) {
					correctballoon = true;
				}
				if (!b1popped && b3popped && (b2value >= b1value)) {
					correctballoon = true;
				}
			}
			if (!b2popped && !b1popped && !b3popped && (b2value >= b1value) && (b2value >= b3value)) {
				correctballoon = true;
			}
		}

		if (correctballoon == true) {
			if (sound == true) {
				sfx_burst.Play ();
			}
			b2popped = true;
			if (b1popped && b2popped && b3popped) {
				correct = true;
				ShowMarking ();
				Invoke ("RefreshBalloons", 0.5f);
				CorrectBalloon ();
			}
		} 

		if (correctballoon == false) {
			IncorrectBalloon ();
		}
	}

	public void Balloon3Pop ()
	{
		// Same ordering rule as Balloon1Pop, with balloons 1 and 2 as the others.
		correctballoon = false;
		correct = false;

		if (reverseballoons == false) {
			if (b1popped && b2popped) {
				correctballoon = true;
			}
			if ((b1popped && !b2popped) || (!b1popped && b2popped)) {
				if (b1popped && !b2popped && (b3value <= b2value)) {
					correctballoon = true;
				}
				if (!b1popped && b2popped && (b3value <= b1value)) {
					correctballoon = true;
				}
			}
			if (!b2popped && !b1popped && !b3popped && (b3value <= b1value) && (b3value <= b2value)) {
				correctballoon = true;
			}
		} else {
			if (b1popped && b2popped) {
				correctballoon = true;
			}
			if ((b1popped && !b2popped) || (!b1popped && b2popped)) {
				if (b1popped && !b2popped && (b3value >= b2value)) {
					correctballoon = true;
				}
				if (!b1popped && b2popped && (b3value >= b1value)) {
					correctballoon = true;
				}
			}
			if (!b2popped && !b1popped && !b3popped && (b3value >= b1value) && (b3value >= b2value)) {
				correctballoon = true;
			}
		}

		if (correctballoon == true) {
			if (sound == true) {
				sfx_burst.Play ();
			}
			b3popped = true;
			if (b1popped && b2popped && b3popped) {
				correct = true;
				ShowMarking ();
				Invoke ("RefreshBalloons", 0.5f);
				CorrectBalloon ();
			}
		} 

		if (correctballoon == false) {
			IncorrectBalloon ();
		}
	}

	void RefreshBalloons ()
	{
		// Delayed calls from the last pops can land after time runs out; this guard stops a new
		// round being dealt then.
		if (timeremaining > 0) {
			//Generate Numbers for Balloons
			b1value = UnityEngine.Random.Range (1, 100);
			b2value = UnityEngine.Random.Range (1, 100);
			b3value = UnityEngine.Random.Range (1, 100);

			//Load Numbers
			balloon1.GetComponentInChildren<Text> ().text = b1value.ToString ();
			balloon2.GetComponentInChildren<Text> ().text = b2value.ToString ();
			balloon3.GetComponentInChildren<Text> ().text = b3value.ToString ();

			//Reset popped values
			b1popped = false;
			b2popped = false;
			b3popped = false;

			//Reset Animations
			balloon1y = -570;
			balloon2y = -520;
			balloon3y = -560;

			bouncing = false;

			image_balloon1.rectTransform.localPosition = new Vector3 (-254, balloon1y, 0);
			image_balloon2.rectTransform.localPosition = new Vector3 (0, balloon2y, 0);
			image_balloon3.rectTransform.localPosition = new Vector3 (254, balloon3y, 0);

			isAnimating = true;

			// Each button is placed 25 above its image, so the tap area sits over the balloon.
			balloon1.transform.localPosition = new Vector3 (-254, balloon1y + 25, 0);
			balloon2.transform.localPosition = new Vector3 (0, balloon2y + 25, 0);
			balloon3.transform.localPosition = new Vector3 (254, balloon3y + 25, 0);

			image_balloon1.enabled = true;
			image_balloon2.enabled = true;
			image_balloon3.enabled = true;

			balloon1.enabled = true;
			balloon2.enabled = true;
			balloon3.enabled = true;

			ColorBalloons ();
			bouncing = false;		

			// Only mode 202 flips a coin for the direction each round; in 201 the order stays
			// smallest-first.
			if (gamemode == 202) {
				SetBalloonDirection ();
			}
		} // Timer
	}

	void SetBalloonDirection ()
	{
		// Range(1, 3) yields 1 or 2, so each direction has an even chance.
		temp = UnityEngine.Random.Range (1, 3);
		if (temp == 1) {
			reverseballoons = false;
		} //Normal
		if (temp == 2) {
			reverseballoons = true;
		} //Reverse
	}

	void CorrectBalloon ()
	{
		if (sound == true) {
			sfx_correct.Play ();
		}
		correctcount++;
	}

	void IncorrectBalloon ()
	{
		// Hiding every balloon and disabling the buttons blocks further taps during the 0.7 s
		// before RefreshBalloons deals again.
		image_balloon1.enabled = false;
		image_balloon2.enabled = false;
		image_balloon3.enabled = false;

		balloon1.enabled = false;
		balloon2.enabled = false;
		balloon3.enabled = false;

		balloon1.transform.localPosition = new Vector3 (-254, -550, 0);
		balloon2.transform.localPosition = new Vector3 (0, -550, 0);
		balloon3.transform.localPosition = new Vector3 (254, -550, 0);

		if (sound == true) {
			sfx_incorrect.Play ();
		}
		incorrectcount++;
		ShowMarking ();
		Invoke ("RefreshBalloons", 0.7f);
	}

	void ShowMarking ()
	{
		// Reads the correct flag set by the pop handler; from IncorrectBalloon it is false, so the
		// incorrect mark shows.
		if (correct == true) {
			marking_correct.CrossFadeAlpha (1, 0f, false);
		} else {
			marking_incorrect.CrossFadeAlpha (1f, 0, false);
		}
		// The mark shows at full alpha at once, then FadeMarking fades it out over 0.6 s after 0.7
		// s.
		Invoke ("FadeMarking", 0.7f);
	}

	void FadeMarking ()
	{
		if (correct == true) {
			marking_correct.CrossFadeAlpha (1, 0f, false);
			marking_correct.CrossFadeAlpha (0f, 0.6f, false);
		} else {
			marking_incorrect.CrossFadeAlpha (1f, 0, false);
			marking_incorrect.CrossFadeAlpha (0f, 0.6f, false);
		}
	}

	void ColorBalloons ()
	{
		// Picks one of seven preset colour trios; the integer Range gives 0 to 6.
		ballooncolor = UnityEngine.Random.Range (0, 7);

		if (ballooncolor == 0) {
			image_balloon1.GetComponent<Image> ().sprite = balloonRed;
			image_balloon2.GetComponent<Image> ().sprite = balloonWhite;
			image_balloon3.GetComponent<Image> ().sprite = balloonYellow;
		}

		if (ballooncolor == 1) {
			image_balloon1.GetComponent<Image> ().sprite = balloonGreen;
			image_balloon2.GetComponent<Image> ().sprite = balloonBlue;
			image_balloon3.GetComponent<Image> ().sprite = balloonRed;
		}

		if (ballooncolor == 2) {
			image_balloon1.GetComponent<Image> ().sprite = balloonPink;
			image_balloon2.GetComponent<Image> ().sprite = balloonGreen;
			image_balloon3.GetComponent<Image> ().sprite = balloonPurple;
		}

		if (ballooncolor == 3) {
			image_balloon1.GetComponent<Image> ().sprite = balloonWhite;
			image_balloon2.GetComponent<Image> ().sprite = balloonYellow;
			image_balloon3.GetComponent<Image> ().sprite = balloonPink;
		}

		if (ballooncolor == 4) {
			image_balloon1.GetComponent<Image> ().sprite = balloonBlue;
			image_balloon2.GetComponent<Image> ().sprite = balloonRed;
			image_balloon3.GetComponent<Image> ().sprite = balloonWhite;
		}

		if (ballooncolor == 5) {
			image_balloon1.GetComponent<Image> ().sprite = balloonPurple;
			image_balloon2.GetComponent<Image> ().sprite = balloonGreen;
			image_balloon3.GetComponent<Image> ().sprite = balloonBlue;
		}

		if (ballooncolor == 6) {
			image_balloon1.GetComponent<Image> ().sprite = balloonPink;
			image_balloon2.GetComponent<Image> ().sprite = balloonYellow;
			image_balloon3.GetComponent<Image> ().sprite = balloonPurple;
		}
	}

	void AnimateBalloons ()
	{			
		if (isAnimating == true) {
			// During the rise, balloons 1 and 3 climb 14 per tick and balloon 2 climbs 12. Balloon
			// 1 goes from -570 to -38 in 38 ticks, about 0.95 s.
			if (balloon1y < -48) {
				balloon1y = balloon1y + 14;
				image_balloon1.rectTransform.localPosition = new Vector3 (-254, balloon1y, 0);
				balloon1.transform.localPosition = new Vector3 (-254, balloon1y + 5, 0);
			}
			if (balloon2y < -80) {
				balloon2y = balloon2y + 12;
				image_balloon2.rectTransform.localPosition = new Vector3 (0, balloon2y, 0);
				balloon2.transform.localPosition = new Vector3 (0, balloon2y + 5, 0);
			}
			if (balloon3y < -48) {
				balloon3y = balloon3y + 14;
				image_balloon3.rectTransform.localPosition = new Vector3 (254, balloon3y, 0);
				balloon3.transform.localPosition = new Vector3 (254, balloon3y + 5, 0);
			}
		}

		// Bobbing starts only after all three balloons reach their resting heights.
		if (balloon1y >= -48 && balloon2y >= -80 && balloon3y >= -48 && isAnimating == true) {
			isAnimating = false;
			bouncing = true;
			Debug.Log ("isAnimating=false");
		}

		if (bouncing == true) {
			if (image_balloon1.enabled == true) {
				// Steps of 0.5 add up exactly in a double, so the == 10 and == 0 checks are hit
				// and the direction reverses.
				if (bounce1 < 10 && bounce1direction == 0) {
					bounce1 += 0.5;
				}
				if (bounce1 == 10 && bounce1direction == 0) {
					bounce1direction = 1; //reverse direction
				}
				if (bounce1 > 0 && bounce1direction == 1) {
					bounce1 -= 0.5;
				}
				if (bounce1 == 0 && bounce1direction == 1) {
					bounce1direction = 0; //go ok	
				}

				// Balloons 1 and 3 rest at an image y of -20 and balloon 2 at -55; the offset
				// moves the image within about -30 to -25 (or -65 to -60), and the button follows
				// with its own base.
				image_balloon1.rectTransform.localPosition = new Vector3 (-254, -20 + (float)bounce1 / 2.0f - 10.0f, 0);
				balloon1.transform.localPosition = new Vector3 (-254, ((float)balloon1y + 25) + (float)bounce1 / 2.0f - 10.0f, 0);
			}

			if (image_balloon2.enabled == true) {
				if (bounce2 < 10 && bounce2direction == 0) {
					bounce2 += 0.5;
				}
				if (bounce2 == 10 && bounce2direction == 0) {
					bounce2direction = 1; //reverse direction
				}
				if (bounce2 > 0 && bounce2direction == 1) {
					bounce2 -= 0.5;
				}
				if (bounce2 == 0 && bounce2direction == 1) {
					bounce2direction = 0; //go ok	
				}
				image_balloon2.rectTransform.localPosition = new Vector3 (0, -55 + (float)bounce2 / 2.0f - 10.0f, 0);
				balloon2.transform.localPosition = new Vector3 (0, ((float)balloon2y + 25) + (float)bounce2 / 2.0f - 10.0f, 0);
			}

			if (image_balloon3.enabled == true) {
				if (bounce3 < 10 && bounce3direction == 0) {
					bounce3 += 0.5;
				}
				if (bounce3 == 10 && bounce3direction == 0) {
					bounce3direction = 1; //reverse direction
				}
				if (bounce3 > 0 && bounce3direction == 1) {
					bounce3 -= 0.5;
				}
				if (bounce3 == 0 && bounce3direction == 1) {
					bounce3direction = 0; //go ok	
				}
				image_balloon3.rectTransform.localPosition = new Vector3 (254, -20 + (float)bounce3 / 2.0f - 10.0f, 0);
				balloon3.transform.localPosition = new Vector3 (254, ((float)balloon3y + 25) + (float)bounce3 / 2.0f - 10.0f, 0);
			}
		}

		// A popped balloon's image is hidden and its button moved down to y -500, out of the
		// balloon's place.
		if (b1popped == true && image_balloon1.enabled == true) {
			image_balloon1.enabled = false;
			balloon1.transform.localPosition = new Vector3 (-254, -500, 0);
		}

		if (b2popped == true && image_balloon2.enabled == true) {
			image_balloon2.enabled = false;
			balloon2.transform.localPosition = new Vector3 (0, -500, 0);
		}

		if (b3popped == true && image_balloon3.enabled == true) {
			image_balloon3.enabled = false;
			balloon3.transform.localPosition = new Vector3 (254, -500, 0);
		}

		//Animate reverse balloon direction
		float dir_temp = 140;
		if (GameData.PlatformType == 1) {
			dir_temp = 215;
		}

		// Each tick the labels slide 10 units toward their swapped sides, taking about 25 ticks to
		// cross between -123 and +123.
		if (reverseballoons == true) {
			if (text_highest.rectTransform.localPosition.x > -123) {
				highestx = highestx - 10;
				text_highest.rectTransform.localPosition = new Vector3 (highestx, dir_temp, 0);
				text_lowest.rectTransform.localPosition = new Vector3 (highestx * -1, dir_temp, 0);
			}
		}

		if (reverseballoons == false) {
			if (text_highest.rectTransform.localPosition.x < 123) {
				highestx = highestx + 10;
				text_highest.rectTransform.localPosition = new Vector3 (highestx, dir_temp, 0);
				text_lowest.rectTransform.localPosition = new Vector3 (highestx * -1, dir_temp, 0);
			}
		}
	}

	void ShowResults ()
	{
		//Calculations
		score = correctcount - incorrectcount;
		if (score < 0) {
			score = 0;
		}

		//Load Values
		GameData.Correct = correctcount;
		GameData.Incorrect = incorrectcount;
		GameData.Score = score;
		GameData.Record = record;

		//Switch to Results Screen
		SceneToLoad.text = "Results";
		animator.SetTrigger ("FadeOut");
	}
}
