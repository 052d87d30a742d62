using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

using UnityEngine.Advertisements;

public class MissingSignsManager : MonoBehaviour {

	public Text SceneToLoad;
	public Animator animator;
	public Text instructions;
	public Text countdown_timer;
	public Text equation;
	public Text equation_complete;
	
	public Image marking_correct;
	public Image marking_incorrect;
	
	public Button button_plus;
	public Button button_minus;
	public Button button_multiply;
	public Button button_divide;
	
	public Canvas buttons_canvas;
	
	public AudioSource sfx_correct;
	public AudioSource sfx_incorrect;
	public AudioSource sfx_clock;
	
	public Text debug;
	
	// Get Ready UI
	public Text get_ready_count;
	public Text get_ready_text;
	public Canvas get_ready_canvas;
	public GameObject get_ready_panel;
	
	// Quit Canvas
	public Canvas quit_canvas;

	int gamemode = 100;
	float timeremaining;
	float getreadytime;
	
	// Option variables
	bool sound = true;
	
	// Equation animation
	float equationx;
	bool isAnimating;
	
	//Shuffle answers
	int numberlimit;
	bool isSetup = false;
	bool paused = false;
	
	//score
	bool clockticked = false;
	int correctcount = 0;
	int incorrectcount = 0;
	int score;
	int record;
	int previousscore;
	int streak;
	
	//equation generation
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
	
	//answer generation & shuffling
	int random;
	int answer1value;
	int answer2value;
	int answer3value;
	int answer4value;
	int answer5value;
	int answer6value;
	int correctbutton;
	
	string answerUpdate;
	string equationString;
	string signString;
	string answerString;
	
	
	// Use this for initialization
	void Start () {
	
		// Activate and Setup the Get Ready canvas
		get_ready_canvas.GetComponent<Canvas>().enabled = true;
		
		// Load Settings
		LoadSettings();
		
		// If desktop, update Outline component to 1,1
		if(GameData.PlatformType == 2) {
			
			equation.gameObject.GetComponent<Text>().GetComponent<Outline>().effectDistance = new Vector2(1,1);
			equation_complete.gameObject.GetComponent<Text>().GetComponent<Outline>().effectDistance = new Vector2(1,1);
			countdown_timer.gameObject.GetComponent<Text>().GetComponent<Outline>().effectDistance = new Vector2(1,1);
			
		}
		
		// Set intial values for timer and equation, then invoke the repeating method to animate the equation text
		countdown_timer.text = "" + (int)timeremaining;
		// Each call moves the equations 25 units, so a 775-unit slide takes 31 calls at 0.03 s,
		// about 0.93 s.
		InvokeRepeating("AnimateEquation", 0f, 0.03f);

	}
	
	// Update is called once per frame
	void Update () {
	
	
		// After getting game mode information, setup the game board and variables
		if(isSetup == false) {
			// Setup runs on the first frame rather than in Start and reads GameData.GameMode then.
			// Every later frame skips it because SetupGame sets isSetup.
			gamemode = GameData.GameMode;
			SetupGame();
		}
		
		// If game is not paused, decrement (every second) the time remaining
		if(paused == false) {
			CountdownSeconds();
		}

				
		// If Android, map Esc to Back Button functinoality in-game
		if (Input.GetKeyDown(KeyCode.Escape)) {
			
			// Escape opens the quit modal only during play and not while the Get Ready overlay is
			// up. Otherwise it closes the modal and resumes.
			if(paused == false && get_ready_canvas.isActiveAndEnabled == false) {
				paused = true;
				quit_canvas.gameObject.SetActive(true);
			}
			else {
				CancelQuit();
			}
			
		}
	
	}
	
	
	
	// Load Settings for Music / Sound Effects
	void LoadSettings() {
	
		int temp_mute = PlayerPrefs.GetInt("MuteSound");
		
		if(temp_mute == 1) {
			sound = false;
		}
		else {
			sound = true;
		}
		
	}
	
