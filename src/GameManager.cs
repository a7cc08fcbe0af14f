/*
 * Drives the main menu: it keeps a static instance, switches between the main, credits and options
 * canvas groups so one is shown at a time, and loads scenes after resetting Time.timeScale to 1 so
 * a scene left while paused does not start frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [Header("Main Menu")]
    public CanvasGroup mainMenu;

    [Header("Start")]
    public bool hasDisplayedIntro = false;

    [Header("CreditsMenu")]
    public CanvasGroup creditsMenu;

    [Header("Options")]
    public CanvasGroup optionsMenu;



    private void Awake()
    {
        // Only the first GameManager to wake becomes instance; a later one leaves it pointing to
        // the first.
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Restart()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainGame");

    }

    public void ChangeScene(string nextScene)
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(nextScene);
    }

    public void StartGame(string scene)
    {
        // Credits and options are hidden before the load; the main menu group is left as it is.
        Utils.ActiveCanvasGroup(creditsMenu, false);
        Utils.ActiveCanvasGroup(optionsMenu, false);
        Time.timeScale = 1;
       
        // Either value of hasDisplayedIntro loads the same scene.
        if (hasDisplayedIntro == true)
        {
            SceneManager.LoadScene(scene);
        }

        else if (hasDisplayedIntro == false)
        {
            SceneManager.LoadScene(scene);
        }
        
    }

    public void GoBackToMainMenu()
    {
        Utils.ActiveCanvasGroup(mainMenu, true);
        Utils.ActiveCanvasGroup(creditsMenu, false);
        Utils.ActiveCanvasGroup(optionsMenu, false);
    }

    public void OpenCredits()
    {
        Utils.ActiveCanvasGroup(mainMenu, false);
        Utils.ActiveCanvasGroup(creditsMenu, true);
        Utils.ActiveCanvasGroup(optionsMenu, false);
    }

    public void OpenOptions()
    {
        Utils.ActiveCanvasGroup(mainMenu, false);
        Utils.ActiveCanvasGroup(creditsMenu, false);
        Utils.ActiveCanvasGroup(optionsMenu, true);
    }

    /// <summary>
    /// Application.Quit has no effect in the editor.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
        
    }
}
