/*
 * Checks the scripts against scenes built by Scenes.Build, stepping Engine.Frame by hand at sixty
 * frames a second, so 60 frames are one second of game time. Engine state is static, so parallel
 * runs are turned off and each test begins with Load, which resets the time scale and axes,
 * rebuilds a scene and runs its first frame.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// PlayerPrefs and hasQuit survive this reset, so tests that need them clear them first.
    /// </summary>
    private static T Load<T>(string scene)
    {
        Time.timeScale = 1;
        Input.axes.Clear();
        SceneManager.sceneLoaded = Scenes.Build;
        SceneManager.LoadScene(scene);
        Engine.Frame();
        return Object.FindObjectOfType<T>();
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    private static GameObject[] Tagged(string tag) => SceneManager.objects.Where(o => o.activeSelf && o.CompareTag(tag)).ToArray();

    private static GameObject Named(string name) => SceneManager.objects.Single(o => o.activeSelf && o.name == name);

    private static void Shown(CanvasGroup group, bool shown)
    {
        Assert.Equal((shown ? 1f : 0f, shown, shown), (group.alpha, group.interactable, group.blocksRaycasts));
    }

    /// <summary>
    /// The mixer is private, so reflection reads it; the order is master slider value, mixer
    /// MasterVolume, music volume and sound volume.
    /// </summary>
    private static (float, float, float, float) Volumes()
    {
        SoundController sound = Object.FindObjectOfType<SoundController>();
        AudioMixer mixer = (AudioMixer)typeof(SoundController).GetField("audioMixer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sound);
        return (Named("MasterSlider").GetComponent<Slider>().value, mixer.GetFloat("MasterVolume"), Named("MainMusic").GetComponent<AudioSource>().volume, Named("TomatoSound").GetComponent<AudioSource>().volume);
    }

    private static GameObject Touch(GameObject prefab, Vector3 position)
    {
        // Placed within one unit of the player at (0, 1, 0), the copy is collided with on the next
        // frame and is expected to have left the scene.
        GameObject copy = Object.Instantiate(prefab, position, Quaternion.identity);
        Engine.Frame();
        Assert.DoesNotContain(copy, SceneManager.objects);
        return copy;
    }

    /// <summary>
    /// Each move holds an axis for 150 frames while staying within the limit plus 0.2, then must
    /// rest exactly on the limit; at speed 10 a frame moves about 0.17, inside that slack.
    /// </summary>
    private static void HeldWithin(Transform player, params (string axis, float value, float limit)[] moves)
    {
        foreach ((string axis, float value, float limit) in moves)
        {
            float Along() => axis == "Horizontal" ? player.position.x : player.position.z;
            Input.axes[axis] = value;
            for (int i = 0; i < 150; i++)
            {
                Engine.Frame();
                Assert.InRange(System.Math.Abs(Along()), 0, System.Math.Abs(limit) + 0.2f);
            }
            Input.axes.Clear();
            Engine.Frame();
            Assert.Equal(limit, Along());
        }
    }

    [Fact]
    public void MenuShowsExactlyItsPanel()
    {
        GameManager manager = Load<GameManager>("MainMenu");
        manager.OpenCredits();
        Shown(manager.mainMenu, false);
        Shown(manager.creditsMenu, true);
        Shown(manager.optionsMenu, false);
        manager.OpenOptions();
        Shown(manager.creditsMenu, false);
        Shown(manager.optionsMenu, true);
        manager.GoBackToMainMenu();
        Shown(manager.mainMenu, true);
        Shown(manager.optionsMenu, false);
    }

    [Fact]
    public void ChangingSceneLoadsItUnfrozen()
    {
        GameManager manager = Load<GameManager>("MainMenu");
        manager.OpenCredits();
        // Time is frozen before each change to show that changing scene restores a timeScale of 1.
        Time.timeScale = 0;
        manager.StartGame("Zallanor");
        Shown(manager.creditsMenu, false);
        Assert.Equal(("Zallanor", 1f), (SceneManager.activeSceneName, Time.timeScale));
        Time.timeScale = 0;
        // manager is left over from the unloaded MainMenu yet still answers calls; Restart from
        // Zallanor is expected to load MainGame with time unfrozen.
        manager.Restart();
        Assert.Equal(("MainGame", 1f), (SceneManager.activeSceneName, Time.timeScale));
        Engine.Frame();
        Object.FindObjectOfType<SceneController>().ChangeScene("MainMenu");
        Assert.Equal(("MainMenu", 1f), (SceneManager.activeSceneName, Time.timeScale));
        Time.timeScale = 0;
        manager.ChangeScene("Zallanor");
        Assert.Equal(("Zallanor", 1f), (SceneManager.activeSceneName, Time.timeScale));
    }

    [Fact]
    public void ExitGameQuits()
    {
        Application.hasQuit = false;
        Load<GameManager>("MainMenu").ExitGame();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void StartGameOpensMainGameFrozenUntilTheIntroCloses()
    {
        Load<GameManager>("MainMenu").StartGame("MainGame");
        // For two seconds with the intro shown, time stays frozen, so no tomato or chicken
        // appears.
        Frames(120);
        InputManager input = Object.FindObjectOfType<InputManager>();
        Assert.Equal(("MainGame", 0f), (SceneManager.activeSceneName, Time.timeScale));
        Shown(input.introMenu, true);
        Assert.Empty(Tagged("tomato"));
        Assert.Empty(Tagged("chiken"));
        input.CloseIntroMenu();
        Engine.Frame();
        Shown(input.introMenu, false);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(input.mainMusic.isPlaying && input.mainMusic.loop && input.laughter.isPlaying && input.laughter.loop);
        // One frame after the intro closes, two tomatoes, matching MainGame's two tomato spawners,
        // and one chicken are expected.
        Assert.Equal(2, Tagged("tomato").Length);
        Assert.Single(Tagged("chiken"));
    }

    [Fact]
    public void EscapePausesAndResumesAndClosesOptions()
    {
        InputManager input = Load<InputManager>("MainGame");
        input.CloseIntroMenu();
        input.OpenOptionsMenu();
        Shown(input.optionsMenu, true);
        // A queued key lasts one frame: Escape with options open shows the pause menu, hides
        // options and freezes time; the next Escape resumes.
        Input.keysUp.Add(KeyCode.Escape);
        Engine.Frame();
        Shown(input.pauseMenu, true);
        Shown(input.optionsMenu, false);
        Assert.Equal(0f, Time.timeScale);
        input.OpenOptionsMenu();
        Input.keysUp.Add(KeyCode.Escape);
        Engine.Frame();
        Shown(input.pauseMenu, false);
        Shown(input.optionsMenu, false);
        Assert.Equal(1f, Time.timeScale);
        input.OpenOptionsMenu();
        input.CloseOptionsMenu();
        Shown(input.optionsMenu, false);
    }

    [Fact]
    public void MeterAtZeroLosesAndAtAThousandWins()
    {
        InputManager input = Load<InputManager>("MainGame");
        input.CloseIntroMenu();
        // The player is switched off so its own updates leave currentHealth as set; the lose edge
        // is exactly 0 and the win edge exactly 1000.
        input.vida.gameObject.SetActive(false);
        input.vida.currentHealth = 0.01f;
        Engine.Frame();
        Shown(input.LoseMenu, false);
        input.vida.currentHealth = 0;
        Engine.Frame();
        Shown(input.LoseMenu, true);
        Assert.Equal(0f, Time.timeScale);
        Time.timeScale = 1;
        input.vida.currentHealth = 999.99f;
        Engine.Frame();
        Shown(input.Winmenu, false);
        input.vida.currentHealth = 1000;
        Engine.Frame();
        Shown(input.Winmenu, true);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PlayerDrainsMovesMirroredAndCatches()
    {
        PlayerController player = Load<PlayerController>("MainGame");
        // After the first frame, health is 650 minus 0.15, and the bar mirrors it out of 1000;
        // from then on health holds while the intro freezes time.
        Assert.Equal((649.85f, 649.85f, 1000f), (player.currentHealth, player.healthBar.slider.value, player.healthBar.slider.maxValue));
        Touch(Object.FindObjectOfType<Spawner>().tomatoes, new Vector3(0.5f, 1, 0.3f));
        // Catching a tomato adds 35 with no further drain, giving 684.85.
        Assert.Equal(650 - 0.15f + 35, player.currentHealth, 3);
        // The splat keeps the tomato's x and z and sits at height 0.02.
        Assert.Equal("(0.50, 0.02, 0.30)", Named("TomatoSplat").transform.position.ToString());
        Assert.True(player.tomatoSound.isPlaying);
        Touch(Object.FindObjectOfType<ChikenSpawn>().chiken, new Vector3(0, 1, 0.5f));
        // A chicken takes 150: 684.85 - 150 = 534.85.
        Assert.Equal(650 - 0.15f + 35 - 150, player.healthBar.slider.value, 3);
        Object.FindObjectOfType<InputManager>().CloseIntroMenu();
        Input.axes["Horizontal"] = 1;
        Frames(60);
        // Sixty frames at axis 1 make one second, and the main-game player moves opposite to the
        // axis, ending at x = -velocidad.
        Assert.Equal(-player.velocidad, player.transform.position.x, 3);
    }

    [Fact]
    public void ZallanorPlayerDrainsMovesAndCatches()
    {
        ZallanorPlayerController player = Load<ZallanorPlayerController>("Zallanor");
        // Zallanor never freezes, so 0.1 drains every frame: 499.9 after one frame, 534.8 after
        // the tomato's frame and 384.7 after the chicken's.
        Assert.Equal((499.9f, 499.9f, 1000f), (player.currentHealth, player.healthBar.slider.value, player.healthBar.slider.maxValue));
        Touch(Object.FindObjectOfType<Spawner>().tomatoes, new Vector3(0.5f, 1, 0));
        Assert.Equal(500 - 0.2f + 35, player.currentHealth, 3);
        Touch(Object.FindObjectOfType<ChikenSpawn>().chiken, new Vector3(0, 1, 0.5f));
        Assert.Equal(500 - 0.3f + 35 - 150, player.healthBar.slider.value, 3);
        Input.axes["Vertical"] = 1;
        Frames(60);
        // Here the axis is not mirrored: one second at Vertical 1 ends at z = speed.
        Assert.Equal(player.speed, player.transform.position.z, 3);
    }

    [Fact]
    public void PlayersAreHeldWithinTheirBounds()
    {
        PlayerController player = Load<PlayerController>("MainGame");
        Object.FindObjectOfType<InputManager>().CloseIntroMenu();
        player.velocidad = 10;
        // Main-game bounds are mirrored, with x within ±6 and z from -6 to 9.5; Zallanor's are ±10
        // both ways.
        HeldWithin(player.transform, ("Horizontal", 1, -6), ("Horizontal", -1, 6), ("Vertical", 1, -6), ("Vertical", -1, 9.5f));
        ZallanorPlayerController other = Load<ZallanorPlayerController>("Zallanor");
        other.speed = 10;
        HeldWithin(other.transform, ("Horizontal", 1, 10), ("Horizontal", -1, -10), ("Vertical", 1, 10), ("Vertical", -1, -10));
    }

    [Fact]
    public void SpawnerDropsATomatoEveryTwoSeconds()
    {
        Load<ZallanorPlayerController>("Zallanor").gameObject.SetActive(false);
        Vector3 spawner = Object.FindObjectOfType<Spawner>().transform.position;
        Vector3 tomato = Assert.Single(Tagged("tomato")).transform.position;
        Assert.InRange(tomato.x, spawner.x - 10, spawner.x + 10);
        Assert.InRange(tomato.z, spawner.z - 10, spawner.z + 10);
        Assert.InRange(tomato.y, spawner.y - 0.01f, spawner.y);
        // At 116 frames there is still one tomato, well fallen, and by 126 there are two,
        // bracketing a two-second interval of 120 frames.
        Frames(115);
        Assert.True(Tagged("tomato")[0].transform.position.y < spawner.y - 1);
        Assert.Single(Tagged("tomato"));
        Frames(10);
        Assert.Equal(2, Tagged("tomato").Length);
    }

    [Fact]
    public void LateralSpawnerLaunchesATomatoEverySecond()
    {
        Load<InputManager>("MainGame").CloseIntroMenu();
        LateralSpawner spawner = Object.FindObjectOfType<LateralSpawner>();
        // Sixty-one more frames take in the launch at the start and the one a second later; only
        // launched tomatoes move toward +x.
        Frames(61);
        GameObject[] launched = Tagged("tomato").Where(o => o.GetComponent<Rigidbody>().velocity.x > 0).ToArray();
        Assert.Equal(2, launched.Length);
        Rigidbody body = launched[1].GetComponent<Rigidbody>();
        Assert.Equal(0, body.velocity.z);
        // The launch follows the spawner's tilted up, about (0.87, 0.5, 0), so velocity.x over
        // up.x gives the launch speed, expected to be between 2 and 7.
        Assert.InRange(body.velocity.x / spawner.transform.up.x, 2, 7);
        Assert.InRange(launched[1].transform.position.z, -10, 10);
        Assert.Equal(-1, (launched[1].transform.rotation * new Vector3(1, 0, 0)).x, 3);
    }

    [Fact]
    public void ChickensComeEverySevenSecondsAndWalkBack()
    {
        Load<ZallanorPlayerController>("Zallanor").gameObject.SetActive(false);
        Vector3 chicken = Assert.Single(Tagged("chiken")).transform.position;
        Assert.InRange(chicken.x, -10, 10);
        // A chicken appears at once at height 1 and z = 15.
        Assert.Equal((1f, 15f), (chicken.y, chicken.z));
        Frames(60);
        // It walks back 5 units in one second, from z = 15 to z = 10.
        Assert.Equal(10, Tagged("chiken")[0].transform.position.z, 3);
        Frames(350);
        Assert.Single(Tagged("chiken"));
        Frames(15);
        // One chicken at 411 frames and two at 426 bracket a seven-second interval of 420 frames.
        Assert.Equal(2, Tagged("chiken").Length);
    }

    [Fact]
    public void VolumesStartAtDefaultsAndSlidersApplyClampAndSaveThem()
    {
        // PlayerPrefs outlive scene loads, so they are cleared first to see the defaults: master
        // 100, mixer 0, music and sound 1.
        PlayerPrefs.DeleteAll();
        Load<SoundController>("MainGame");
        Assert.Equal((100f, 0f, 1f, 1f), Volumes());
        Scenes.Act("slide 0 10".Split(' '));
        Scenes.Act("slide 1 0.5".Split(' '));
        Assert.Equal((10f, -20f, 0.5f, 1f), Volumes());
        Scenes.Act("slide 0 0.9".Split(' '));
        Scenes.Act("slide 1 0".Split(' '));
        Scenes.Act("slide 2 0.005".Split(' '));
        // Low values end at master 0.001 and mixer -100, with music and sound no lower than 0.01;
        // moving the sound slider is also expected to play the sound.
        Assert.Equal((0.001f, -100f, 0.01f, 0.01f), Volumes());
        Assert.True(Named("TomatoSound").GetComponent<AudioSource>().isPlaying);
        // Reloading rebuilds every object, so the same values can only come back from the saved
        // settings.
        Load<SoundController>("MainGame");
        Assert.Equal((0.001f, -100f, 0.01f, 0.01f), Volumes());
    }

    [Fact]
    public void ActiveMainMenuTogglesInputOnly()
    {
        CanvasGroup menu = Load<GameManager>("MainMenu").mainMenu;
        Utils.ActiveMainMenu(menu, false);
        // Alpha stays 1 while interaction and raycast blocking turn off.
        Assert.Equal((1f, false, false), (menu.alpha, menu.interactable, menu.blocksRaycasts));
    }
}
