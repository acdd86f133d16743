/*
 * Each enable makes the stem kinematic with no gravity. The stem switches itself off once it is
 * more than 20 units below GameManager's player.
 */
using UnityEngine;


public class Stem : MonoBehaviour {

	public PlayerMovement player;

	void OnCollisionEnter(Collision col){


	}

	void OnEnable(){
		gameObject.GetComponent<Rigidbody> ().useGravity = false;
		gameObject.GetComponent<Rigidbody> ().isKinematic = true;
	}

	void Update(){
		if (this.gameObject.transform.position.y < GameManager.instance.player.transform.position.y - 20) {
			this.gameObject.SetActive (false);
		}
	}


}
