/*
 * Recycles the beam once the player is 15 units above it. The beam moves to x 6 or -4 with equal
 * odds, 30 to 39 units above the player.
 */
using UnityEngine;

public class SteelBeamBehavior : MonoBehaviour {

	PlayerMovement player;

	bool move;

	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Sunflower").GetComponent<PlayerMovement>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (player.gameObject.transform.position.y > 15f+transform.position.y) {
			
			float xpos = Random.value > 0.5f ? 6 : -4;
			transform.position = new Vector3 (xpos, player.gameObject.transform.position.y + Random.Range (30, 40), -1);
			transform.rotation = Quaternion.identity;	
		}
	}
}
