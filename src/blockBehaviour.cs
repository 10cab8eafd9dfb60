/*
 * Tracks a buildable block's state and colour: yellow while held, red-tinted while something marks
 * it unplaceable, and white once placed. Placing it snaps it to x = 0, makes its child colliders
 * solid and may drop a collectible above it.
 */
using UnityEngine;

public class blockBehaviour : MonoBehaviour {

	public bool placed = false;
	public bool isPlaceable = true;
	public float lastNotPlaceable;
	public GameObject collectible;
	public int collectiblePossibility = 10;
	// Use this for initialization
	void Start () {
		this.setColor(Color.yellow);
	}
	
	// Update is called once per frame
	void Update () {
		// True once more than 0.1 s of fixed time has passed since the last notPlaceable call, so
		// the block stays unplaceable only while those calls keep coming.
		if(this.lastNotPlaceable - Time.fixedTime < -0.1f){
			this.placeable();
		}
	}
	public void setPlaced(){
		this.placed = true;

        Vector3 pos = this.transform.position;
        pos.x = 0.0f;
        this.transform.position = pos;

		this.setColor(Color.white);

        int percent = UnityEngine.Random.Range(0, 100);
        // Range(0, 100) yields 0 to 99, so with the default of 10 a collectible spawns for 11 of
        // the 100 values.
        if (collectible && percent <= collectiblePossibility)
        {
            // pos already has x = 0, so the collectible appears 1.8 units above the snapped block.
            pos.y += 1.8f;
            Instantiate(collectible, pos, this.transform.rotation);
        }
		
		foreach(Transform child in this.transform) {
			// Children tagged "collider" stop being triggers, turning them into solid colliders.
			if(child.gameObject.tag == "collider"){
				child.gameObject.collider.isTrigger = false;
			}
		}
	}
	public void setColor(Color col){
		this.gameObject.renderer.material.color = col;
	}
	public void notPlaceable(){
		this.isPlaceable = false;
		this.lastNotPlaceable = Time.fixedTime;
		Color col = this.gameObject.renderer.material.color;
		// Red is kept while green and blue are lowered, giving the reddish tint.
		col.g = 0.2f;
		col.b = 0.2f;
		this.gameObject.renderer.material.color = col;
	}
	public void placeable(){
		this.isPlaceable = true;
		// Placed blocks keep their current colour.
		if(!this.placed){
			this.gameObject.renderer.material.color = Color.yellow;
		}
	}
}
