/*
 * Runs a timed rotation quiz. Each round picks a turn of 90, 180 or 270 degrees in either
 * direction and shows it as text and a compass sprite. It shows one target shape and a row of
 * candidate images rotated by that turn, and the player presses the button whose number matches
 * the target. Update runs SetupGame on the first frame and then drives CountdownSeconds on every
 * unpaused frame; that method plays a four-second get-ready overlay inside the main timer and
 * calls ShowResults at zero. AnswerButtonPressed scores the pick, and ShowMarking schedules the
 * next CreateShape one second later. Quit and ShowResults both write a scene name into SceneToLoad
 * and fire the animator's FadeOut trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShapeShiftManager : MonoBehaviour
{
		// ----------------------------------------------
		// Public Properties
		// ----------------------------------------------
		public Text SceneToLoad;
		/// <summary>
		/// Quit and ShowResults fire this animator's FadeOut trigger right after writing the target
		/// scene name into SceneToLoad's text.
		/// </summary>
		public Animator animator;

		// Status
		public Text countdown_timer;
		/// <summary>
		/// The text of these two is set through GetComponentInChildren&lt;Text&gt;, so it can sit
		/// on a child object.
		/// </summary>
		public Text shape_degrees;
		public Text shape_direction;
		public Image marking_correct;
		public Image marking_incorrect;
		/// <summary>
		/// These small marks are moved to correctx or incorrectx on the row at markingy, so they
		/// sit under a button.
		/// </summary>
		public Image small_correct;
		public Image small_incorrect;

		// Answer Buttons
		public Button button_answer1;
		public Button button_answer2;
		public Button button_answer3;
		public Button button_answer4;
		public Button button_answer5;
		public Button button_answer6;
		public Image Compass;

		// Shapes
		public Image Shape;
		/// <summary>
		/// Shape1 to Shape4 are loaded and rotated every round; Shape5 and Shape6 are only touched
		/// in mode 402.
		/// </summary>
		public Image Shape1;
		public Image Shape2;
		public Image Shape3;
		public Image Shape4;
		public Image Shape5;
		public Image Shape6;


		// Sounds
		public AudioSource sfx_correct;
		public AudioSource sfx_incorrect;
		public AudioSource sfx_clock;

		// Debug
		public Text debug;
		public Text get_ready_count;
		public Text get_ready_text;

		// Canvases
		public Canvas get_ready_canvas;
		public GameObject get_ready_panel;
		public Canvas quit_canvas;

		// ----------------------------------------------
		// Private Properties
		// ----------------------------------------------

		private float timeremaining;
		/// <summary>
		/// Starts at 4 in SetupGame and counts down inside the main timer, which is lengthened by
		/// the same 4 seconds.
		/// </summary>
		private float getreadytime;
		private float equationx;
		private int numberlimit;
		/// <summary>
		/// These are the x offsets of the small marks; AnswerButtonPressed sets them from the
		/// correct and the pressed button.
		/// </summary>
		private int correctx;
		private int incorrectx;

		/// <summary>
		/// Stays false until the first Update runs SetupGame, which sets it.
		/// </summary>
		private bool isSetup = false;
		private bool paused = false;
		/// <summary>
		/// Set after a press and cleared by CreateShape, so only one answer counts per shape.
		/// </summary>
		private bool isAnimating = false;
		/// <summary>
		/// Keeps the clock sound from replaying on each frame while the timer shows 5.
		/// </summary>
		private bool clockticked = false;

		private int correctcount;
		private int incorrectcount;
		private int score;
		private int record;
		private int previousscore;
		private int streak;
		/// <summary>
		/// Replaced by GameData.GameMode on the first Update. The code treats 401 as one shape with
		/// four buttons and 402 as two shapes with six buttons.
		/// </summary>
		private int gamemode = 100;
		private bool sound = true;
		private int randomtemp;
		private int truefake;

		private int randomanswer;
		private int temp;
		private int random;

		private int randomshape;
		private int randomshapenumber;
		private int correctshape;
		private int wronganswer;
		/// <summary>
		/// The y position of the small marks is -151 by default and -225 on iPad.
		/// </summary>
		private int markingy = -151;

		private bool buttonsenabled = true;

		// ----------------------------------------------
		// START: Called before the first frame update
		// ----------------------------------------------
		void Start()
		{
				// Start runs before the first Update, so this platform value is in place before
				// any answer is marked.
				if (GameData.PlatformType == 1)     // iPad
				{
						markingy = -225;
				}
				get_ready_canvas.GetComponent<Canvas>().enabled = true;

				LoadSettings();
				if (GameData.PlatformType == 2)     // Desktop
				{
						countdown_timer.gameObject.GetComponent<Text>().GetComponent<Outline>().effectDistance = new Vector2(1, 1);
				}

				// SetupGame has not run yet, so timeremaining is still 0 here and the display
				// shows 0 until the first frame.
				countdown_timer.text = string.Empty + (int)timeremaining;
		}
		// ----------------------------------------------
		// UPDATE: Called once per frame
		// ----------------------------------------------
		void Update()
		{
				if (!isSetup)
				{
						// gamemode is copied before SetupGame because SetupGame and CreateShape
						// both branch on it.
						gamemode = GameData.GameMode;
						SetupGame();
				}
				// Pausing stops only the countdown; pending Invoke calls and answer buttons are
				// not gated by this flag.
				if (!paused)
				{
						CountdownSeconds();
				}
				if (Input.GetKeyDown(KeyCode.Escape))
				{
						// Escape opens the quit dialog only when the game is unpaused and the
						// get-ready canvas is not showing; otherwise it falls through to
						// CancelQuit.
						if (!paused && !(get_ready_canvas).isActiveAndEnabled)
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
		// ----------------------------------------------
		// Load sound settings
		// ----------------------------------------------
		void LoadSettings()
		{
				// PlayerPrefs.GetInt returns 0 for a missing key, so sound is on unless the
				// setting is exactly 1.
				int soundsetting = PlayerPrefs.GetInt("MuteSound");

				if (soundsetting == 1)
				{
						sound = false;
				}
				else
				{
						sound = true;
				}
		}
		// ----------------------------------------------
		//
		// Write debug information to screen
		//
		// ----------------------------------------------
		void DebugOutput()
		{
				debug.text = string.Empty +
						"Game Mode: " + gamemode;
		}
		// ----------------------------------------------
		// Quit()
		//
		// Load MainMenu scene
		// ----------------------------------------------
		public void Quit()
		{
				GameData.FirstLaunch = 1;
				SceneToLoad.text = "MainMenu";
				// Platform 1 loads the iPad menu and 2 the desktop menu; any other value keeps
				// MainMenu.
				if (GameData.PlatformType == 1) // iPad
				{
						SceneToLoad.text = "MainMenuiPad";
				}
				if (GameData.PlatformType == 2) // Desktop
				{
						SceneToLoad.text = "MainMenuDesktop";
				}
				animator.SetTrigger("FadeOut");
		}
		// ----------------------------------------------
		// Cancel()
		//
		// Continue game
		// ----------------------------------------------
		public void CancelQuit()
		{
				paused = false;
				quit_canvas.gameObject.SetActive(false);
		}
		// ----------------------------------------------
		//
		// Countdown Seconds
		//
		// ----------------------------------------------
		void CountdownSeconds()
		{
				// After the time reaches 0, the else branch runs again on every unpaused frame
				// until the scene changes.
				if (timeremaining > 0)
				{
						timeremaining -= Time.deltaTime;
						countdown_timer.text = string.Empty + (int)timeremaining;
						// The text becomes 5 while 5 to 6 seconds remain, because the cast
						// truncates; clockticked limits the sound to one play.
						if (countdown_timer.text == "5" && sound && !clockticked)
						{
								sfx_clock.Play();
								clockticked = true;
						}

						// The overlay shares the main timer. For example, a GameData.Time of 30
						// becomes 34, and the overlay shows while the display runs from 34 down to
						// 30.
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
						// Countdown finished
						CancelInvoke("CreateShape");
						ShowResults();
						debug.text = "Done";
				}
		}
		// ----------------------------------------------
		// Get Ready Countdown
		// ----------------------------------------------
		void GetReadyCountdown()
		{
				// The cast truncates, so 4.0 shows 4, then 3, 2 and 1; below 1 the text becomes
				// Go! and the overlay fades over 0.25 seconds.
				get_ready_count.text = string.Empty + (int)getreadytime;

				if (getreadytime < 1)
				{
						get_ready_count.text = "Go!";
						get_ready_panel.GetComponent<Image>().CrossFadeAlpha(0, 0.25f, false);
						get_ready_count.GetComponent<Text>().CrossFadeAlpha(0, 0.25f, false);
						get_ready_text.GetComponent<Text>().CrossFadeAlpha(0, 0.25f, false);
				}
		}
		// ----------------------------------------------
		// Setup Game
		// ----------------------------------------------
		void SetupGame()
		{
				score = 0;
				correctcount = 0;
				incorrectcount = 0;
				// Times under 10 are replaced by 20. For example, a time of 5 becomes 20, then 24
				// with the get-ready seconds added.
				timeremaining = GameData.Time;

				if (timeremaining < 10)
				{
						timeremaining = 20;
				}

				getreadytime = 4;
				timeremaining += getreadytime;
				countdown_timer.text = string.Empty + (int)timeremaining;

				isSetup = true;
				// The best result is stored per mode under "Record" followed by the mode number,
				// for example Record401.
				record = PlayerPrefs.GetInt("Record" + gamemode);
				marking_correct.enabled = false;
				marking_incorrect.enabled = false;

				// Mode 401 uses only four answer buttons, so buttons 5 and 6 are hidden for the
				// whole game.
				if (gamemode == 401)                // One Shape
				{
						button_answer5.gameObject.SetActive(false);
						button_answer6.gameObject.SetActive(false);
				}

				// The first shape is built during the get-ready overlay, so it is ready when Go!
				// fades.
				CreateShape();
				GetReadyCountdown();
		}
		// ----------------------------------------------
		//
		// Create Shape
		//
		// ----------------------------------------------
		void CreateShape()
		{
				isAnimating = false;
				buttonsenabled = true;
				marking_correct.enabled = false;
				marking_incorrect.enabled = false;
				small_correct.enabled = false;
				small_incorrect.enabled = false;

				//-------------------------------

				int degrees = Random.Range(0, 6);

				if (degrees == 0)
				{
						degrees = 180;
				}

				if (degrees == 1)
				{
						degrees = 90;
				}

				if (degrees == 2)
				{
						degrees = 270;
				}

				if (degrees == 3)
				{
						degrees = -180;
				}

				if (degrees == 4)
				{
						degrees = -90;
				}

				if (degrees == 5)
				{
						degrees = -270;
				}

				string tempstring;

				// A positive angle means clockwise. For example, -270 shows 270 degrees
				// counter-clockwise and loads the sprite ccw_270.
				if (degrees > 0)
				{
						shape_degrees.GetComponentInChildren<Text>().text = degrees.ToString() + "°";
						shape_direction.GetComponentInChildren<Text>().text = "Clockwise";
						tempstring = "cw_" + degrees.ToString();
				}
				else
				{
						shape_degrees.GetComponentInChildren<Text>().text = (degrees * -1).ToString() + "°";
						shape_direction.GetComponentInChildren<Text>().text = "Counter- clockwise";
						tempstring = "ccw_" + (degrees * -1).ToString();
				}

				Sprite newSprite = Resources.Load<Sprite>("Images/Shapes/" + tempstring);
				Compass.GetComponent<Image>().sprite = newSprite;

				// Mode 401 draws set 1 to 3 and member 1 to 4; other modes draw set 1 to 4 and
				// member 1 to 6.
				if (gamemode == 401)
				{
						randomshape = Random.Range(0, 3);
						randomshapenumber = Random.Range(0, 4);
						button_answer5.enabled = false;
						button_answer6.enabled = false;
				}
				else
				{
						randomshape = Random.Range(0, 4);
						randomshapenumber = Random.Range(0, 6);
						button_answer5.enabled = true;
						button_answer6.enabled = true;
				}

				// The draws are zero-based, so one is added to match the sprite names. For
				// example, draws of 1 and 2 give the name 2_3.
				randomshape = randomshape + 1;
				randomshapenumber = randomshapenumber + 1;

				// Store the correct answer

				correctshape = randomshapenumber;

				string shapetempstring = randomshape.ToString() + "_" + randomshapenumber.ToString();

				Sprite newSprite1 = Resources.Load<Sprite>("Images/Shapes/" + shapetempstring);
				// The target shows the drawn member of the set, while Shape1 to Shape4 show
				// members 1 to 4 of the same set before rotation.
				Shape.GetComponent<Image>().sprite = newSprite1;

				shapetempstring = randomshape + "_1";

				Sprite newSprite2 = Resources.Load<Sprite>("Images/Shapes/" + shapetempstring);
				Shape1.GetComponent<Image>().sprite = newSprite2;

				shapetempstring = randomshape + "_2";

				Sprite newSprite3 = Resources.Load<Sprite>("Images/Shapes/" + shapetempstring);
				Shape2.GetComponent<Image>().sprite = newSprite3;

				shapetempstring = randomshape + "_3";

				Sprite newSprite4 = Resources.Load<Sprite>("Images/Shapes/" + shapetempstring);
				Shape3.GetComponent<Image>().sprite = newSprite4;

				shapetempstring = randomshape + "_4";

				Sprite newSprite5 = Resources.Load<Sprite>("Images/Shapes/" + shapetempstring);
				Shape4.GetComponent<Image>().sprite = newSprite5;

				//-------------------------------

				if (gamemode == 402)         // Two Shapes
				{
						shapetempstring = randomshape + "_5";
						Sprite newSprite6 = Resources.Load<Sprite>("Images/Shapes/" + shapetempstring);
						Shape5.GetComponent<Image>().sprite = newSprite6;

						shapetempstring = randomshape + "_6";
						Sprite newSprite7 = Resources.Load<Sprite>("Images/Shapes/" + shapetempstring);
						Shape6.GetComponent<Image>().sprite = newSprite7;
				}

				//-------------------------------

				RotateShape(degrees);
				FadeInShape();

				// Correct Answer (for debugging)

				Debug.Log("Correct Shape: " + correctshape);
		}
		// ----------------------------------------------
		//
		// Rotate Shape
		//
		// ----------------------------------------------
		void RotateShape(int angle)
		{
				// The angle is negated because a positive z rotation in Unity turns
				// counter-clockwise on screen. For example, clockwise 90 becomes a z rotation of
				// -90.
				Shape1.transform.localRotation = Quaternion.Euler(0f, 0f, (angle * -1));
				Shape2.transform.localRotation = Quaternion.Euler(0f, 0f, (angle * -1));
				Shape3.transform.localRotation = Quaternion.Euler(0f, 0f, (angle * -1));
				Shape4.transform.localRotation = Quaternion.Euler(0f, 0f, (angle * -1));

				if (gamemode == 402)            // Two shapes
				{
						Shape5.transform.localRotation = Quaternion.Euler(0f, 0f, (angle * -1));
						Shape6.transform.localRotation = Quaternion.Euler(0f, 0f, (angle * -1));
				}
		}
		// ----------------------------------------------
		//
		// Correct Answer
		//
		// ----------------------------------------------
		void CorrectAnswer()
		{
				correctcount++;
				streak++;

				// GameData.Correct is updated on each answer, not only at the end.
				GameData.Correct = correctcount;

				if (sound)
				{
						sfx_correct.Play();
				}

				marking_correct.enabled = true;
				marking_incorrect.enabled = false;

				small_correct.enabled = true;
				small_incorrect.enabled = false;

				// Only the green mark is shown, under the correct button at correctx.
				small_correct.transform.localPosition = new Vector3(correctx, markingy, 0);
		}
		// ----------------------------------------------
		//
		// Incorrect Answer
		//
		// ----------------------------------------------
		void IncorrectAnswer()
		{
				incorrectcount++;
				// Any wrong answer resets the streak to zero.
				streak = 0;

				GameData.Incorrect = incorrectcount;

				if (sound)
				{
						sfx_incorrect.Play();
				}

				marking_correct.enabled = false;
				marking_incorrect.enabled = true;

				// Both small marks are shown: green under the correct button and red under the
				// pressed one.
				small_correct.enabled = true;
				small_incorrect.enabled = true;

				small_correct.transform.localPosition = new Vector3(correctx, markingy, 0);
				small_incorrect.transform.localPosition = new Vector3(incorrectx, markingy, 0);
		}
		// ----------------------------------------------
		// Show Marking
		// ----------------------------------------------
		void ShowMarking()
		{
				// The target starts fading at 0.6 seconds over 0.3 seconds, and CreateShape runs
				// at 1 second. That call clears isAnimating and the marks and fades the new target
				// in.
				Invoke("FadeOutShape", 0.6f);
				Invoke("CreateShape", 1);
		}
		// ----------------------------------------------
		// FadeOutShape()
		// ----------------------------------------------
		void FadeOutShape()
		{
				Shape.CrossFadeAlpha(0, 0.3f, false);
		}
		// ----------------------------------------------
		// FadeInShape()
		// ----------------------------------------------
		void FadeInShape()
		{
				Shape.CrossFadeAlpha(1, 0.3f, false);
		}
		// ----------------------------------------------
		// Answer Button Pressed
		// ----------------------------------------------
		public void AnswerButtonPressed(int buttonnumber)
		{
				// Set X position for marking.
				if (correctshape == 1)
				{
						// Buttons 1 to 4 sit at x -196, -67, 61 and 191, with 5 at -324 and 6 at
						// 319 on either side of the row.
						correctx = -196;
				}
				if (correctshape == 2)
				{
						correctx = -67;
				}
				if (correctshape == 3)
				{
						correctx = 61;
				}
				if (correctshape == 4)
				{
						correctx = 191;
				}
				if (correctshape == 5)
				{
						correctx = -324;
				}
				if (correctshape == 6)
				{
						correctx = 319;
				}

				incorrectx = -2000;

				// Presses during the one-second gap are ignored. A button number outside 1 to 6
				// scores nothing but still schedules the next shape.
				if (!isAnimating)
				{
						if (buttonnumber == 1)
						{
								if (correctshape == 1)
								{
										CorrectAnswer();
								}
								else
								{
										incorrectx = -196;
										IncorrectAnswer();
								}
						}
						if (buttonnumber == 2)
						{
								if (correctshape == 2)
								{
										CorrectAnswer();
								}
								else
								{
										incorrectx = -67;
										IncorrectAnswer();
								}
						}
						if (buttonnumber == 3)
						{
								if (correctshape == 3)
								{
										CorrectAnswer();
								}
								else
								{
										incorrectx = 61;
										IncorrectAnswer();
								}
						}
						if (buttonnumber == 4)
						{
								if (correctshape == 4)
								{
										CorrectAnswer();
								}
								else
								{
										incorrectx = 191;
										IncorrectAnswer();
								}
						}
						if (buttonnumber == 5)
						{
								if (correctshape == 5)
								{
										CorrectAnswer();
								}
								else
								{
										incorrectx = -324;
										IncorrectAnswer();
								}
						}
						if (buttonnumber == 6)
						{
								if (correctshape == 6)
								{
										CorrectAnswer();
								}
								else
								{
										incorrectx = 319;
										IncorrectAnswer();
								}
						}

						isAnimating = true;
						ShowMarking();

						Debug.Log("Streak: " + streak);
				}
		}
		// ----------------------------------------------
		// Show Results
		// ----------------------------------------------
		void ShowResults()
		{
				// The score is correct minus incorrect, floored at 0. For example, 12 correct and
				// 3 incorrect give 9, while 7 and 10 give 0.
				score = correctcount - incorrectcount;

				if (score < 0)
				{
						score = 0;
				}

				GameData.Correct = correctcount;
				GameData.Incorrect = incorrectcount;
				GameData.Score = score;
				// The stored record is passed on unchanged; it is not compared with the score
				// here.
				GameData.Record = record;
				SceneToLoad.text = "Results";
				animator.SetTrigger("FadeOut");
		}
}