	// Debugging information for the gameplay view
	void DebugOutput() {
		debug.text = "Game Mode: " + gamemode;
	}
	
	
	// Allow immediate exit from anywhere in game
	public void Quit() {
		GameData.FirstLaunch = 1;
		SceneToLoad.text = "MainMenu";
		
		if(GameData.PlatformType == 1) {
			SceneToLoad.text = "MainMenuiPad";
		}
		
		if(GameData.PlatformType == 2) {
			SceneToLoad.text = "MainMenuDesktop";
		}
		
		animator.SetTrigger("FadeOut");
	}
	
	// Cancel Quit Modal
	public void CancelQuit() {
		paused = false;
		quit_canvas.gameObject.SetActive(false);
	}

	// Decrement time remaining after 1 second is up
	void CountdownSeconds() {
		
		// timeremaining includes the 4 Get Ready seconds, so the quiz clock and the Get Ready
		// countdown run from the same value.
		if(timeremaining > 0f) {
			timeremaining -= Time.deltaTime;
			
			countdown_timer.text = "" + (int) timeremaining;
			
			// Play the clock audio once, only if sound is true
			if( countdown_timer.text == "5" && sound && clockticked == false){
				sfx_clock.Play();
				clockticked = true;
			}
			
			
			// Count down timer for Get Ready UI and Fade out
			if(getreadytime > 0) {
				// The Get Ready countdown only advances while the main timer runs, so pausing
				// freezes both.
				GetReadyCountdown();
				getreadytime -= Time.deltaTime;
				
				get_ready_canvas.gameObject.SetActive(true);
			}
			else {
				get_ready_canvas.gameObject.SetActive(false);
			}
			
		}
		else {
			
			CancelInvoke("AnimateEquation");
			
			ShowResults();
			
			debug.text = "Done";
		}
		
	}
	
	// 1 second countdown for Get Ready UI panel
		void GetReadyCountdown() {
		
			get_ready_count.text = "" + (int) getreadytime;
		
			// Below 1 second the label shows "Go!" and the overlay fades out over 0.25 s.
			if(getreadytime < 1) {
				get_ready_count.text = "Go!";
				
				get_ready_panel.GetComponent<Image>().CrossFadeAlpha(0, 0.25f, false);
				get_ready_count.GetComponent<Text>().CrossFadeAlpha(0, 0.25f, false);
				get_ready_text.GetComponent<Text>().CrossFadeAlpha(0, 0.25f, false);
			
			}
		
		}
	
	// Setup Board / Number generation limit / Call for first equation
	void SetupGame() {
	
		score = 0; correctcount = 0; incorrectcount = 0;
		
		// Get time remaining from GameData (will be in seconds for time traization)
		timeremaining = GameData.Time;
		
		// If time doesn't exist, default to 60 seconds
		if(timeremaining < 10) {
			// Any stored time under 10 seconds, including the 0 from an unset value, becomes 60.
			timeremaining = 60;
		}
		
		getreadytime = 4;
		// The Get Ready seconds are added on top, e.g. 60 becomes 64, so the quiz itself still
		// gets the full 60.
		timeremaining += getreadytime;
		
		// If game mode number doesn't exist, default to 602
		if(gamemode < 601 || gamemode > 603) {
			// Only 601, 602 and 603 are valid modes, and anything else falls back to 602.
			gamemode = 602;
		}

		// Update countdown timer with fresh values
		countdown_timer.text = "" + (int) timeremaining;

		// Confirm Setup process is complete
		isSetup = true;
		
		if(gamemode == 601) {
			numberlimit = 10;
			offsetlimit = 4;
			
			record = PlayerPrefs.GetInt("Record601");
		}
		
		if(gamemode == 602) {
			numberlimit = 15;
			offsetlimit = 5;
			
			record = PlayerPrefs.GetInt("Record602");
		}
		
		if(gamemode == 603) {
			
			instructions.GetComponentInChildren<Text>().text = "Solve the equations by working out whether the • should be an addition, subtraction, multiplication, or division.";
			
			numberlimit = 25;
			offsetlimit = 5;
			
			record = PlayerPrefs.GetInt("Record603");
			
		}
		else {
			// Modes 601 and 602 never generate division, so the divide button is hidden and the
			// other three are spread across its space.
			int button_pos_y = -153; // Default button y position
			if(GameData.PlatformType == 1) {	// If tablet, update button position only
				button_pos_y = -228;
			}
			
			button_plus.transform.localPosition = new Vector3(-129, button_pos_y, 0);
			button_minus.transform.localPosition = new Vector3(0, button_pos_y, 0);
			button_multiply.transform.localPosition = new Vector3(129, button_pos_y, 0);
			button_divide.gameObject.SetActive(false);
		}

		// Set both marking objects to false
		marking_correct.enabled = false;
		marking_incorrect.enabled = false;
		
		// Set both equation text objects to blank
		equation_complete.text = string.Empty;
		equation.text = string.Empty;
		
		// Call for first equation generation process
		CreateMissingSign();
		
		GetReadyCountdown();
	
	}
	
