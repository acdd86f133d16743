/*
 * Runs the game scene end to end under xUnit and checks flower movement, seeds and firing,
 * hazards, restart, tutorial, stats, music, saving, the store and sharing. The constructor points
 * Application.persistentDataPath at a fresh temporary folder, sends Console output into a
 * StringWriter and then loads a scene. Dispose puts the console back. Tests send text commands
 * through Run and then inspect the scene's manager, player, panels and texts. Calling Load again
 * reads whatever player.dat the earlier steps wrote, which is how the tests check persistence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Each test loads the example's scene, with its save folder in a new temporary directory, and
// plays it through the example's commands. One class: the engine's state is shared, so the tests
// run one after another.
public class GameTests : IDisposable
{
    /// <summary>
    /// Gathers all Console output during a test, so tests can search it for the analytics,
    /// purchase-failure and share-sheet lines.
    /// </summary>
    private readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Holds the Console.Out in place before the redirect, so Dispose can restore it.
    /// </summary>
    private readonly TextWriter console = Console.Out;
    /// <summary>
    /// Replaced whenever a test reloads, and the helpers always act on the latest scene.
    /// </summary>
    private GameScene game;

    public GameTests()
    {
        // This must be set before Load, so the scene reads and writes its save in this test's own
        // empty folder.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Redirected before Load, so output from the scene's start-up is captured too.
        Console.SetOut(log);
        game = Load();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    private static GameScene Load()
    {
        GameScene scene = new GameScene();
        // One frame lets start-up work run before any assertion; the first test expects the birds,
        // the seed and the save values already in place.
        scene.Frames(1);
        return scene;
    }

    /// <summary>
    /// Commands run in order on the current scene, such as "play", a frame count like "52", or
    /// "hold right 20".
    /// </summary>
    private void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            game.Run(command);
        }
    }

    private Vector3 Flower => game.player.transform.position;

    /// <summary>
    /// First throws if no bird in the pool is active.
    /// </summary>
    private GameObject LiveBird => game.manager.birds.birds.First(b => b.activeSelf);

    // Puts the hazard just above the flower and waits out the game over.
    private void DieOn(GameObject hazard)
    {
        // The hazard goes 1.5 units above the flower, and 70 frames is the wait these tests allow
        // for the game-over screen.
        hazard.transform.position = Flower + new Vector3(0f, 1.5f, 0f);
        game.Frames(70);
    }

    [Fact]
    public void StartLoadsTheLevelAndReadsTheSave()
    {
        Assert.InRange(game.manager.birds.birds.Count(b => b.activeSelf), 5, 6);
        Assert.InRange(game.manager.seed.transform.position.y, 10f, 14f);
        Assert.True(game.panels["start button"].activeSelf);
        Assert.True(game.manager.theme.isPlaying);

        // Written after the first load, so the second Load reads it: the high score is 42, the
        // seeds text reads "7", and the tutorial is off.
        File.WriteAllText(Application.persistentDataPath + "/player.dat", "{\"highScore\":42,\"seedScore\":7,\"deaths\":1}");
        game = Load();
        Assert.Equal(42, game.manager.highScore);
        Assert.Equal("7", game.texts["seeds"].text);
        Assert.False(game.manager.showTutorial);

        // The bird pool on its own, from an active template as a prefab is: three or four birds, each placed.
        Engine.Reset();
        // Built by hand with an empty list and a template holding a Renderer; one Engine.Step must
        // be enough for the pool to fill and place its birds.
        BirdController pool = new GameObject("Birds").AddComponent<BirdController>();
        pool.bird = new GameObject("Bird");
        pool.bird.AddComponent<Renderer>();
        pool.birds = new List<GameObject>();
        Engine.Step();
        Assert.InRange(pool.birds.Count(b => b.activeSelf), 3, 4);
        Assert.All(pool.birds.Where(b => b.activeSelf), b => Assert.True(b.transform.position.y >= 10f));
    }

    [Fact]
    public void TheFlowerClimbsAndSteersWithinItsBounds()
    {
        // "skip" then "play" starts a run without the tutorial. After 20 frames holding right, x
        // is -2, y is 1.6, the score is 1 and the camera sits 7.96 above the flower.
        Run("skip", "play", "hold right 20");
        Assert.Equal(-2f, Flower.x, 3);
        Assert.Equal(1.6f, Flower.y, 3);
        Assert.Equal("1", game.texts["score"].text);
        Assert.Equal(Flower.y + 7.96f, Camera.main.transform.position.y, 3);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));

        // After 60 more frames right and one left, x is expected to sit 0.1 inside the right
        // bound.
        Run("hold right 60", "hold left 1");
        Assert.Equal(game.manager.rightBounds.position.x - 0.1f, Flower.x, 3);
    }

    [Fact]
    public void TouchingTheSpinningSeedCollectsIt()
    {
        // The run isn't started, yet one frame on the seed counts it in the manager, the player
        // and the seeds text.
        game.manager.seed.transform.position = Flower;
        Run("1");
        Assert.Equal(1, game.manager.seedScore);
        Assert.Equal(1, game.player.seedsCollected);
        Assert.Equal("1", game.texts["seeds"].text);
    }

    [Fact]
    public void FiringCostsSeedsAndExplodesBirds()
    {
        // Costs traced from 8 seeds: single takes 1 (7), side takes 2 (5), multi takes 3 (2). A
        // second multi with only 2 seeds takes nothing and opens "not enough seeds". A shotsFired
        // of 6 matches the 6 seeds spent.
        game.manager.seedScore = 8;
        GameObject bird = LiveBird;
        bird.transform.position = Flower + new Vector3(0f, 3f, 0f);
        Run("single", "10");
        Assert.Equal(7, game.manager.seedScore);
        Assert.False(bird.activeSelf);
        Assert.Equal(1, game.player.birdsKilled);

        Run("side");
        Assert.Equal(5, game.manager.seedScore);
        Run("multi");
        Assert.Equal(2, game.manager.seedScore);
        Run("multi");
        Assert.Equal(2, game.manager.seedScore);
        Assert.True(game.panels["not enough seeds"].activeSelf);
        Assert.Equal(6, game.player.shotsFired);
    }

    [Theory]
    [InlineData("bird")]
    [InlineData("ufo")]
    [InlineData("beam")]
    [InlineData("pottedPlant")]
    public void EachHazardEndsTheRun(string cause)
    {
        GameManager manager = game.manager;
        // Any name other than bird, ufo or beam selects the potted plant.
        GameObject hazard = cause == "bird" ? LiveBird : cause == "ufo" ? manager.ufo : cause == "beam" ? manager.beam : manager.pottedPlant;
        // 52 frames of play give a score of 4, which becomes the high score and appears in the
        // analytics line.
        Run("skip", "play", "52");
        DieOn(hazard);

        Assert.False(game.player.alive);
        Assert.Equal(cause, game.player.killedBy);
        // The order must match the name array below, so the index of cause picks its own counter
        // while the sum shows that no other counter moved.
        int[] counts = { manager.deathsByBirds, manager.deathsByUfos, manager.deathsByBeams, manager.deathsByPottedPlants };
        Assert.Equal(1, counts.Sum());
        Assert.Equal(1, counts[Array.IndexOf(new[] { "bird", "ufo", "beam", "pottedPlant" }, cause)]);
        Assert.Equal(1, manager.deaths);
        Assert.Equal(4, manager.highScore);
        Assert.Equal("4", game.texts["high score"].text);
        Assert.True(game.panels["game over"].activeSelf);
        Assert.False(game.panels["controls"].activeSelf);
        Assert.Contains("[analytics] gameOver: score=4, deaths=1", log.ToString());
        Assert.Contains("killedBy=" + cause, log.ToString());
    }

    [Fact]
    public void ABirdThatMeetsTheUfoExplodes()
    {
        GameObject bird = LiveBird;
        // No run is started, and one frame with a bird on the ufo is enough to deactivate it.
        bird.transform.position = game.manager.ufo.transform.position;
        Run("1");
        Assert.False(bird.activeSelf);
        Assert.False(bird.GetComponent<EnemyMovement>().alive);
    }

    [Fact]
    public void RestartResetsScoreFlowerAndLevel()
    {
        Vector3 start = Flower;
        Run("skip", "play", "52");
        DieOn(game.manager.beam);
        // One frame after "restart" the flower is back at its recorded start, not started, with no
        // Player-tagged object and a fresh set of 5 or 6 birds.
        Run("restart", "1");

        Assert.Equal(start, Flower);
        Assert.True(game.player.alive);
        Assert.False(game.player.started);
        Assert.Equal("0", game.texts["score"].text);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
        Assert.True(game.panels["start button"].activeSelf);
        Assert.False(game.panels["game over"].activeSelf);
        Assert.InRange(game.manager.birds.birds.Count(b => b.activeSelf), 5, 6);
    }

    [Fact]
    public void AWatchedAdGivesSeedsAndOneSecondWind()
    {
        // An ad during play gives 20 seeds and makes a second wind available.
        Run("skip", "play", "ad");
        Assert.Equal(20, game.manager.seedScore);
        Assert.True(game.player.alive);
        Assert.True(game.player.secondWindAvailable);

        DieOn(game.manager.beam);
        // Using it adds 20 more (40), revives the flower, swaps the game-over panel for the
        // controls, and climbing resumes.
        Run("secondwind");
        Assert.Equal(40, game.manager.seedScore);
        Assert.True(game.player.alive);
        Assert.False(game.panels["game over"].activeSelf);
        Assert.True(game.panels["controls"].activeSelf);
        Assert.Equal(1, game.player.secondWindAdsViewed);
        float height = Flower.y;
        Run("10");
        Assert.True(Flower.y > height);

        DieOn(game.manager.ufo);
        // A second death after one used second wind still adds 20 seeds (60) but no longer revives
        // the flower.
        Run("secondwind");
        Assert.Equal(60, game.manager.seedScore);
        Assert.False(game.player.alive);
        Assert.True(game.panels["game over"].activeSelf);
    }

    [Fact]
    public void TheTutorialRunsThroughEveryPanelOrIsSkipped()
    {
        // Without "skip", "play" opens tutorial panels 1 to 7, each advanced by "next", and the
        // run starts after the seventh.
        Run("play");
        for (int i = 1; i <= 7; i++)
        {
            Assert.True(game.panels["tutorial " + i].activeInHierarchy);
            Run("next");
        }
        Assert.False(game.manager.showTutorial);
        Assert.True(game.player.started);
        Assert.True(game.panels["controls"].activeSelf);
        Assert.DoesNotContain(game.panels.Keys, name => name.StartsWith("tutorial ") && game.panels[name].activeInHierarchy);

        // "delete" clears the save, so the tutorial returns; "skip" at panel 2 closes it back to
        // the start button, and the next "play" starts at once.
        Run("delete", "restart", "play", "next", "skip");
        Assert.False(game.panels["tutorial 2"].activeInHierarchy);
        Assert.True(game.panels["start button"].activeSelf);
        Assert.False(game.manager.showTutorial);
        Run("play");
        Assert.True(game.player.started);
    }

    [Fact]
    public void TheStatsPanelShowsTimeDeathsAndTheAverage()
    {
        Run("skip", "play", "52");
        DieOn(LiveBird);
        Run("stats");
        Assert.True(game.panels["stats"].activeSelf);
        Assert.Equal("00:00:02", game.texts["time played"].text);
        Assert.Equal("1", game.texts["deaths by birds"].text);
        // Average score after one death with score 4 is 4 / 1.
        Assert.Equal("4", game.texts["average score"].text);

        // After a reload and a music toggle the average still reads 4 from the save; two "stats"
        // commands open and then close the panel.
        game = Load();
        Run("music");
        Assert.Equal("4", game.texts["average score"].text);
        Run("stats", "stats");
        Assert.False(game.panels["stats"].activeSelf);
    }

    [Fact]
    public void TheMusicToggleSurvivesARestart()
    {
        Run("music");
        Assert.False(game.manager.theme.isPlaying);
        Assert.Equal(game.manager.noMusic, game.manager.musicImage.sprite);

        // The reload keeps the music off with the noMusic sprite, so the toggle is saved.
        game = Load();
        Assert.False(game.manager.theme.isPlaying);
        Assert.Equal(game.manager.noMusic, game.manager.musicImage.sprite);
        Run("music");
        Assert.True(game.manager.theme.isPlaying);
        Assert.Equal(game.manager.yesMusic, game.manager.musicImage.sprite);
    }

    [Fact]
    public void ProgressIsSavedLoadedAndDeleted()
    {
        Run("skip", "play", "52");
        DieOn(game.manager.beam);
        // The death saved progress: high score 4, one beam death and the tutorial off.
        game = Load();
        Assert.Equal(4, game.manager.highScore);
        Assert.Equal(1, game.manager.deathsByBeams);
        Assert.False(game.manager.showTutorial);

        Run("delete");
        game = Load();
        Assert.Equal(0, game.manager.highScore);
        Assert.Equal(0, game.manager.deaths);
        Assert.True(game.manager.showTutorial);

        // Truncated JSON must still load, with defaults and the start button shown.
        File.WriteAllText(Application.persistentDataPath + "/player.dat", "{\"highScore\":");
        game = Load();
        Assert.Equal(0, game.manager.highScore);
        Assert.True(game.panels["start button"].activeSelf);
    }

    [Fact]
    public void TheStoreTakesNoPaymentAndGivesSeedsOnlyForPaidProducts()
    {
        // Store buttons and restore add no seeds, and the log records the failed large purchase.
        Run("store", "small", "medium", "large", "restore");
        Assert.Equal(0, game.manager.seedScore);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'seeds_large'", log.ToString());

        foreach (string id in new[] { "seeds_small", "seeds_medium", "seeds_large", "seeds_huge" })
        {
            // Calls ProcessPurchase directly for all four ids; together they give 5000 seeds,
            // which survive a reload.
            game.purchaser.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, id, ProductType.Consumable))));
        }
        Assert.Equal(5000, game.manager.seedScore);
        game = Load();
        Assert.Equal(5000, game.manager.seedScore);
    }

    [Fact]
    public void SharingCarriesTheScore()
    {
        Run("skip", "play", "52", "share");
        Assert.Contains("[share sheet] I just got a score of 4 ", log.ToString());
    }

    [Fact]
    public void TheDifficultySliderSpeedsTheClimb()
    {
        // 25 frames at the starting difficulty reach y 2; after setting 400, 25 more frames reach
        // y 6.
        Run("skip", "play", "25");
        Assert.Equal(2f, Flower.y, 3);
        Run("difficulty 400", "25");
        Assert.Equal(400f, game.manager.difficulty);
        Assert.Equal("400", game.texts["difficulty"].text);
        Assert.Equal(6f, Flower.y, 3);
    }
}
