using UnityEngine;
using UnityEngine.UI;


public class Slider : MonoBehaviour {

	public UnityEngine.UI.Slider slider;

	public Text sliderText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChangeDifficulty(){
		GameManager.instance.difficulty = slider.value;
		sliderText.text = slider.value.ToString ();
	}

}
