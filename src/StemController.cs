using UnityEngine;
using System.Collections.Generic;

public class StemController : MonoBehaviour {

	public GameObject stem;

	public List<GameObject> stems;

	public int numOfStems = 200;



	// Use this for initialization
	void Start () {
		for (int i = 0; i < numOfStems; i++) {
			stems.Add (Instantiate (stem));
			stems [stems.Count - 1].SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
