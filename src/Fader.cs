/*
 * Fires the FadeOut trigger on request, and FadeComplete loads the scene named by the SceneToLoad
 * label's text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Fader : MonoBehaviour
{
    public Animator animator;
    public Text SceneToLoad;


    void Update ()
    {

    }

    public void FadeToScene ()
    {
        animator.SetTrigger("FadeOut");
    }

    public void FadeComplete ()
    {
        SceneManager.LoadScene (SceneToLoad.text);
    }

}
