/*
 * Builds each scene's objects in code and plays text commands against them. SceneManager.LoadScene
 * clears the old objects and then calls Build through sceneLoaded, so everything created here
 * joins the new scene. Act and Status see only the active objects in SceneManager.objects, in
 * creation order, so the order in which Build creates sliders fixes the indexes that slide
 * commands use.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the editor's part: builds each scene as its scene file would hold it, and plays the user's actions.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A name with no case builds nothing and leaves an empty scene.
    /// </summary>
    public static void Build(string sceneName)
    {
        switch (sceneName)
        {
            case "MainMenu":
                GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
                manager.mainMenu = Panel("MainMenu", true);
                manager.creditsMenu = Panel("CreditsMenu", false);
                manager.optionsMenu = Panel("OptionsMenu", false);
                break;
            case "MainGame":
                Transform floor = new GameObject("Floor").transform;
                PlayerController player = At("Player", 0, 1, 0).AddComponent<PlayerController>();
                player.healthBar = Bar(player.gameObject);
                player.floor = floor;
                player.tomatoSquish = Prefab("TomatoSplat", "Untagged");
                player.tomatoSound = new GameObject("TomatoSound").AddComponent<AudioSource>();
                InputManager input = new GameObject("InputManager").AddComponent<InputManager>();
                input.vida = player;
                input.introMenu = Panel("IntroMenu", false);
                input.pauseMenu = Panel("PauseMenu", false);
                input.optionsMenu = Panel("OptionsMenu", false);
                input.LoseMenu = Panel("LoseMenu", false);
                input.Winmenu = Panel("WinMenu", false);
                input.mainMusic = new GameObject("MainMusic").AddComponent<AudioSource>();
                input.laughter = new GameObject("Laughter").AddComponent<AudioSource>();
                SoundController sound = new GameObject("SoundController").AddComponent<SoundController>();
                // Private fields are set by reflection. Creating the sliders in this order makes
                // them slide indexes 0, 1 and 2; only the master runs to 100.
                Set(sound, "mainVolumeSlider", Slider("MasterSlider", 100));
                Set(sound, "musicSlider", Slider("MusicSlider", 1));
                Set(sound, "soundSlider", Slider("SoundSlider", 1));
                Set(sound, "audioMixer", new AudioMixer());
                Set(sound, "musicAudio", input.mainMusic);
                Set(sound, "soundAudio", player.tomatoSound);
                new GameObject("SceneController").AddComponent<SceneController>();
                LateralSpawner lateral = At("LateralSpawner", -9, 1, 0).AddComponent<LateralSpawner>();
                // Turning -60 degrees about z tips the spawner's up from (0, 1, 0) to about (0.87,
                // 0.5, 0), pointing right and upward from x = -9.
                lateral.transform.Rotate(new Vector3(0, 0, 1), -60);
                // Both spawners share this one tomato template.
                lateral.tomatoes = Spawners();
                break;
            case "Zallanor":
                ZallanorPlayerController other = At("Player", 0, 1, 0).AddComponent<ZallanorPlayerController>();
                other.healthBar = Bar(other.gameObject);
                Spawners();
                break;
        }
    }

    /// <summary>
    /// Plays one line of input and returns how many frames then run.
    /// </summary>
    public static int Act(string[] words)
    {
        // An empty line arrives as an empty array, so words[0] throws; the caller treats that, and
        // the FormatException for an unknown verb, as an unreadable line.
        switch (words[0])
        {
            case "click":
                // Takes the first behaviour on an active object, in creation order, whose type has
                // a public method of that name; if none has one, First throws.
                MonoBehaviour target = Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).First(b => b.GetType().GetMethod(words[1]) != null);
                MethodInfo method = target.GetType().GetMethod(words[1]);
                // Each parameter gets the third word converted to its type; parameterless methods
                // like OpenCredits never read it.
                method.Invoke(target, method.GetParameters().Select(p => Convert.ChangeType(words[2], p.ParameterType)).ToArray());
                return 1;
            case "key":
                // Frame empties keysUp at its end, so "key Escape" counts for the next frame only.
                Input.keysUp.Add(Enum.Parse<KeyCode>(words[1]));
                return 1;
            case "axis":
                // Axes persist until overwritten: "axis Horizontal 1" keeps pushing every frame
                // until "axis Horizontal 0".
                Input.axes[words[1]] = float.Parse(words[2]);
                return 1;
            case "slide":
                int slider = int.Parse(words[1]);
                // In MainGame index 0 is MasterSlider, 1 MusicSlider and 2 SoundSlider; in a scene
                // without sliders ElementAt throws.
                Active().Where(o => o.name.EndsWith("Slider")).ElementAt(slider).GetComponent<Slider>().value = float.Parse(words[2]);
                Object.FindObjectOfType<SoundController>().SetVolumeFromSlider(slider);
                return 1;
            case "wait":
                // Seconds become frames at 60 per second, rounded: "wait 2" gives 120 and "wait
                // 0.01" gives 1; a negative time gives no frames.
                return (int)Math.Round(float.Parse(words[1]) * 60);
        }
        throw new FormatException();
    }

    public static string Status()
    {
        // Casting to object lets ?? choose between two unrelated player types, and dynamic then
        // reads their like-named fields. With neither present, the health part is empty.
        dynamic player = (object)Object.FindObjectOfType<PlayerController>() ?? Object.FindObjectOfType<ZallanorPlayerController>();
        string health = player == null ? "" : $" | health {player.currentHealth:0.##}, bar {player.healthBar.slider.value:0.##} of {player.healthBar.slider.maxValue}, at {player.transform.position}";
        GameObject[] scene = Active();
        // Only an alpha of exactly 1 counts as shown; objects lacking a CanvasGroup or AudioSource
        // give null and drop out.
        return $"{SceneManager.activeSceneName} | timeScale {Time.timeScale}{health}"
            + $" | shown: {Names(scene.Where(o => o.GetComponent<CanvasGroup>()?.alpha == 1))}"
            + $" | tomatoes {scene.Count(o => o.CompareTag("tomato"))}, chickens {scene.Count(o => o.CompareTag("chiken"))}, splats {scene.Count(o => o.name == "TomatoSplat")}"
            + $" | playing: {Names(scene.Where(o => o.GetComponent<AudioSource>()?.isPlaying == true))}";
    }

    private static GameObject[] Active() => SceneManager.objects.Where(o => o.activeSelf).ToArray();

    private static string Names(System.Collections.Generic.IEnumerable<GameObject> objects) => string.Join(", ", objects.Select(o => o.name));

    private static GameObject At(string name, float x, float y, float z)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>
    /// Templates start inactive, so the engine never updates, moves or collides them; only copies
    /// made from them play.
    /// </summary>
    private static GameObject Prefab(string name, string tag)
    {
        GameObject prefab = new GameObject(name) { tag = tag };
        prefab.SetActive(false);
        return prefab;
    }

    private static CanvasGroup Panel(string name, bool shown)
    {
        CanvasGroup panel = new GameObject(name).AddComponent<CanvasGroup>();
        panel.alpha = shown ? 1 : 0;
        panel.interactable = panel.blocksRaycasts = shown;
        return panel;
    }

    private static HealthBar Bar(GameObject player)
    {
        HealthBar bar = player.AddComponent<HealthBar>();
        bar.slider = new GameObject("HealthBar").AddComponent<Slider>();
        return bar;
    }

    private static Slider Slider(string name, float maxValue)
    {
        Slider slider = new GameObject(name).AddComponent<Slider>();
        slider.maxValue = maxValue;
        return slider;
    }

    private static void Set(object target, string field, object value)
    {
        // Only non-public instance fields are found; a misspelt name makes GetField return null
        // and SetValue throw.
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    /// <summary>
    /// The spawners that both game scenes hold: tomatoes falling from above, chickens from ahead. Returns the tomato prefab.
    /// </summary>
    private static GameObject Spawners()
    {
        GameObject tomato = Prefab("Tomato", "tomato");
        tomato.AddComponent<Rigidbody>();
        At("Spawner", 0, 10, 2).AddComponent<Spawner>().tomatoes = tomato;
        GameObject chicken = Prefab("Chicken", "chiken");
        chicken.AddComponent<ChikenMovement>();
        At("ChikenSpawn", 0, 1, 15).AddComponent<ChikenSpawn>().chiken = chicken;
        return tomato;
    }
}
