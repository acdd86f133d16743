/*
 * Drives one pooled bird enemy: while moving, it flies sideways in its facing direction, turns at
 * the side limits and switches itself off once it is 30 units below the player. OnEnable restores
 * physics and animation state each time the pool reactivates the bird. Start runs only once, to
 * pick speed and texture and to find the shared explosion effect and the player by object name.
 * OnCollisionEnter reacts by tag: it turns on other birds and steel beams, explodes on UFOs,
 * potted plants and seeds, and tumbles away under gravity when the player hits it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public float movementSpeed;
    public float movementTime;
    public bool moving;
    public bool alive;

    public PlayerMovement player;

    private Animator animator;

    public Texture[] birdTextures = new Texture[7];

    private Vector3 originalCameraPosition;

    public ParticleSystem explosion;

    public int directionModifier = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Speed of 1 to 3 units per second is picked once, so a reused bird keeps the speed it
        // first got.
        movementSpeed = Random.Range(1.0f, 3.0f);
        movementTime = Random.Range(5.0f, 10.0f);

        if (transform.position.x < 0)
        {
            gameObject.transform.Rotate(new Vector3(0, 180, 0));
        }

        moving = true;

        alive = true;

        gameObject.GetComponent<Renderer>().material.mainTexture = birdTextures[Random.Range(0, birdTextures.Length)];

        explosion = GameObject.Find("BirdExplosion").GetComponent<ParticleSystem>();

        animator = GetComponent<Animator>();

        animator.SetBool("Alive", true);

        player = GameObject.Find("Sunflower").GetComponent<PlayerMovement>();
    }

    /// <summary>
    /// A bird knocked by the player is left with gravity on and spinning, so this reset stops a
    /// reactivated bird from falling straight away.
    /// </summary>
    private void OnEnable()
    {
        Rigidbody b = GetComponent<Rigidbody>();
        b.velocity = Vector3.zero;
        b.angularVelocity = Vector3.zero;
        b.isKinematic = false;
        b.useGravity = false;
        transform.rotation = Quaternion.identity;
        moving = true;
        alive = true;

        animator = GetComponent<Animator>();

        animator.SetBool("Alive", true);
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (moving)
        {
            // Translate works in local space, so after a 180 degree yaw the same positive step
            // moves the bird the other way.
            gameObject.transform.Translate(movementSpeed * Time.deltaTime, 0, 0);

            if (transform.position.x < -9 || transform.position.x > 6)
            {
                // rotate around 180
                gameObject.transform.Rotate(new Vector3(0, 180, 0));
            }
        }

        // disable if the player went too far past
        if (gameObject.transform.position.y < GameManager.instance.player.transform.position.y - 30)
        {
            // Example: with the player at y 100, a bird at y 69 is deactivated and becomes free
            // for reuse.
            gameObject.SetActive(false);
        }
        
    }

    private void OnCollisionEnter(Collision col)
    {
        // colliding with birds
        if (col.gameObject.tag == "Enemy" || col.gameObject.tag == "SteelBeam")
        {
            // rotate around 180
            gameObject.transform.Rotate(new Vector3(0, 180, 0));
        }
        else
        {
            // Any contact other than a bird or steel beam turns the animator's Alive flag off,
            // including the contacts handled further down.
            animator.SetBool("Alive", false);
        }

        if (col.gameObject.tag == "UFO")
        {
            alive = false;
            moving = false;
            gameObject.SetActive(false);

            explosion.transform.position = transform.position;
            explosion.Play();
        }

        if (col.gameObject.tag == "PottedPlant")
        {
            alive = false;
            moving = false;
            gameObject.SetActive(false);

            explosion.transform.position = transform.position;
            explosion.Play();
        }

        // The alive check means only the first player hit knocks the bird away; later contacts
        // while it falls are ignored.
        if (col.gameObject.tag == "Player" && alive)
        {
            Rigidbody rigidbody = GetComponent<Rigidbody>();
            alive = false;
            moving = false;
            rigidbody.useGravity = true;
            rigidbody.AddForce(Vector3.back * 100);

            AudioSource audio = GetComponent<AudioSource>();
            audio.pitch = Random.Range(1f, 2f);
            audio.Play();
        }

        if (col.gameObject.tag == "Ground")
        {
            // On ground contact, only birds that landed beyond x = ±10 are removed.
            if (gameObject.transform.position.x < -10 || gameObject.transform.position.x > 10)
            {
                gameObject.SetActive(false);
            }
        }

        // birdsploded!
        if (col.gameObject.tag == "BulletSeed")
        {
            // Both the bird and the seed go back to their pools; the explosion is one shared
            // effect, moved to this spot before it plays.
            alive = false;
            moving = false;
            gameObject.GetComponent<Rigidbody>().useGravity = true;
            gameObject.SetActive(false);
            col.gameObject.SetActive(false);

            explosion.transform.position = transform.position;
            explosion.Play();

            // birdsKilled is the lifetime total that GameManager saves; birdsKilledPerSession
            // feeds the analytics event and is zeroed by LoadLevel.
            player.birdsKilled++;
            player.birdsKilledPerSession++;
            Debug.Log("birds: " + player.birdsKilled);
        }
    }

    IEnumerator Shake()
    {
        float duration = .2f;
        float magnitude = 0.05f;

        float elapsed = 0.0f;

        Vector3 originalCamPos = Camera.main.transform.position;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            yield return null;
        }

        Camera.main.transform.position = originalCamPos;

    }

}
