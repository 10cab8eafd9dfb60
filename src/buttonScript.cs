using UnityEngine;

public class buttonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Both keys act only while this Canvas is enabled and are ignored otherwise.
		if (Input.GetButtonDown ("Jump")) {
			restartGame ();
		}

		if (Input.GetButtonDown ("Fire2")) {
			toMenu ();
		}
	}

	public void restartGame(){
		if (GetComponent<Canvas>().enabled) {
			Application.LoadLevel (Application.loadedLevel);
		}
	}

	public void toMenu() {
		if (GetComponent<Canvas>().enabled) {
			Application.LoadLevel ("menu");
		}
	}
}