	// Generate a number sequence with a missing sign
	void CreateMissingSign() {
	
		if(timeremaining > 0) {
			do {
				
				// Random.Range with ints excludes the upper bound, so the numbers fall in
				// 0..numberlimit-1.
				eqNum1 = Random.Range(0, numberlimit);
				eqNum2 = Random.Range(0, numberlimit);
				
				if(gamemode == 601 || gamemode == 602) {
					// Generate random sign
					randomsign = Random.Range(0, 3);
				}
				else {
					randomsign = Random.Range(0, 4);
				}
				
				if(randomsign == 0) {
					eqAnswer = eqNum1 - eqNum2;
					signString = " - ";
				}
				
				if(randomsign == 1) {
					eqAnswer = eqNum1 + eqNum2;
					signString = " + ";
				}
				
				if(randomsign == 2) {
					eqAnswer = eqNum1 * eqNum2;
					signString = " × ";
				}
				
				if(randomsign == 3) {
					// Division is built backwards so it always divides exactly. With numberlimit
					// 25, eqNum1 becomes 1..7 and eqNum2 becomes 2..8. Then the product is moved
					// to the left, e.g. 3 and 5 give 15 ÷ 5 = 3.
					eqNum1 = eqNum1 / 4;
					eqNum2 = eqNum2 / 4;
					eqNum1++; eqNum2++; eqNum2++;
					eqAnswer = eqNum1 * eqNum2;
					
					temp = eqAnswer;
					eqAnswer = eqNum1;
					eqNum1 = temp;
					
					signString = " ÷ ";
				}
				
				// The bullet hides the sign, and signString keeps the real one for the revealed
				// equation.
				equationString = eqNum1 + " • " + eqNum2 + " = " + eqAnswer;
				
				
			}while(eqNum2 > eqNum1 && randomsign == 0 || (eqNum2 == 0 && eqNum1 == 0) || (eqNum1 > (numberlimit / 3) && randomsign == 2));
			
			// Update Text
			equation.GetComponentInChildren<Text>().text = equationString;
			
			DebugOutput();
		}
	
	}
	
	// Called if correct answer
	void CorrectAnswer() {
		
		correctcount++;
		streak++;
		
		GameData.Correct = correctcount;
		
		equation_complete.text = eqNum1 + signString + eqNum2 + " = " + eqAnswer;

		// Play audio only if sound is true
		if (sound) {
		 sfx_correct.Play();
		}

		marking_correct.enabled = true;
		marking_incorrect.enabled = false;
			
	}
	
	// Called if incorrect answer
	void IncorrectAnswer() {
	
		incorrectcount++;
		streak = 0;
		
		GameData.Incorrect = incorrectcount;

		answerUpdate = eqNum1 + signString + eqNum2 + " = " + eqAnswer;
		equation_complete.text = answerUpdate;
		
		// Play audio only if sound is true
		if (sound) {
		 sfx_incorrect.Play();
		}
		
		marking_correct.enabled = false;
		marking_incorrect.enabled = true;
			
	}
	
