using System.Collections.Generic;
using UnityEngine;

public class CloudController : MonoBehaviour
{
    public GameObject cloud;

    public List<GameObject> clouds = new List<GameObject>();

    private int cloudsToSpawn = 10;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < cloudsToSpawn; i++)
        {
            GameObject x = Instantiate(cloud);
            clouds.Add(x);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
