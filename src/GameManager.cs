/*
 * Central singleton that sets up and resets each run and keeps the lifetime player record. Awake
 * publishes the first instance through the static field and keeps it across scene loads. Start
 * applies defaults, loads saved data, applies the music setting and level bounds, then calls
 * LoadLevel. LoadLevel returns the player, camera, seed pickup, pooled birds, clouds, potted
 * plant, UFO, beam and fire cooldowns to a starting state and clears the per-run counters. Save
 * and Load move the lifetime record between these fields and a JSON file, refreshing the stats and
 * score text each time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.IO;
using VoxelBusters.NativePlugins;

using System;

public class GameManager : MonoBehaviour
{
    public GameObject player;
    public GameObject mainCamera;
    public GameObject enemy;
    public GameObject backgroundObj;
    private int numOfBackgroundObjects = 60;
    public GameObject seed;
    public GameObject ufo;
    public GameObject beam;
    public FireSeeds seedEmitter;
    public PlayerMovement playerMovement;

    private Vector3 playerStartPos;
    public int highScore;
    public Text highScoreText;
    public int seedScore;
    public Text seedScoreText;
    public GameObject gameOverPanel;
    public GameObject controlsPanel;

    public List<int> scores;

    public float timePlayed;
    public Text timePlayedText;
    public float averageTime;
    public Text highScoreStatsText;
    public float averageScore;
    public Text averageScoreText;
    public int deaths;
    public Text deathsText;
    public int deathsByBirds;
    public Text deathByBirdsText;
    public int deathsByUfos;
    public Text deathByUfosText;
    public int deathsByBeams;
    public Text deathsByBeamsText;
    public int deathsByPottedPlants;
    public Text deathsByPottedPlantsText;

    public StemController seeds;
    public BirdController birds;
    public List<GameObject> backgroundObjects = new List<GameObject>();
    public CloudController clouds;
    
    public GameObject pottedPlant;
    public PottedPlantBehavior pottedPlantBehavior;

    public GameObject storePanel;

    public GameObject tutorial;

    public GameObject statsPanel;

    public GameObject startButton;

    public Sprite yesMusic;
    public Sprite noMusic;

    public Image musicImage;

    public bool playMusic;

    public float difficulty;

    public Texture[] birdTextures = new Texture[7];

    public Transform leftBounds;
    public Transform rightBounds;

    // Start is called before the first frame update
    void Start()
    {
        Advertisement.Initialize("YOUR_GAME_ID");

        // Defaults for a first launch; Load replaces them when a readable save exists.
        highScore = 0;
        seedScore = 0;
        showTutorial = true;
        scores = new List<int>();
        difficulty = 200f;

        statsPanel.SetActive(false);

        pottedPlantBehavior = pottedPlant.GetComponent<PottedPlantBehavior>();

        // Captured once here so every LoadLevel returns the player to the scene's initial spot.
        playerStartPos = player.transform.position;

        birdsBackground.Play();

        // Load must run before the music check below, because it restores playMusic.
        Load();

        if (playMusic)
        {
            theme.Play();
            musicImage.sprite = yesMusic;
        }
        else
        {
            musicImage.sprite = noMusic;
        }

        // Both points use viewport y 0, so they mark the bottom-left and bottom-right screen edges
        // projected 12 and 18.14 units in front of the camera.
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, 12));
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f, 18.14f));

        leftBounds.position = bottomLeft;
        rightBounds.position = topRight;

        storePanel.SetActive(false);

        LoadLevel();
    }

    public void LoadLevel()
    {
        RenderSettings.skybox = skyboxes[UnityEngine.Random.Range(0, skyboxes.Length)];

        playerMovement.started = false;

        player.transform.position = playerStartPos;
        player.transform.rotation = Quaternion.identity;
        mainCamera.transform.position = new Vector3(-5.31f, 7.96f, -18.14f);

        playerMovement.alive = true;
        // Kinematic, so physics does not move the player away from its start position.
        player.GetComponent<Rigidbody>().isKinematic = true;

        playerMovement.secondWindAvailable = true;

        seed.transform.position = new Vector3(UnityEngine.Random.Range(-7, 4), UnityEngine.Random.Range(10, 15), 0);
        seed.GetComponent<Renderer>().enabled = true;
        seed.GetComponent<SeedSpin>().alive = true;
        
        gameOverPanel.SetActive(false);
        controlsPanel.SetActive(true);

        // Stops a GameOver coroutine that was started by name on the player component, so it does
        // not carry over into the fresh level.
        playerMovement.StopCoroutine("GameOver");

        GameObject[] parts = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject part in parts)
        {
            part.SetActive(false);
            part.gameObject.transform.rotation = Quaternion.identity;
        }

        // All pooled birds are switched off first so the spawn loop below finds them free.
        foreach (GameObject bird in birds.birds)
        {
            bird.SetActive(false);
        }

        foreach (GameObject x in clouds.clouds)
        {
            x.transform.position = new Vector3(UnityEngine.Random.Range(-9f, 6f), UnityEngine.Random.Range(20f, 50f), 0);
            x.SetActive(true);
        }

        pottedPlant.transform.position = new Vector3(-22f, .75f);
        Rigidbody rb = pottedPlant.GetComponent<Rigidbody>();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        // player score at zero
        playerMovement.score = 0;

        // initial bird spawn
        int numSpawned = 0;
        // Spawns 5 or 6 birds at whole-number x from -8 to 3 and heights 10, 12, 14 and upward.
        // There is no overlap test here, and the count still advances if no bird is free, so the
        // loop always ends.
        int numToSpawn = UnityEngine.Random.Range(5, 7);
        float lastPosition = 10;

        while (numSpawned < numToSpawn)
        {
            // spawn birds
            float newPosition = UnityEngine.Random.Range(-8, 4);

            Vector3 pos = new Vector3(newPosition, lastPosition, 0);

            foreach (GameObject b in birds.birds)
            {
                if (!b.activeInHierarchy)
                {
                    pos = new Vector3(newPosition, lastPosition, 0);
                    b.transform.position = pos;
                    
                    // turn on the bird
                    b.SetActive(true);

                    Texture birdTexture = birdTextures[UnityEngine.Random.Range(0, birdTextures.Length)];

                    // One texture is chosen per bird and applied to every child renderer so all
                    // its parts match.
                    foreach (Renderer x in b.gameObject.GetComponentsInChildren<Renderer>())
                    {
                        x.material.mainTexture = birdTexture;
                    }
                    b.gameObject.GetComponent<Renderer>().enabled = true;

                    lastPosition += 2;
                    break;
                }
            }
            numSpawned++;
        }

        // The square root of a square is an absolute value, so this is 50 - (s/4)/(|s/125| + 1):
        // with the score just reset to 0 it gives 50, and at a score of 500 it gives 25.
        pottedPlantBehavior.frequency = -1f * (playerMovement.score / 4 / (Mathf.Sqrt(Mathf.Pow(playerMovement.score / 125, 2)) + 1)) + 50f;
        // This puts the potted plant's target height 50 units above the player's start.
        pottedPlantBehavior.targetHeight = player.transform.position.y + pottedPlantBehavior.frequency;


        // ufo
        ufo.GetComponent<Rigidbody>().velocity = Vector3.zero;
        ufo.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        ufo.transform.position = new Vector3(-10, 65, 0);
        // Restarts the UFO at the first entry of its direction list.
        ufo.GetComponent<UFOBehavior>().directionsIndex = 0;

        beam.transform.position = new Vector3(-4, -2, -1);

        // Backdating the last shot by a full cooldown makes the single and multi shots ready at
        // once; the side shot keeps its previous time.
        seedEmitter.singleLastFired = Time.time - seedEmitter.singleCooldown;
        seedEmitter.multiLastFired = Time.time - seedEmitter.multiCooldown;

        startButton.SetActive(true);

        // The per-run figures sent in the gameOver analytics event are zeroed; the lifetime
        // birdsKilled total is kept.
        playerMovement.birdsKilledPerSession = 0;
        playerMovement.secondWindAdsViewed = 0;
        playerMovement.secondWindHeight = 0;
        playerMovement.shotsFired = 0;
        playerMovement.seedsCollected = 0;
    }

    public void ShowFacebookLogin()
    {
    }

    public void FacebookLogin()
    {
    }

    public void Share()
    {
        ShareURLUsingShareSheet();
    }

    private void ShareURLUsingShareSheet()
    {
        // Builds a native share sheet with the current score, a link and an image file from the
        // persistent data folder, anchors its iPad popover at the last touch, and logs the result
        // in FinishedSharing.
        ShareSheet _shareSheet = new ShareSheet();
        _shareSheet.Text = "I just got a score of " + playerMovement.score + " on Frantic Flower!";
        _shareSheet.URL = "www.studio.example";
        _shareSheet.AttachImageAtPath(Application.persistentDataPath + "/flower.png");

        // For iPad, use popover
        NPBinding.UI.SetPopoverPointAtLastTouchPosition();

        // Show share sheet
        NPBinding.Sharing.ShowView(_shareSheet, FinishedSharing);
    }

    private void FinishedSharing(eShareResult _result)
    {
        Debug.Log("Finished sharing");
        Debug.Log("Share Result = " + _result);
    }

    public void UpdateHighScore()
    {
        highScoreText.text = string.Empty + highScore;
    }

    public void UpdateSeedScore()
    {
        seedScoreText.text = seedScore.ToString();
    }

    private void Update()
    {
        // Counts every frame while this object exists, menus included; Save persists the total.
        timePlayed += Time.deltaTime;
    }

    public void OpenStore()
    {
        storePanel.SetActive(true);
    }

    public void CloseStore()
    {
        storePanel.SetActive(false);
    }

    public bool showTutorial;
    public AudioSource theme;
    public AudioSource birdsBackground;
    public AudioSource buttonClick;

    public void TutorialDisplay()
    {
        tutorial.SetActive(false);
        startButton.SetActive(true);
        // This is cleared in memory only; it reaches disk on the next Save.
        showTutorial = false;
    }

    public Material[] skyboxes;

    public void ToggleMusic(Image image)
    {
        // Switches on whether the theme is actually playing, not on playMusic, and saves at once
        // so the choice survives a restart.
        if (theme.isPlaying)
        {
            theme.Stop();
            image.sprite = noMusic;
            playMusic = false;
        }
        else
        {
            theme.Play();
            image.sprite = yesMusic;
            playMusic = true;
        }

        Save();
    }

    public void AdjustDifficulty()
    {
    }

    public void Save()
    {
        // Copies the lifetime record into PlayerData, refreshes the score and stats text, then
        // overwrites player.dat with its JSON.
        PlayerData data = new PlayerData();
        data.highScore = highScore;
        data.seedScore = seedScore;
        data.showTutorial = showTutorial;
        data.timePlayed = timePlayed;
        data.averageTime = averageTime;
        data.averageScore = averageScore;
        data.deaths = deaths;
        data.deathsByBirds = deathsByBirds;
        data.deathsByUfos = deathsByUfos;
        data.deathsByBeams = deathsByBeams;
        data.deathsByPottedPlants = deathsByPottedPlants;
        data.birdsKilled = playerMovement.birdsKilled;
        data.playMusic = playMusic;

        UpdateSeedScore();
        UpdateHighScore();
        UpdateStats();

        File.WriteAllText(Application.persistentDataPath + "/player.dat", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        // With no save file, the defaults set in Start stay in place.
        if (File.Exists(Application.persistentDataPath + "/player.dat"))
        {
            PlayerData data = null;
            try
            {
                data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/player.dat"));
            }
            catch (ArgumentException)
            {
                // JsonUtility throws ArgumentException on malformed JSON; that case is treated
                // like a missing file, while file read errors are not caught.
                data = null;
            }

            if (data != null)
            {
                highScore = data.highScore;
                seedScore = data.seedScore;
                showTutorial = data.showTutorial;
                timePlayed = data.timePlayed;
                averageTime = data.averageTime;
                averageScore = data.averageScore;
                deaths = data.deaths;
                deathsByBirds = data.deathsByBirds;
                deathsByUfos = data.deathsByUfos;
                deathsByBeams = data.deathsByBeams;
                deathsByPottedPlants = data.deathsByPottedPlants;
                playerMovement.birdsKilled = data.birdsKilled;
                playMusic = data.playMusic;

                UpdateSeedScore();
                UpdateHighScore();
                UpdateStats();
            }
        }

        Debug.Log("show tutorial: " + showTutorial);
    }

    public void Delete()
    {
        // Resets the lifetime record and writes it straight to disk; playMusic is not touched, so
        // the music setting survives.
        playerMovement.score = 0;
        highScore = 0;
        seedScore = 0;
        showTutorial = true;
        timePlayed = 0;
        averageTime = 0;
        averageScore = 0;
        deaths = 0;
        deathsByBirds = 0;
        deathsByUfos = 0;
        deathsByBeams = 0;
        deathsByPottedPlants = 0;
        playerMovement.birdsKilled = 0;

        Save();

        Debug.Log("cleared data");
    }

    public void ToggleStatsPanel()
    {
        PlayButtonClick();
        statsPanel.SetActive(!statsPanel.activeInHierarchy);
    }

    public void HideAds()
    {

    }

    public void PlayButtonClick()
    {
        buttonClick.Play();
    }

    public void UpdateStats()
    {
        // TimeSpan splits the seconds into parts: 3725 seconds displays as 01:02:05.
        TimeSpan time = TimeSpan.FromSeconds(timePlayed);
        string str = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);

        timePlayedText.text = str;
        highScoreStatsText.text = highScore.ToString();
        // Math.Round uses banker's rounding by default, so an average of 2.5 shows 2 and 3.5 shows
        // 4.
        averageScoreText.text = Math.Round(averageScore).ToString();
        deathsText.text = deaths.ToString();
        deathByBirdsText.text = deathsByBirds.ToString();
        deathByUfosText.text = deathsByUfos.ToString();
        deathsByBeamsText.text = deathsByBeams.ToString();
        deathsByPottedPlantsText.text = deathsByPottedPlants.ToString();

    }

    /// <summary>
    /// Global access point that the other scripts read as GameManager.instance.
    /// </summary>
    public static GameManager instance = null;

    private void Awake()
    {
        // The first GameManager becomes the shared instance; any later copy destroys its own
        // object, so every script keeps using the original.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
