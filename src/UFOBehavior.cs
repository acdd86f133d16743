/*
 * Moves the UFO in a repeating four-leg pattern, each leg lasting targetTime seconds at
 * movementSpeed. Legs 0 and 2 are horizontal (forward at first), and legs 1 and 3 go up and down.
 * Passing x 10 or -10 turns the horizontal legs around. Collisions skip to the next leg, and the
 * UFO never trails more than 30 units below the player.
 */
using UnityEngine;

public class UFOBehavior : MonoBehaviour {
	public float movementSpeed = 3f;

	public bool moving;

	public bool alive;

	public Vector3[] directions = new Vector3[] { Vector3.forward, Vector3.up, Vector3.forward, Vector3.down };

	public int directionsIndex;

	public float currentTime;
	public float targetTime = 2;

	public GameObject player;

	public AudioSource birdsplosion;



	// Use this for initialization
	void Start () {
		moving = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (moving) {

			gameObject.transform.Translate (movementSpeed * Time.deltaTime * directions [directionsIndex]);

			// currentTime is checked before it is increased, so a leg switches on the frame after
			// it passes targetTime.
			if (currentTime > targetTime) {
				directionsIndex++;
				if (directionsIndex > directions.Length - 1) {
					directionsIndex = 0;
				}
				currentTime = 0;
			}

			currentTime += Time.deltaTime;
		} 

		if (transform.position.x > 10) {
			directions [0] = Vector3.right;
			directions [2] = Vector3.right;
		}

		if (transform.position.x < -10) {
			directions [0] = Vector3.left;
			directions [2] = Vector3.left;
		}


		// Snaps up to exactly 30 below the player, keeping its x but taking the player's z.
		if (player.transform.position.y > transform.position.y + 30) {
			transform.position = new Vector3 (transform.position.x,
				player.transform.position.y + 30, player.transform.position.z);
		}



	}

	void OnCollisionEnter(Collision col){

		if (col.gameObject.tag == "Enemy") {
			birdsplosion.pitch = Random.Range (0.9f, 1.3f);
			birdsplosion.Play ();
		}

		if (col.gameObject.tag == "Player" || col.gameObject.tag == "MainPlayer" || col.gameObject.tag == "SteelBeam") {
			directionsIndex++;
			if (directionsIndex > directions.Length - 1) {
				directionsIndex = 0;
			}
		}
	}
}
