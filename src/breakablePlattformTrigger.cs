using UnityEngine;

public class breakablePlattformTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only a placed parent block breaks; player contact before placement does nothing.
	/// </summary>
	void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag == "Player") {
			if (gameObject.transform.parent.GetComponent<blockBehaviour>().placed) {
				transform.parent.GetComponent<breakablePlattformBehaviour>().breakPlattform();
		    }
		}
	}
}
