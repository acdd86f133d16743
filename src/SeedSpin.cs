/*
 * A collectible seed that spins while alive. Once it is not alive, the next FixedUpdate respawns
 * it 30 to 39 units above the player at x -7 to 3. It is marked not alive when collected, or when
 * the player gets more than 10 units above it. Collection adds one seed to GameManager's total and
 * to the player's count.
 */
using UnityEngine;

public class SeedSpin : MonoBehaviour {

	public bool alive;


	public ParticleSystem explosion;

	public PlayerMovement player;

	// Use this for initialization
	void Start () {
		alive = true;
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if (alive) {
			transform.Rotate (0, 50 * Time.deltaTime, 0);
		} else {
			transform.position = new Vector3 (Random.Range (-7, 4), player.transform.position.y + Random.Range (30, 40), 0);
			transform.rotation = Quaternion.identity;
			gameObject.GetComponent<Renderer> ().enabled = true;
			alive = true;
		}

		if (player.gameObject.transform.position.y > 10f+transform.position.y) {
			alive = false;
		}
	}

	void OnTriggerEnter(Collider col){
		// Checking alive stops a second trigger from counting the same seed again before
		// FixedUpdate respawns it.
		if (col.gameObject.tag == "MainPlayer" && alive && player.alive) {

			AudioSource audio = GetComponent<AudioSource> ();
			audio.Play ();

			explosion.transform.position = transform.position;
			explosion.Play ();
			gameObject.GetComponent<Renderer> ().enabled = false;
			GameManager.instance.seedScore += 1;
			GameManager.instance.UpdateSeedScore ();
			alive = false;
			player.seedsCollected += 1; 
		}
	}
}
