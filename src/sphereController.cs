using UnityEngine;

public class sphereController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Gravity is switched on at Fire1 release and never switched off here.
		if (Input.GetButtonUp ("Fire1")) {
			rigidbody.useGravity = true;
		}
	}
}
