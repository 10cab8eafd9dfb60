/*
 * A platform that, once breakPlattform is called, counts down timeToLive seconds, then spawns the
 * optional emitter prefab in its place and destroys itself.
 */
using UnityEngine;

public class breakablePlattformBehaviour : MonoBehaviour {
	
	public float timeToLive = 1f;
	
	bool destroyed;
	
    public GameObject emitter;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(this.destroyed){
			this.timeToLive -= Time.deltaTime;
		}
		
		// Checked every frame whatever the break flag, so a timeToLive of 0 or less removes the
		// platform on its first Update.
		if(this.timeToLive <= 0){
			if(emitter){
				Instantiate(emitter, this.transform.position, this.transform.rotation);
			}
			Destroy(this.gameObject);
		}
	
	}
	
	public void breakPlattform(){
		this.destroyed = true;
	}
}
