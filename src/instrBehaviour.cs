using UnityEngine;

public class instrBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Fire2 leaves this scene for the scene named "menu".
		if (Input.GetButtonDown ("Fire2")) {
			Application.LoadLevel("menu");
		}

	}
}
