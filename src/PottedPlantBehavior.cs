/*
 * Recycles one falling pot as an obstacle. Whenever the player climbs above targetHeight, Update
 * stops the pot's motion, places it 25 units above the player at a random x, and flashes the
 * warning image for two seconds. It then sets the next respawn height from the player's score. A
 * hit from the player, a steel beam or a UFO hides the pot and plays its explosion, once per
 * respawn because alive guards it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PottedPlantBehavior : MonoBehaviour {


	public PlayerMovement player;

	public Image warning;

	float targetTime;

	public float frequency;

	float waitTime = 2f;

	public float targetHeight;

	public RectTransform canvasRect;

	private Rigidbody rigidbody;

	public bool alive;

	private AudioSource audio;

	public ParticleSystem explosion;

	public AudioSource birdsplosion;

	private Vector3 pos;
	// Use this for initialization
	void Start () {
		warning.gameObject.SetActive (false);
		rigidbody = GetComponent<Rigidbody> ();
		alive = true;
		audio = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {


		if (player.gameObject.transform.position.y > targetHeight) {

			transform.rotation = Quaternion.identity;

			// Clearing both velocities makes each respawned pot fall from rest instead of keeping
			// its speed and spin from the last drop.
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;

			// The integer overload of Random.Range excludes its maximum, so x is a whole number
			// from -5 to 4.
			pos = new Vector3 (Random.Range (-5, 5), player.gameObject.transform.position.y + 25f, -1);

			Debug.Log ("pot: " + pos);
			transform.position = pos;
			ShowWarning ();
			// Gap to the next respawn shrinks as score grows: score 0 gives 50; score 500 gives
			// 500/4 = 125, divided by (sqrt(4^2)+1) = 5, so -25 + 50 = 25.
			frequency = -1* (player.score / 4/(Mathf.Sqrt (Mathf.Pow(player.score / 125, 2))+1)) + 50;
			targetHeight = player.gameObject.transform.position.y + frequency;
			alive = true;
			gameObject.GetComponent<Renderer> ().enabled = true;
		}

		// Hides the warning once the two seconds set by ShowWarning have passed.
		if (Time.time > targetTime) {
			warning.gameObject.SetActive (false);
		}

	 }

	void ShowWarning(){
		warning.gameObject.SetActive (true);
		targetTime = Time.time + waitTime;
	}


	void OnCollisionEnter(Collision col){
		if (col.gameObject.tag == "Player" || col.gameObject.tag == "SteelBeam" || col.gameObject.tag == "UFO") {
			if (alive) {
				alive = false;
				audio.Play ();
				gameObject.GetComponent<Renderer> ().enabled = false;
				explosion.transform.position = transform.position;
				explosion.Play ();
			}
		}

		if (col.gameObject.tag == "Enemy") {
			birdsplosion.pitch = Random.Range (0.9f, 1.3f);
			birdsplosion.Play ();
		}
	}
}
