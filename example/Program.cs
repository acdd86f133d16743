// The host's part of the engine, which Unity does in the editor and player: it builds the game's
// scene in code (blank placeholders for the art), wires the buttons to their handlers and runs
// frames on the stand-in in stubs/, driven by typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one scene in its constructor and then drives it: Run turns a command line into frames, a
/// key press, a difficulty change or a handler from buttons, and Show prints what Label and Panel
/// collected. Behaviours wake in the order they were added, because the engine keeps them in one
/// list in Attach order.
/// </summary>
public class GameScene
{
    public readonly GameManager manager;
    public readonly PlayerMovement player;
    public readonly FireSeeds fireSeeds;
    public readonly Purchaser purchaser;
    public readonly UnityEngine.UI.Slider slider;
    /// <summary>
    /// Keyed by the name given to Label; a repeated name would replace the earlier entry in what
    /// Show prints.
    /// </summary>
    public readonly Dictionary<string, Text> texts = new Dictionary<string, Text>();
    /// <summary>
    /// Show lists the names whose object is activeInHierarchy, so a tutorial page counts only while
    /// the tutorial panel, its parent, is active too.
    /// </summary>
    public readonly Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
    /// <summary>
    /// Run looks a word up here only after the number, key, hold and difficulty forms fail.
    /// </summary>
    private readonly Dictionary<string, Action> buttons;

