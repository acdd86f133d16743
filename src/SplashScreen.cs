using UnityEngine;

public class SplashScreen : MonoBehaviour {

	float targetTime = 6f;

	public GameObject splashScreen;

	// Use this for initialization
	void Start () {
		splashScreen.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.time > targetTime) {
			splashScreen.SetActive (false);
		}

	}
}
