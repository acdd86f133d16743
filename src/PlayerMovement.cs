/*
 * Drives the sunflower through GameManager.instance: once started, each Update climbs at a rate
 * set by the difficulty, steers between two bound transforms, pulls the camera up and grows one
 * pooled stem per whole unit climbed. Hitting a live bird, a UFO, a steel beam or a live potted
 * plant calls Die, which drops the body under gravity and, one second later, records the death and
 * scores, saves and sends analytics. Ad can revive a dead flower while secondWindAvailable is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The sunflower: climbs, steers between the bounds, grows its stem and dies on the hazards.
[RequireComponent(typeof(Rigidbody))]
public class PlayerMovement : MonoBehaviour
{
    public int score;
    public bool alive;
    public bool started;
    public bool secondWindAvailable;
    public float secondWindHeight;
    public int shotsFired;
    public int seedsCollected;
    public int birdsKilled;
    public int birdsKilledPerSession;
    public int secondWindAdsViewed;
    public int gameOverAdsViewed;
    public string killedBy;

    public Text scoreText;
    public Tutorial tutorial;
    public Franticlytics franticlytics;

    /// <summary>
    /// 5 units a second: at the fixed 0.02 s frame a held arrow moves the flower 0.1.
    /// </summary>
    private float sideSpeed = 5f;
    private Rigidbody body;
    private Vector3 startPosition;
    private Transform cam;
    private float cameraOffset;

    private void Awake()
    {
        body = GetComponent<Rigidbody>();
        startPosition = transform.position;
        cam = Camera.main.transform;
        // Kept by Update so the camera follows the flower only vertically.
        cameraOffset = cam.position.y - startPosition.y;
    }

    public void StartPlayer()
    {
        GameManager.instance.startButton.SetActive(false);

        if (GameManager.instance.showTutorial)
        {
            tutorial.TutorialBegin();
        }
        else
        {
            started = true;
        }
    }

    private void Update()
    {
        if (started && alive)
        {
            Vector3 pos = transform.position;
            // A difficulty of 200 climbs 200 / 50 = 4 units a second, 0.08 a frame.
            pos.y += GameManager.instance.difficulty / 50f * Time.deltaTime;

            if (Input.GetKey("left"))
            {
                pos.x -= sideSpeed * Time.deltaTime;
            }
            if (Input.GetKey("right"))
            {
                pos.x += sideSpeed * Time.deltaTime;
            }
            pos.x = Mathf.Clamp(pos.x, GameManager.instance.leftBounds.position.x, GameManager.instance.rightBounds.position.x);
            transform.position = pos;

            cam.position = new Vector3(cam.position.x, pos.y + cameraOffset, cam.position.z);

            // one stem for each whole unit climbed
            while (score < Mathf.FloorToInt(pos.y - startPosition.y))
            {
                // Catches up when a frame crosses several units: 2.3 above the start with score 0
                // grows two stems and leaves score at 2.
                score++;
                GrowStem();
            }
        }

        scoreText.text = score.ToString();
    }

    private void GrowStem()
    {
        // With every stem already active, none grows, though score still rose.
        foreach (GameObject stem in GameManager.instance.seeds.stems)
        {
            if (!stem.activeInHierarchy)
            {
                stem.transform.position = transform.position;
                stem.SetActive(true);
                break;
            }
        }
    }

    public void TutorialMove(int direction)
    {
        // One unit along the local x axis, with no bounds clamp and no started or alive check.
        transform.Translate(direction, 0, 0);
    }

    private void OnCollisionEnter(Collision col)
    {
        // Stems and seeds never kill; a bird or pot kills only while its own alive flag is true.
        if (!alive || !started)
        {
            return;
        }

        GameObject other = col.gameObject;

        if (other.tag == "Enemy" && other.GetComponent<EnemyMovement>().alive)
        {
            Die("bird");
        }
        else if (other.tag == "UFO")
        {
            Die("ufo");
        }
        else if (other.tag == "SteelBeam")
        {
            Die("beam");
        }
        else if (other.tag == "PottedPlant" && other.GetComponent<PottedPlantBehavior>().alive)
        {
            Die("pottedPlant");
        }
    }

    private void Die(string cause)
    {
        alive = false;
        killedBy = cause;
        body.isKinematic = false;
        body.useGravity = true;
        // Started by name so that Ad can stop it by the same name.
        StartCoroutine("GameOver");
    }

    private IEnumerator GameOver()
    {
        yield return new WaitForSeconds(1f);

        GameManager manager = GameManager.instance;
        manager.deaths++;

        if (killedBy == "bird")
        {
            manager.deathsByBirds++;
        }
        else if (killedBy == "ufo")
        {
            manager.deathsByUfos++;
        }
        else if (killedBy == "beam")
        {
            manager.deathsByBeams++;
        }
        else
        {
            manager.deathsByPottedPlants++;
        }

        // Running mean; deaths was raised first, so it is at least 1: average 10, deaths now 3,
        // score 16 gives 10 + (16 - 10) / 3 = 12.
        manager.averageScore += (score - manager.averageScore) / manager.deaths;

        if (score > manager.highScore)
        {
            manager.highScore = score;
        }

        manager.gameOverPanel.SetActive(true);
        manager.controlsPanel.SetActive(false);
        manager.Save();
        franticlytics.SendData();
    }

    // Called by Ads once a rewarded ad was watched to the end.
    public void Ad()
    {
        if (alive || !secondWindAvailable)
        {
            return;
        }

        secondWindAvailable = false;
        secondWindHeight = transform.position.y;
        // Inside the one-second wait this cancels the death's bookkeeping; later, the death stays
        // counted and saved and only the panels switch back.
        StopCoroutine("GameOver");

        alive = true;
        body.velocity = Vector3.zero;
        body.isKinematic = true;
        body.useGravity = false;

        GameManager.instance.gameOverPanel.SetActive(false);
        GameManager.instance.controlsPanel.SetActive(true);
    }
}
