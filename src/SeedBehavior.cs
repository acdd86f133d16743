/*
 * A pooled seed projectile. Each enable starts a two-second lifetime. Fire sets the offset that
 * Update applies every frame until that time runs out, and then the seed deactivates itself.
 * Hitting an Enemy plays the emitter's shared sound.
 */
using UnityEngine;

public class SeedBehavior : MonoBehaviour {

	float targetTime;

	float timeToHide = 2f;

	bool firing;

	Vector3 direction;

	AudioSource birdsplosion;

	FireSeeds seedEmitter;

	// Use this for initialization
	void Start () {
		seedEmitter = GameObject.Find ("SeedEmitter").GetComponent<FireSeeds>();
	}
	
	// Update is called once per frame
	void Update () {
		if (firing) {
			this.transform.Translate (direction);
		}

		if (Time.time > targetTime) {
			this.gameObject.SetActive (false);
			firing = false;
		}
	}

	/// <summary>
	/// OnEnable runs on every reactivation, so a reused seed always gets a fresh two seconds.
	/// </summary>
	void OnEnable(){
		targetTime = Time.time + timeToHide;
	}

	public void Fire(Vector3 direction){
		firing = true;
		this.direction = direction;
	}

	void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == "Enemy") {
			seedEmitter.birdsplosion.Play ();
		}
	}

}