    public GameScene()
    {
        // Destroys any earlier scene and sets time and frameCount to 0; at frameCount 0,
        // SetActive(true) wakes nothing, so every Awake waits for the first Frames call.
        Engine.Reset();
        // One array, shared by the bird prefab, BirdController and GameManager.
        Texture[] birdTextures = Enumerable.Range(0, 7).Select(i => new Texture()).ToArray();
        // One AudioSource, shared by FireSeeds, UFOBehavior and PottedPlantBehavior.
        AudioSource birdsplosion = Make("Birdsplosion").AddComponent<AudioSource>();
        ParticleSystem explosion = Make("Explosion").AddComponent<ParticleSystem>();
        Make("BirdExplosion").AddComponent<ParticleSystem>();

        // Camera.main finds this tag together with the Camera added next; PlayerMovement.Awake
        // reads Camera.main on the first frame.
        GameObject mainCamera = Make("Main Camera", "MainCamera", new Vector3(-5.31f, 7.96f, -18.14f));
        mainCamera.AddComponent<Camera>();

        GameObject flower = Solid("Sunflower", "MainPlayer", new Vector3(-4f, 0f, 0f), 0.5f);
        player = flower.AddComponent<PlayerMovement>();
        player.scoreText = Label("score");

        // prefabs, inactive
        GameObject bird = Solid("Bird", "Enemy", Vector3.zero, 0.5f);
        bird.AddComponent<Animator>();
        bird.AddComponent<EnemyMovement>().birdTextures = birdTextures;
        GameObject stem = Solid("Stem", "Player", Vector3.zero, 0.3f);
        stem.AddComponent<Stem>().player = player;
        GameObject bullet = Solid("SeedBullet", "BulletSeed", Vector3.zero, 0.25f);
        bullet.AddComponent<SeedBehavior>();
        GameObject cloud = Make("Cloud");
        cloud.AddComponent<Renderer>();
        cloud.AddComponent<CloudBehavior>();
        // Deactivated once their components are attached: the engine wakes no behaviour on them
        // and physics skips them, and Instantiate copies activeSelf, so clones start inactive too.
        foreach (GameObject prefab in new[] { bird, stem, bullet, cloud })
        {
            prefab.SetActive(false);
        }

        // the pools come first, so that their Start runs before GameManager's
        BirdController birds = Make("Birds").AddComponent<BirdController>();
        birds.bird = bird;
        birds.birds = new List<GameObject>();
        birds.birdTextures = birdTextures;
        CloudController clouds = Make("Clouds").AddComponent<CloudController>();
        clouds.cloud = cloud;
        StemController stems = Make("Stems").AddComponent<StemController>();
        stems.stem = stem;
        // This controller becomes manager.seeds, and PlayerMovement.GrowStem walks this list for
        // an inactive stem to place, so it can only use stems the list holds.
        stems.stems = new List<GameObject>();
        GameObject emitter = Make("SeedEmitter");
        emitter.AddComponent<AudioSource>();
        fireSeeds = emitter.AddComponent<FireSeeds>();
        fireSeeds.player = player;
        fireSeeds.seedEmitter = emitter;
        fireSeeds.seed = bullet;
        fireSeeds.singleCooldown = 2f;
        fireSeeds.sideCooldown = 3f;
        fireSeeds.multiCooldown = 5f;
        fireSeeds.singleText = Label("single cooldown");
        fireSeeds.sideText = Label("side cooldown");
        fireSeeds.multiText = Label("multi cooldown");
        fireSeeds.birdsplosion = birdsplosion;
        fireSeeds.notEnoughSeeds = Panel("not enough seeds", false);

        GameObject seed = Solid("Seed", "Untagged", Vector3.zero, 0.5f);
        // With either collider a trigger, Physics sends OnTriggerEnter to both sides instead of
        // OnCollisionEnter, so touching the seed never reaches the flower's collision deaths.
        seed.GetComponent<Collider>().isTrigger = true;
        SeedSpin spin = seed.AddComponent<SeedSpin>();
        spin.explosion = explosion;
        spin.player = player;

        GameObject ufo = Solid("UFO", "UFO", new Vector3(-10f, 65f, 0f), 1.5f);
        // Transform.Translate turns a move by this rotation: Translate(1, 0, 0) on the UFO moves
        // it by (0, 0, -1) in world space.
        ufo.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        UFOBehavior ufoBehavior = ufo.AddComponent<UFOBehavior>();
        ufoBehavior.player = flower;
        ufoBehavior.birdsplosion = birdsplosion;

        GameObject beam = Solid("SteelBeam", "SteelBeam", new Vector3(-4f, -2f, -1f), 1.5f);
        beam.AddComponent<SteelBeamBehavior>();

        GameObject pot = Solid("PottedPlant", "PottedPlant", new Vector3(-22f, 0.75f, 0f), 0.75f);
        // Not kinematic, so the engine moves it under gravity each frame: after the first,
        // velocity is -9.81 × 0.02 = -0.1962 and it has dropped 0.003924.
        pot.GetComponent<Rigidbody>().isKinematic = false;
        PottedPlantBehavior potBehavior = pot.AddComponent<PottedPlantBehavior>();
        potBehavior.player = player;
        potBehavior.warning = Panel("pot warning").AddComponent<Image>();
        potBehavior.explosion = explosion;
        potBehavior.birdsplosion = birdsplosion;

        GameObject controls = Panel("controls");
        GameObject gameOver = Panel("game over");
        GameObject rewardPanel = Panel("reward");
        GameObject tutorialObject = Panel("tutorial");
        Tutorial tutorial = tutorialObject.AddComponent<Tutorial>();
        tutorial.player = player;
        tutorial.fireSeeds = fireSeeds;
        tutorial.controlsPanel = controls;
        // Seven pages, inactive and parented to the tutorial panel, added to tutorialPanels in
        // order 1 to 7.
        for (int i = 1; i <= 7; i++)
        {
            GameObject page = Panel("tutorial " + i, false);
            page.transform.parent = tutorialObject.transform;
            page.AddComponent<Image>();
            page.AddComponent<TutorialPanel>();
            tutorial.tutorialPanels.Add(page);
        }
        player.tutorial = tutorial;
        player.franticlytics = Make("Analytics").AddComponent<Franticlytics>();

        ViewAdDisplay adDisplay = Make("AdDisplay").AddComponent<ViewAdDisplay>();
        adDisplay.button = Panel("ad button");
        adDisplay.gameOver = gameOver;
        adDisplay.rewardPanel = rewardPanel;
        Ads ads = Make("Ads").AddComponent<Ads>();
        ads.adButton = adDisplay;
        ads.rewardPanel = rewardPanel;
        ads.player = player;
        ads.rewardAmount = Label("reward amount");

        Image musicImage = Make("Music").AddComponent<Image>();
        manager = Make("GameManager").AddComponent<GameManager>();
        manager.player = flower;
        manager.mainCamera = mainCamera;
        manager.enemy = bird;
        manager.seed = seed;
        manager.ufo = ufo;
        manager.beam = beam;
        manager.seedEmitter = fireSeeds;
        manager.playerMovement = player;
        manager.highScoreText = Label("high score");
        manager.seedScoreText = Label("seeds");
        manager.gameOverPanel = gameOver;
        manager.controlsPanel = controls;
        manager.timePlayedText = Label("time played");
        manager.highScoreStatsText = Label("stats high score");
        manager.averageScoreText = Label("average score");
        manager.deathsText = Label("deaths");
        manager.deathByBirdsText = Label("deaths by birds");
        manager.deathByUfosText = Label("deaths by ufos");
        manager.deathsByBeamsText = Label("deaths by beams");
        manager.deathsByPottedPlantsText = Label("deaths by potted plants");
        manager.seeds = stems;
        manager.birds = birds;
        manager.clouds = clouds;
        manager.pottedPlant = pot;
        manager.storePanel = Panel("store");
        manager.tutorial = tutorialObject;
        manager.statsPanel = Panel("stats");
        manager.statsPanel.AddComponent<StatsPanelBehavior>();
        manager.startButton = Panel("start button");
        manager.yesMusic = new Sprite { name = "music on" };
        manager.noMusic = new Sprite { name = "music off" };
        manager.musicImage = musicImage;
        manager.playMusic = true;
        manager.birdTextures = birdTextures;
        manager.leftBounds = Make("LeftBounds").transform;
        manager.rightBounds = Make("RightBounds").transform;
        manager.theme = Make("Theme").AddComponent<AudioSource>();
        manager.birdsBackground = Make("BirdsBackground").AddComponent<AudioSource>();
        manager.buttonClick = Make("ButtonClick").AddComponent<AudioSource>();
        manager.skyboxes = Enumerable.Range(0, 3).Select(i => new Material()).ToArray();

        purchaser = Make("Purchaser").AddComponent<Purchaser>();
        GameObject difficulty = Make("Difficulty");
        // Two Slider types on one object: the UI slider holds the value and the game's Slider
        // script reaches it through its slider field; Run's difficulty command sets the one, then
        // calls the other.
        slider = difficulty.AddComponent<UnityEngine.UI.Slider>();
        slider.value = 200f;
        global::Slider difficultySlider = difficulty.AddComponent<global::Slider>();
        difficultySlider.slider = slider;
        difficultySlider.sliderText = Label("difficulty");
        Make("Canvas").AddComponent<CanvasFollowCamera>().followCamera = mainCamera;
        GameObject uiSeed = Make("UISeed");
        uiSeed.AddComponent<Renderer>();
        uiSeed.AddComponent<UISeed>().camera = mainCamera.transform;
        Make("Sun").AddComponent<DayCycle>();
        Make("SplashScreen").AddComponent<SplashScreen>().splashScreen = Panel("splash");

        // Each key is a one-word command for Run; secondwind and gameoverad run their Ads call
        // first and ShowRewardedAd second, as one command.
        buttons = new Dictionary<string, Action>
        {
            ["play"] = player.StartPlayer,
            ["next"] = tutorial.TutorialNext,
            ["skip"] = manager.TutorialDisplay,
            ["single"] = fireSeeds.FireSingle,
            ["side"] = fireSeeds.FireSide,
            ["multi"] = fireSeeds.FireMulti,
            ["restart"] = manager.LoadLevel,
            ["stats"] = manager.ToggleStatsPanel,
            ["music"] = () => manager.ToggleMusic(musicImage),
            ["store"] = manager.OpenStore,
            ["close"] = manager.CloseStore,
            ["small"] = purchaser.BuySmallSeeds,
            ["medium"] = purchaser.BuyMediumSeeds,
            ["large"] = purchaser.BuyLargeSeeds,
            ["restore"] = purchaser.RestorePurchases,
            ["ad"] = ads.ShowRewardedAd,
            ["secondwind"] = () => { ads.SecondWindAd(); ads.ShowRewardedAd(); },
            ["gameoverad"] = () => { ads.GameOverAd(); ads.ShowRewardedAd(); },
            ["reward"] = ads.HideRewardPanel,
            ["share"] = manager.Share,
            ["delete"] = manager.Delete,
            ["show"] = Show
        };
    }

