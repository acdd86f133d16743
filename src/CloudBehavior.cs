/*
 * Drifts a cloud sideways at a random speed, turning back at x = -15 and x = 15. When the
 * Sunflower object climbs more than 15 units above the cloud, the cloud moves to 10 to 49 units
 * above that object, so clouds keep reappearing ahead.
 */
using UnityEngine;

public class CloudBehavior : MonoBehaviour
{
    private float speed;

    private float leftBound;
    private float rightBound;

    private Vector3 direction;

    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        leftBound = -15f;
        rightBound = 15f;

        direction = Vector3.left;

        player = GameObject.Find("Sunflower");
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);

        if (transform.position.x < leftBound)
        {
            direction = Vector3.right;
        }
        if (transform.position.x > rightBound)
        {
            direction = Vector3.left;
        }

        if (player.transform.position.y > 15 + transform.position.y)
        {
            transform.position = new Vector3(transform.position.x, player.transform.position.y + Random.Range(10, 50), transform.position.z);
        }
    }

    private void OnEnable()
    {
        speed = Random.Range(0.5f, 1.5f);

        // This multiplies the current scale, so each re-enable widens the cloud again by 1 to 2
        // times and stretches its height by 1 to 1.3 times.
        transform.localScale = Vector3.Scale(transform.localScale, new Vector3(Random.Range(1f, 2f), Random.Range(1, 1.3f), 1));
    }
}
