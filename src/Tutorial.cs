/*
 * Steps through tutorialPanels one at a time. TutorialBegin hides every panel and the controls,
 * then shows panel 0. Each TutorialNext hides the current panel, runs that step's demo (moves for
 * 0 to 2, shots for 3 to 5), then shows the next panel or ends. TutorialEnd restores the controls
 * and starts the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public PlayerMovement player;

	public FireSeeds fireSeeds;

	public GameObject controlsPanel;

	public List<GameObject> tutorialPanels = new List<GameObject> ();

	int index;

	// Use this for initialization
	void Start () {
		index = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TutorialBegin(){
		index = 0;
		foreach (GameObject p in tutorialPanels) {
			p.SetActive (false);
		}

		this.gameObject.SetActive (true);
		controlsPanel.SetActive (false);
		TutorialStep ();
	}

	public void TutorialStep(){
		tutorialPanels [index].SetActive (true);
	}

	public void TutorialNext(){

		Debug.Log ("showTutorial: " + GameManager.instance.showTutorial);
		tutorialPanels [index].SetActive (false);
		switch (index) {
		case 0:
			player.TutorialMove (-1);
			break;
		case 1:
			player.TutorialMove (0);
			break;
		case 2:
			player.TutorialMove (1);
			break;
		case 3:
			fireSeeds.FireSingle ();
			break;
		case 4:
			fireSeeds.FireSide ();
			break;
		case 5:
			fireSeeds.FireMulti ();
			break;
		// Only this step clears showTutorial, and it returns before index is advanced.
		case 6:
			GameManager.instance.showTutorial = false;
			TutorialEnd ();
			return;
		}


		index++;
		// With six panels, index becomes 6 after step 5, so 6 <= 5 fails and the tutorial ends
		// without clearing showTutorial.
		if (index <= tutorialPanels.Count-1) {
			TutorialStep ();    
		} else {
			TutorialEnd ();
		}
	}

	public void TutorialEnd(){
		foreach (GameObject p in tutorialPanels) {
			p.SetActive (false);
		}
		controlsPanel.SetActive (true);
		player.StartPlayer ();
	}


}
