using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class DailyTrainingManager : MonoBehaviour {
    public Text SceneToLoad;
    public Text desc;
	string descstring;
	string daystring;
	bool sound=true;
	public AudioSource click_sound;
	public Image exercise1thumb;	
	public Image exercise2thumb;
	public Image exercise3thumb;
	public Animator animator;
	int gamemode;
	public int selectedtime;
	int day;
	int difficulty;
	int mode1;
	int mode2;
	int mode3;
	int fadestep;
	//Exercise number code: 1st digit-Main Game, 2nd digit-Mode, 3rd digit-Difficulty
	// Main game 1-Speed Math, 2-Balloon Burst, 3-Card Count, 4-Shape Shift, 5- Color Chaos, 6-Missing Signs
    string mode1name;
    string mode2name;
    string mode3name;
	string tip;
	    
    private void SetExercises() // Function for assigning the 3 Daily Trainings, depending on current day of week, and user's current IQ
    {
		// Sunday casts to 0 and Saturday to 6, matching the tables below.
		day =(int)System.DateTime.Now.DayOfWeek;
		if (day==0)
		{
			daystring="Sunday";
		}
		if (day==1)
		{
			daystring="Monday";
		}
		if (day==2)
		{
			daystring="Tuesday";
		}
		if (day==3)
		{
			daystring="Wednesday";
		}
		if (day==4)
		{
			daystring="Thursday";
		}
		if (day==5)
		{
			daystring="Friday";
		}
		if (day==6)
		{
			daystring="Saturday";
		}
		// The hundreds digit of each base code is the game. For example, Tuesday gives Card Count,
		// Shape Shift and Missing Signs.
		if (day==0)
		{
			mode1=200;
			mode2=400;
			mode3=100;
		}
		if (day==1)
		{
			mode1=100;
			mode2=500;
			mode3=200;
		}
		if (day==2)
		{
			mode1=300;
			mode2=400;
			mode3=600;
		}
		if (day==3)
		{
			mode1=600;
			mode2=500;
			mode3=300;
		}
		if (day==4)
		{
			mode1=100;
			mode2=400;
			mode3=500;
		}
		if (day==5)
		{
			mode1=300;
			mode2=500;
			mode3=100;
		}
		if (day==6)
		{
			mode1=600;
			mode2=200;
			mode3=400;
		}
		// Thumbnails load while the codes still hold the bare base, as in
		// "Images/DailyTraining/200", so this must stay before difficulty is added.
		Sprite exc1 = Resources.Load<Sprite>("Images/DailyTraining/"+mode1) as Sprite;
		exercise1thumb.GetComponent<Image>().sprite = exc1;
		exc1 = Resources.Load<Sprite>("Images/DailyTraining/"+mode2) as Sprite;
		exercise2thumb.GetComponent<Image>().sprite = exc1;
		exc1 = Resources.Load<Sprite>("Images/DailyTraining/"+mode3) as Sprite;
		exercise3thumb.GetComponent<Image>().sprite = exc1;
		// Below 90 is difficulty 1, 90 to 109 is 2, and 110 and up is 3.
		if (GameData.IQ<90)
		{
			difficulty=1;
		}
		if (GameData.IQ>=90 && GameData.IQ<110)
		{
			difficulty=2;
		}
		if (GameData.IQ>=110)
		{
			difficulty=3;
		}
		// The mode code is the base plus difficulty. For example, base 500 with an IQ of 95 gives
		// 502.
		mode1=mode1+difficulty;
		mode2=mode2+difficulty;
		mode3=mode3+difficulty;
		// Balloon Burst, Card Count and Shape Shift are capped at difficulty 2 here. For example,
		// IQ 115 on base 400 gives 403, which drops to 402.
		if (mode1==203) {mode1=mode1-1;}
		if (mode1==303) {mode1=mode1-1;}
		if (mode1==403) {mode1=mode1-1;}
		if (mode2==203) {mode2=mode2-1;}
		if (mode2==303) {mode2=mode2-1;}
		if (mode2==403) {mode2=mode2-1;}
		if (mode3==203) {mode3=mode3-1;}
		if (mode3==303) {mode3=mode3-1;}
		if (mode3==403) {mode3=mode3-1;}
		// The first call comes after 0.5 s, then one per second, so the thumbnails appear a second
		// apart.
		InvokeRepeating("FadeInExercises",0.5f,1f);
    }
		
	private void FadeInExercises() // Function for fading in Exercise thumbnails
	{
		if (fadestep==0)
			{
			exercise1thumb.CrossFadeAlpha(1.0f,0.6f,false);
			}
		if (fadestep==1)
			{
			exercise2thumb.CrossFadeAlpha(1.0f,0.6f,false);
			}
		if (fadestep==2)
			{
			exercise3thumb.CrossFadeAlpha(1.0f,0.6f,false);
			}
		// The fourth call only cancels the repeat.
		if (fadestep>=3)
		{
			CancelInvoke("FadeInExercises");
		}
		fadestep=fadestep+1;
	}
		
	public void BeginTraining()  // Function for starting a daily session, and setting up data needed
	{
        GameData.isDailyTraining = true;
		GameData.DailyTrainingStep = 1;
        GameData.GameMode=mode1;
        GameData.DailyMode1 = mode1;
        GameData.DailyMode2 = mode2;
        GameData.DailyMode3 = mode3;
        // Daily sessions always use 30 seconds and ignore selectedtime.
        GameData.Time = 30;
        Debug.Log("GameData.GameMode: " + GameData.GameMode);
		// A code outside these ranges leaves SceneToLoad unchanged.
		if (GameData.GameMode>=101 && GameData.GameMode<=103) {SceneToLoad.text="SpeedMath";}
		if (GameData.GameMode>=201 && GameData.GameMode<=203) {SceneToLoad.text="BalloonBurst";}
		if (GameData.GameMode>=301 && GameData.GameMode<=303) {SceneToLoad.text="CardCount";}
		if (GameData.GameMode>=401 && GameData.GameMode<=403) {SceneToLoad.text="ShapeShift";}
		if (GameData.GameMode>=501 && GameData.GameMode<=503) {SceneToLoad.text="ColorChaos";}
		if (GameData.GameMode>=601 && GameData.GameMode<=603) {SceneToLoad.text="MissingSigns";}
        animator.SetTrigger("FadeOut");
    }
	
	public void SetupMenu(int menumode) // Function for setting and showing Daily menu
	{
	// The thumbnails are hidden instantly so the fade-in starts from transparent. This must run
	// before SetExercises schedules the fades.
	exercise1thumb.CrossFadeAlpha(0f,0f,false);
	exercise2thumb.CrossFadeAlpha(0f,0f,false);
	exercise3thumb.CrossFadeAlpha(0f,0f,false);
	SetExercises();
	}

	public void Quit() // Function for quitting to Main menu
	{
		GameData.FirstLaunch=2;
		SceneToLoad.text="MainMenu";
		// Any PlatformType other than 1 or 2 keeps "MainMenu".
		if (GameData.PlatformType==1)
		{
			SceneToLoad.text="MainMenuiPad";
		}
		if (GameData.PlatformType==2)
		{
			SceneToLoad.text="MainMenuDesktop";
		}
		animator.SetTrigger("FadeOut");
	}
	
    public void StartEngine()  // Function for starting a normal session with the user's selected time
    {
		GameData.Time = selectedtime;
		Debug.Log("GameData.GameMode: " + GameData.GameMode);
		if (GameData.GameMode>=101 && GameData.GameMode<=103) {SceneToLoad.text="SpeedMath";}
		if (GameData.GameMode>=201 && GameData.GameMode<=203) {SceneToLoad.text="BalloonBurst";}
		if (GameData.GameMode>=301 && GameData.GameMode<=303) {SceneToLoad.text="CardCount";}
		if (GameData.GameMode>=401 && GameData.GameMode<=403) {SceneToLoad.text="ShapeShift";}
		if (GameData.GameMode>=501 && GameData.GameMode<=503) {SceneToLoad.text="ColorChaos";}
		if (GameData.GameMode>=601 && GameData.GameMode<=603) {SceneToLoad.text="MissingSigns";}
		animator.SetTrigger("FadeOut");
    }
	
	
	private void UnloadAllScenesExcept(string sceneName)  // Function which unloads every other loaded scene, to use less memory
	{
    int sceneCount = SceneManager.sceneCount;
    for (int i = 0; i < sceneCount; i++)
		{
		Scene scene = SceneManager.GetSceneAt(i);
			if (scene.name != sceneName)
			{
			SceneManager.UnloadSceneAsync(scene);
			}
		}
	}

	private void LoadSettings()	 // Function for loading persistent game settings
	{
    // GetInt returns 0 when the key is missing, so sound stays on until MuteSound is 1.
    int soundsetting = PlayerPrefs.GetInt("MuteSound");
    if (soundsetting == 1) {sound=false;}
	else {sound=true;}
	}
    
    public void PlaySound() // Function for playing a sound, if sounds are not muted
    {
        if (sound)
        {
            click_sound.Play();
        }
    }

    void Start () 	// On Start unload other scenes and set menu
    {
		LoadSettings();
		// This must match the scene's own name, or it would unload itself.
		UnloadAllScenesExcept("DailyTraining");
		SetupMenu(0);
		Debug.Log("Start");
	}

    void Update()   // Check for escape key, to quit to Main Menu
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit();
        }
    }

}
