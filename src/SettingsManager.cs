/*
 * Backs a settings screen: Start sets the sound toggle from the saved mute flag, and buttons open
 * links, animate a confirmation popup or erase saved scores. Quit, also reached by Escape, saves
 * the toggle, starts the fade-out animation and writes the menu scene name into a text field. The
 * popup is scaled step by step by repeated Invoke calls that share popupanimatestep, so
 * TriggerPopup and UntriggerPopup set it before scheduling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class SettingsManager : MonoBehaviour 
{
	public Toggle sound;
    public Text SceneToLoad;
    public Animator animator;
    public Canvas popup;
    /// <summary>
    /// Step counter shared by ShowPopup, which counts up from 0 to 12, and HidePopup, which counts
    /// down from 10 to 0.
    /// </summary>
    private int popupanimatestep;
    private float popupscalerstep;

    // Use this for initialization
    void Start ()
    {

        popup.enabled = false;

        // A MuteSound of 1 means muted, so the toggle is on when sound plays; a missing key reads
        // as 0 and leaves sound on.
        int n = UnityEngine.PlayerPrefs.GetInt ("MuteSound");
        if (n == 1) {
            sound.GetComponent<Toggle>().isOn = false;
        }
        else
        {
            sound.GetComponent<Toggle>().isOn = true;
        }
    }

    void Update ()
    {
        if (Input.GetKeyDown (KeyCode.Escape))
        {
            Quit ();
	    }
	}

    public void TriggerPopup()
    {
        popupanimatestep = 0;
        // Cancelling first keeps repeated presses from stacking several ShowPopup loops on the
        // same counter.
        CancelInvoke("ShowPopup");
        InvokeRepeating("ShowPopup", 0, 0.04f);
    }

    public void UntriggerPopup()
    {
        // Hiding starts from full scale, since 10 × 0.1 = 1.
        popupanimatestep = 10;
        CancelInvoke("ShowPopup");
        CancelInvoke("HidePopup");
        InvokeRepeating("HidePopup", 0, 0.02f);
    }


    public void ShowPopup()
    {

        popupscalerstep = 0.1f;

        popup.enabled = true;
        // Steps 0 to 10 grow the scale from 0.0 to 1.0; step 11 gives 1.1 − 0.05 = 1.05, a slight
        // overshoot, and step 12 settles at 1 and stops.
        if (popupanimatestep < 11) popup.transform.localScale = new Vector3(popupscalerstep * popupanimatestep, popupscalerstep * popupanimatestep, 1);
        if (popupanimatestep == 11) popup.transform.localScale = new Vector3(popupscalerstep * popupanimatestep-popupscalerstep/2, popupscalerstep * popupanimatestep - popupscalerstep / 2, 1);
        if (popupanimatestep == 12)
        {
            popup.transform.localScale = new Vector3(1, 1, 1);
            CancelInvoke("ShowPopup");
        }
        popupanimatestep += 1;
    }

    public void HidePopup()
    {

        popupscalerstep = 0.1f;

        popup.enabled = true;
        // Shrinks by 0.1 every 0.02 s, twice the show rate; at step 0 the scale is zero, the loop
        // stops and the canvas is hidden.
        if (popupanimatestep <= 10) popup.transform.localScale = new Vector3(popupscalerstep * popupanimatestep, popupscalerstep * popupanimatestep, 1);
        if (popupanimatestep == 0)
        {
            CancelInvoke("HidePopup");
            popup.enabled = false;
        }
        popupanimatestep -= 1;
    }

	public void Website()
	{
        // On platform type 2, fullscreen is left before the browser opens.
        if(GameData.PlatformType == 2)
        {
            if (Screen.fullScreen == true)
            {
                Screen.fullScreen = !Screen.fullScreen;
            }
        }
		Application.OpenURL("http://www.puzzlestudio.example/");
	}

	public void FacebookPage()
	{
        if (GameData.PlatformType == 2 && Screen.fullScreen)
        {
            Screen.fullScreen = !Screen.fullScreen;
        }
        Application.OpenURL("http://www.facebook.com/puzzlestudio");
    }

    public void EraseScores()
    {
        {

            popup.enabled = false;

            // Sets the score keys and IQ to 0 rather than deleting them, then leaves through Quit,
            // which also saves the sound setting.
            PlayerPrefs.SetInt("Record101", 0);

            PlayerPrefs.SetInt("Record102", 0);

            PlayerPrefs.SetInt("Record103", 0);

            PlayerPrefs.SetInt("Record201", 0);

            PlayerPrefs.SetInt("Record202", 0);

            PlayerPrefs.SetInt("Record301", 0);

            PlayerPrefs.SetInt("Record302", 0);

            PlayerPrefs.SetInt("Record401", 0);

            PlayerPrefs.SetInt("Record402", 0);

            PlayerPrefs.SetInt("Record501", 0);

            PlayerPrefs.SetInt("Record502", 0);

            PlayerPrefs.SetInt("Record503", 0);

            PlayerPrefs.SetInt("Record601", 0);

            PlayerPrefs.SetInt("Record602", 0);

            PlayerPrefs.SetInt("Record603", 0);

            PlayerPrefs.SetInt("IQ", 0);

            Quit();
        }
	}

	public void Quit ()
	{
		// Stores the inverse of the toggle, matching how Start reads it back.
		if (sound.isOn)
			PlayerPrefs.SetInt("MuteSound", 0);
        else
            PlayerPrefs.SetInt("MuteSound", 1);

        GameData.FirstLaunch = 2;

        animator.SetTrigger("FadeOut");

        // Defaults to MainMenu; platform types 1 and 2 pick their own menu scenes.
        SceneToLoad.text = "MainMenu";
        if (GameData.PlatformType == 1)
        {
            SceneToLoad.text = "MainMenuiPad";
        }
        if (GameData.PlatformType == 2)
        {
            SceneToLoad.text = "MainMenuDesktop";
        }
    }
}
