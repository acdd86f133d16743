using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour {

	Image image;

	float targetTime;

	// Use this for initialization
	void Start () {
		image = GetComponent<Image> ();
		targetTime = 0.3f;
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.time > targetTime) {
			image.enabled = !image.enabled;
			targetTime = Time.time + 0.3f;
		}


	}




}
