/*
 * Fires pooled seed projectiles in three patterns: one straight up, a three-way spread, or one to
 * each side, each with its own cooldown shown as a countdown. Keys 1, 2 and 3 or the public Fire
 * methods choose a pattern; each checks seed stock, cooldown and that the player is alive before
 * calling FireSeed once per projectile. Every launched seed takes one from GameManager.seedScore,
 * and running short shows a notice for waitTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FireSeeds : MonoBehaviour
{
    public PlayerMovement player;

    public GameObject seedEmitter;
    public GameObject seed;
    public List<GameObject> seeds = new List<GameObject>();
    private int bulletsToSpawn = 10;

    public float seedForce;

    public float singleCooldown;
    public float sideCooldown;
    public float multiCooldown;

    public Text singleText;
    public Text sideText;
    public Text multiText;

    private AudioSource audio;
    public AudioSource birdsplosion;

    public float singleLastFired;
    public float sideLastFired;
    public float multiLastFired;

    private float targetTime;
    private float waitTime = 2.0f;

    public GameObject notEnoughSeeds;

    // Start is called before the first frame update
    void Start()
    {
        // Negative last-fire times let a pattern fire at once when its cooldown is no longer than
        // the offset; LoadLevel later resets single and multi to Time.time minus their cooldowns.
        singleLastFired = -2;
        sideLastFired = -3;
        multiLastFired = -5;

        audio = GetComponent<AudioSource>();

        for (int i = 0; i < bulletsToSpawn; i++)
        {
            GameObject x = Instantiate(seed);
            x.SetActive(false);
            seeds.Add(x);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // cooldown handling
        float remainingSingle = singleCooldown - (Time.time - singleLastFired);
        // Remaining time is the cooldown minus the time since the last shot: a 3 second cooldown
        // fired at 10.0 shows 1.8 at 11.2 and clears once it reaches zero.
        if (remainingSingle > 0)
        {
            singleText.text = remainingSingle.ToString("F1");
        }

        else
        {
            singleText.text = string.Empty;
        }

        float remainingMulti = multiCooldown - (Time.time - multiLastFired);
        if (remainingMulti > 0)
        {
            multiText.text = remainingMulti.ToString("F1");
        }
        else
        {
            multiText.text = string.Empty;
        }

        float remainingSide = sideCooldown - (Time.time - sideLastFired);
        if (remainingSide > 0)
        {
            sideText.text = remainingSide.ToString("F1");
        }
        else
        {
            sideText.text = string.Empty;
        }

        // Hides the notice two seconds after NotEnoughSeeds last ran.
        if (Time.time > targetTime)
        {
            notEnoughSeeds.SetActive(false);
        }

        if (Input.GetKeyDown("1"))
        {
            FireSingle();
        }

        if (Input.GetKeyDown("2"))
        {
            FireMulti();
        }

        if (Input.GetKeyDown("3"))
        {
            FireSide();
        }
    }

    public void FireSeed(float angle)
    {
        // make the seed emitter the same as player's transform
        gameObject.transform.position = player.gameObject.transform.position;

        // Takes the first inactive seed in the pool; when all ten are in flight, nothing is
        // launched and no seed is spent.
        foreach (GameObject x in seeds)
        {
            if (!x.activeInHierarchy)
            {
                Rigidbody rb = x.GetComponent<Rigidbody>();
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
                x.gameObject.transform.rotation = Quaternion.identity;

                // The angle rotates up about z: 0 is straight up, 90 points along negative x, -90
                // along positive x, and ±20 tilt the spread.
                Quaternion q = Quaternion.Euler(0, 0, angle);

                Vector3 dir = q * Vector3.up;

                Debug.Log("dir: " + dir);

                Vector3 pos = new Vector3(seedEmitter.transform.position.x, seedEmitter.transform.position.y, 0f);
                x.gameObject.transform.position = pos;

                x.gameObject.SetActive(true);

                GameManager.instance.seedScore--;
                GameManager.instance.UpdateSeedScore();
                audio.Play();
                x.GetComponent<SeedBehavior>().Fire(dir);
                break;
            }
        }

        player.shotsFired++;

        Debug.Log("shots fired: " + player.shotsFired);
    }

    public void FireSingle()
    {
        Debug.Log("single");
        // Needs at least one seed; the notice appears only when stock is zero, so a press during
        // cooldown or after death does nothing visible.
        if (GameManager.instance.seedScore > 0 && Time.time > singleLastFired + singleCooldown && player.alive)
        {
            FireSeed(0);
            singleLastFired = Time.time;
        }
        else
        {
            if (GameManager.instance.seedScore == 0)
            {
                NotEnoughSeeds();
            }
        }
    }

    public void FireMulti()
    {
        Debug.Log("multi");
        // One seed is spent per projectile, so three are required.
        if (GameManager.instance.seedScore > 2 && Time.time > multiLastFired + multiCooldown && player.alive)
        {
            FireSeed(0);
            FireSeed(20);
            FireSeed(-20);
            multiLastFired = Time.time;
        }
        else
        {
            if (GameManager.instance.seedScore <= 2)
            {
                NotEnoughSeeds();
            }
        }
    }

    public void FireSide()
    {
        Debug.Log("side");
        // Two seeds are required, one for each side.
        if (GameManager.instance.seedScore > 1 && Time.time > sideLastFired + sideCooldown && player.alive)
        {
            FireSeed(-90);
            FireSeed(90);
            sideLastFired = Time.time;

        }
        else
        {
            if (GameManager.instance.seedScore <= 1)
            {
                NotEnoughSeeds();
            }
        }
    }

    private void NotEnoughSeeds()
    {
        notEnoughSeeds.SetActive(true);
        targetTime = Time.time + waitTime;
    }

}