    /// <summary>
    /// Every object starts active with a Transform at the given position, and the GameObject
    /// constructor registers it with the engine for frames and physics.
    /// </summary>
    private static GameObject Make(string name, string tag = "Untagged", Vector3 position = default)
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.position = position;
        return o;
    }

    // A body with a sphere collider: kinematic, as the game sets the flower, stems and seeds.
    private static GameObject Solid(string name, string tag, Vector3 position, float radius)
    {
        GameObject o = Make(name, tag, position);
        Rigidbody body = o.AddComponent<Rigidbody>();
        body.isKinematic = true;
        // Physics reads this as a sphere radius: two objects touch when their centres are closer
        // than the radii summed, e.g. the flower and a bird, 0.5 each, closer than 1.0.
        o.AddComponent<Collider>().radius = radius;
        o.AddComponent<Renderer>();
        o.AddComponent<AudioSource>();
        return o;
    }

    private Text Label(string name)
    {
        texts[name] = Make(name).AddComponent<Text>();
        return texts[name];
    }

    private GameObject Panel(string name, bool active = true)
    {
        panels[name] = Make(name);
        panels[name].SetActive(active);
        return panels[name];
    }

    /// <summary>
    /// Each frame adds the fixed 0.02 s to game time, so the one-second wait in
    /// PlayerMovement.GameOver takes about 50 frames. Clearing pressed after each step keeps
    /// GetKeyDown true only in a press's first frame.
    /// </summary>
    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step();
            Input.pressed.Clear();
        }
    }

    /// <summary>
    /// The key is released after the frames; with 0 or fewer frames nothing steps, so pressed keeps
    /// the key until the next stepped frame.
    /// </summary>
    public void Hold(string key, int frames)
    {
        Input.held.Add(key);
        Input.pressed.Add(key);
        Frames(frames);
        Input.held.Remove(key);
    }

    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }

        // A lone integer steps that many frames, tried before the button table; a negative count
        // steps none.
        if (words.Length == 1 && int.TryParse(words[0], out int frames))
        {
            Frames(frames);
        }
        else if (words[0] == "key" && words.Length == 2)
        {
            Hold(words[1], 1);
        }
        else if (words[0] == "hold" && words.Length == 3 && int.TryParse(words[2], out frames))
        {
            Hold(words[1], frames);
        }
        else if (words[0] == "difficulty" && words.Length == 2 && float.TryParse(words[1], out float value))
        {
            // Parsed with the current culture; the value is stored before ChangeDifficulty runs on
            // the script that holds this same slider.
            slider.value = value;
            slider.GetComponent<global::Slider>().ChangeDifficulty();
        }
        else if (words.Length == 1 && buttons.TryGetValue(words[0], out Action click))
        {
            click();
        }
        else
        {
            // Also reached by a known word with the wrong count of arguments.
            Console.WriteLine("unknown command: " + line + " (commands: N, key K, hold K N, difficulty N, " + string.Join(", ", buttons.Keys) + ")");
        }
    }

    /// <summary>
    /// The position prints with two decimals, as (-4.00, 0.00, 0.00) at the start.
    /// </summary>
    public void Show()
    {
        foreach (KeyValuePair<string, Text> text in texts)
        {
            Console.WriteLine(text.Key + ": " + text.Value.text);
        }
        Console.WriteLine("shown: " + string.Join(", ", panels.Where(p => p.Value.activeInHierarchy).Select(p => p.Key)));
        Console.WriteLine("flower at " + player.transform.position + (player.alive ? ", alive" : ", dead") + "; music " + (manager.theme.isPlaying ? "on" : "off"));
    }
}

public static class Program
{
    public static void Main()
    {
        GameScene scene = new GameScene();
        // One frame before any command, so the active objects' Awake, OnEnable and Start have run.
        scene.Frames(1);
        Console.WriteLine("scene loaded; save folder " + Application.persistentDataPath);

        string line;
        // Reads until input ends, when ReadLine returns null; the echo ties each output to its
        // command.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                scene.Run(line);
            }
            catch (Exception e)
            {
                // A failing command is logged and the loop moves on, leaving the scene as the
                // command left it.
                Debug.LogError(e);
            }
        }
    }
}