	// Transition equation from incomplete state to complete state before switching
	public void TransitionEquation() {
		
		equationx = 0;
		equation_complete.rectTransform.localPosition = new Vector3(equationx, 37, 0);
		equation.rectTransform.localPosition = new Vector3(equationx+775, 37 , 0);
		isAnimating = true;
		
	}
	
	// Animate Equation X Position from one towards next (invoked so runs every 0.03f)
	void AnimateEquation() {
		
		if ( isAnimating && (equationx > -775) ) {
			equationx -= 25;
			equation_complete.rectTransform.localPosition = new Vector3(equationx, 37, 0);
			equation.rectTransform.localPosition = new Vector3(equationx+775, 37 , 0);
			
			marking_correct.rectTransform.localPosition = new Vector3(equationx+260, 37, 0);
			marking_incorrect.rectTransform.localPosition = new Vector3(equationx+246, 42, 0);
			
			equation_complete.enabled = true;
		}
		else {
			if(isAnimating) {
				
				isAnimating = false;
				
				equationx = 0;
				
				marking_correct.rectTransform.localPosition = new Vector3(260, 37, 0);
				marking_incorrect.rectTransform.localPosition = new Vector3(246, 42, 0);
				
				marking_correct.enabled = false;
				marking_incorrect.enabled = false;
				
				equation_complete.enabled = false;
				
			}
		}
		
	}
	
	
	// Button functions
	public void AnswerButtonPressed(int buttonnumber) {
		
		// Presses during the slide animation are ignored, so one equation cannot be answered
		// twice.
		if ( isAnimating == false) {
			
			// Subtraction
			if(buttonnumber == 0) {
				// Button numbers match the randomsign codes. Each answer is checked by its value,
				// so any sign that makes the equation true counts, e.g. 2 + 2 and 2 × 2 both give
				// 4.
				signString = " - ";
				if(eqNum1 - eqNum2 == eqAnswer) { CorrectAnswer(); }
				else { IncorrectAnswer(); }
			}
			
			// Addition
			if(buttonnumber == 1) {
				signString = " + ";
				if(eqNum1 + eqNum2 == eqAnswer) { CorrectAnswer(); }
				else { IncorrectAnswer(); }
			}
			
			// Multiplication
			if(buttonnumber == 2) {
				signString = " × ";
				if(eqNum1 * eqNum2 == eqAnswer) { CorrectAnswer(); }
				else { IncorrectAnswer(); }
			}
			
			// Division
			if(buttonnumber == 3) {
				signString = " ÷ ";
				// A zero divisor is refused first so the integer division below cannot divide by zero.
				// Integer division truncates, so the remainder must be 0 for an exact quotient to match.
				if(eqNum2 == 0) { IncorrectAnswer(); }
				else if( (eqNum1 % eqNum2 == 0) && (eqNum1 / eqNum2 == eqAnswer) ) { CorrectAnswer(); }
				else { IncorrectAnswer(); }
			}
			
			// Correct/IncorrectAnswer have already written the old equation into
			// equation_complete. The transition must start before CreateMissingSign overwrites
			// eqNum1, eqNum2 and eqAnswer.
			TransitionEquation();
			
			CreateMissingSign();
			
			Debug.Log("Streak: " + streak);
		}
		
		
		
	}
	
	void ShowResults() {

		score = correctcount - incorrectcount;
		// Wrong answers can outnumber right ones, so the score is floored at 0.
		if(score < 0) { score = 0; }
		
		GameData.Correct = correctcount;
		GameData.Incorrect = incorrectcount;
		GameData.Score = score;
		// The stored record is passed on unchanged, so the results scene does the comparison.
		GameData.Record = record;
		
		SceneToLoad.text = "Results";
		
		// Play transition
		animator.SetTrigger("FadeOut");
		
	}

}
