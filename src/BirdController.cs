/*
 * Builds a pool of inactive bird instances, each with a random texture, then activates three or
 * four of them at rising heights as the opening flock. The pool stays in the birds list so
 * GameManager can switch birds off and reuse them instead of instantiating new ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class BirdController : MonoBehaviour
{
    public GameObject bird;
    public List<GameObject> birds;

    public int numOfBirds = 40;

    public Texture[] birdTextures = new Texture[7];

    public int numSpawned;

    // Start is called before the first frame update
    void Start()
    {
        // sets up pool of birds
        for (int i = 0; i < numOfBirds; i++)
        {
            GameObject x = Instantiate(bird);
            Texture birdTexture = birdTextures[Random.Range(0, birdTextures.Length)];
            x.GetComponent<Renderer>().material.mainTexture = birdTexture;
            birds.Add(x);
            x.SetActive(false);
        }

        int numSpawned = 0;
        // Integer Random.Range excludes the upper bound, so this is 3 or 4; likewise newPosition
        // below is a whole number from -9 to 5.
        int numToSpawn = Random.Range(3, 5);
        float lastPosition = 10;

        while (numSpawned < numToSpawn)
        {
            // spawn birds
            float newPosition = Random.Range(-9, 6);

            Vector3 pos = new Vector3(newPosition, lastPosition, 0);

            // The first bird is always placed; later ones only where no collider lies within the
            // bird's scale radius, otherwise a new x is tried at the same height.
            if (!Physics.CheckSphere(pos, bird.transform.lossyScale.x) || numSpawned == 0)
            {
                foreach (GameObject b in birds)
                {
                    if (!b.activeInHierarchy)
                    {
                        pos = new Vector3(newPosition, lastPosition, 0);
                        b.transform.position = pos;

                        if (pos.x < 0)
                        {
                            b.transform.Rotate(new Vector3(0, 180, 0));
                        }

                        // turn on the bird
                        b.SetActive(true);

                        // Successive birds sit at heights 10, 12, 14 and 16.
                        lastPosition += 2;
                        break;
                    }
                }
                numSpawned++;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
