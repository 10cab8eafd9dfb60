using UnityEngine;

public class colliderTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Any overlap, every physics step, marks the parent block as unplaceable.
	/// </summary>
	void OnTriggerStay(Collider other){
		transform.parent.gameObject.GetComponent<blockBehaviour> ().notPlaceable ();

	}

	void OnTriggerExit (){

	}
}
