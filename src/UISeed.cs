using UnityEngine;

[RequireComponent(typeof (Renderer))]

public class UISeed : MonoBehaviour {

	public Transform camera;

	public float cameraOffset;

	// Use this for initialization
	void Start () {
		cameraOffset = transform.position.y - camera.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, 50 * Time.deltaTime, 0);
		transform.position = new Vector3 (transform.position.x, camera.position.y + cameraOffset, transform.position.z);

	}
}
