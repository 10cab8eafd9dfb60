/*
 * Runs a three-entry menu: the Vertical Builder axis moves a selector block between fixed heights,
 * and Jump loads the chosen scene or quits. lastInput acts as a cooldown counted down each frame,
 * so a held stick moves one entry per timeBetweenSteps seconds.
 */
using UnityEngine;

public class mainMenuBehaviour : MonoBehaviour {

	public GameObject selectorBlock;

	private float lastInput;
	public float timeBetweenSteps = 0.5f;
	public float stepwidth = 8.7f;
	int currentSelection = 1; //1 = Start 2 = How to Play 3 = Quit

	float position_1 = 20f;
	float position_2 = 8.9f;
	float position_3 = -3.2f;
	float position_4 = -14.9f;


	// Use this for initialization
	void Start () {
		selectorBlock.GetComponent<blockBehaviour>().setColor(Color.white);
	}
	
	// Update is called once per frame

	void Update () {

		// The value may fall well below zero while idle; anything at or below zero allows the next
		// step.
		lastInput -= Time.deltaTime;

		//Move up
		if (Input.GetAxis ("Vertical Builder") > 0.5f) {
			if (lastInput <= 0) {
				// The bound of 3 stops a held stick at the last entry instead of wrapping.
				if (currentSelection < 3) {
					audio.Play();
					Vector3 tmp = selectorBlock.transform.position;
					lastInput = timeBetweenSteps;
					currentSelection++;
					if (currentSelection == 3) {
						tmp.y = position_3;

					}
					if (currentSelection == 2) {
						tmp.y = position_2;
					}
					selectorBlock.transform.position = tmp;
					lastInput = timeBetweenSteps;
				}
			}
		}
		
		//Move down
		if (Input.GetAxis ("Vertical Builder") < -0.5f) {
			if (lastInput <= 0) {
				if (currentSelection > 1) {
					audio.Play();
					Vector3 tmp = selectorBlock.transform.position;
					lastInput = timeBetweenSteps;
					currentSelection--;
					if (currentSelection == 3) {
						tmp.y = position_3;
						
					}
					if (currentSelection == 2) {
						tmp.y = position_2;
					}
					if (currentSelection == 1) {
						tmp.y = position_1;
					}
					selectorBlock.transform.position = tmp;
				}
			}
		}

		// currentSelection stays between 1 and 3, so exactly one action fires per press.
		if (Input.GetButtonDown ("Jump")) {
			if (currentSelection == 1)
				Application.LoadLevel("Jump_TestScene");

		
			if (currentSelection == 2)
				Application.LoadLevel("Instructions");

			if (currentSelection == 3)
				Application.Quit();
		
		}
	}
}
