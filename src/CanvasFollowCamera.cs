using UnityEngine;

public class CanvasFollowCamera : MonoBehaviour
{
    public GameObject followCamera;

    private float padding;

    // Start is called before the first frame update
    void Start()
    {
        padding = followCamera.transform.position.y - transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, followCamera.transform.position.y - padding, transform.position.z);
    }
}
