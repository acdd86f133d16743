/*
 * Shows the ad button once targetTime passes, unless the game over panel is active. HideAdButton
 * hides it and schedules the next showing interval seconds later.
 */
using UnityEngine;

public class ViewAdDisplay : MonoBehaviour {

	public float interval = 30f;

	public float targetTime;

	private bool hidden;

	public GameObject button;

	public GameObject gameOver;

	public GameObject rewardPanel;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > targetTime && !gameOver.activeInHierarchy) {
			
			ShowAdButton ();
		}
	}

	public void ShowAdButton(){
		button.SetActive (true);
		hidden = false;
	}

	public void HideAdButton(){
		// The hidden flag keeps repeated hide calls from pushing targetTime further out.
		if (!hidden) {
			targetTime = Time.time + interval;
			button.SetActive (false);
			hidden = true;

		}
	}

	public void HideRewardPanel(){
		rewardPanel.SetActive (false);
	}


}
