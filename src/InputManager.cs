/*
 * Runs the in-game overlays: the intro freezes time until CloseIntroMenu starts the music and
 * resumes, Escape toggles pause once the intro is closed, and each frame the health of the linked
 * PlayerController is checked to show the lose or win menu and stop time. Pausing sets
 * Time.timeScale to 0, which also halts any meter drain scaled by Time.deltaTime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour
{
    
    public AudioSource mainMusic;
    public AudioSource laughter;

    [Header("IntroMenu")]
    public CanvasGroup introMenu;

    [Header("PauseMenu")]
    public CanvasGroup pauseMenu;
    /// <summary>
    /// Holds the state the Escape toggle flips; Pause keeps it in step with the menus.
    /// </summary>
    private bool isPaused;

    [Header("OptionsMenu")]
    public CanvasGroup optionsMenu;

    [Header("LoseMenu")]
    public CanvasGroup LoseMenu;

    [Header("WinMenu")]
    public CanvasGroup Winmenu;

    public PlayerController vida;

    public static InputManager instance;

    private void Awake()
    {
        if (instance == null)
        { 
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        isPaused = false;
        ShowIntro();
    }

    // Update is called once per frame
    void Update()
    {
        // Pause/unpause process
        if (Input.GetKeyUp(KeyCode.Escape) && !introMenu.interactable)
        {
            // Escape counts only after the intro's canvas group stops being interactable, which
            // CloseIntroMenu does.
            if (!isPaused)
            {
                Pause(true);
            }
            else
            {
                Pause(false);
            }
        }

        // The check repeats every frame, so the lose menu stays shown and time stays at 0 while
        // health is 0.
        if (vida.currentHealth <= 0)
        {
            Utils.ActiveCanvasGroup(LoseMenu, true);
            Time.timeScale = 0f;
        }

        // 1000 matches PlayerController.maxHealth's default, and health is clamped there, so a win
        // needs a full meter.
        if (vida.currentHealth >= 1000)
        {
            Utils.ActiveCanvasGroup(Winmenu, true);
            Time.timeScale = 0f;
        }

    }

    public void ShowIntro()
    {
        Time.timeScale = 0;
        Utils.ActiveCanvasGroup(introMenu, true);
    }

    public void Pause(bool paused)
    {
        isPaused = paused;
        if (isPaused)
        {
            Time.timeScale = 0;
            OpenPauseMenu();
            CloseOptionsMenu();
        }
        else
        {
            Time.timeScale = 1;
            ClosePauseMenu();
            CloseOptionsMenu();
        }
    }

    public void OpenOptionsMenu()
    {
        Utils.ActiveCanvasGroup(optionsMenu, true);
    }

    public void CloseOptionsMenu()
    {
        Utils.ActiveCanvasGroup(optionsMenu, false);
    }

    public void OpenPauseMenu()
    {
        Utils.ActiveCanvasGroup(pauseMenu, true);
    }

    public void ClosePauseMenu()
    {
        Utils.ActiveCanvasGroup(pauseMenu, false);
    }

    public void CloseIntroMenu()
    {
        Utils.ActiveCanvasGroup(introMenu, false);
        mainMusic.Play();
        mainMusic.loop = true;
        laughter.Play();
        laughter.loop = true;
        Time.timeScale = 1;
    }

    
}
