/*
 * Lets a builder steer a held block across the visible screen, rotate it in steps and place it.
 * After a placement it waits for the camera shake to end and the Build input to be released, then
 * spawns the next random block at the last cursor position. The held object, the timers and the
 * builded flag carry over between frames. builded freezes all steering until the next block
 * appears, lastBuild drives both the build cooldown and the blinking, and the shake state jitters
 * this object's transform.
 */
using UnityEngine;

public class blockController : MonoBehaviour {

	public int rasterSize = 1;
	public int rotationAngle = 45;
	public int movementSpeed = 5;
	public float timeBetweenBuilds = 2.0f;
    public GameObject[] objectsToCreate;
	/// <summary>
	/// Spawn point for the next block; changed only by accepted moves.
	/// </summary>
	Vector3 cursorPosition = new Vector3(0.5f, 0, 0);
	/// <summary>
	/// Seconds left before another rotation step is accepted; it drops every frame and can go
	/// negative.
	/// </summary>
	float lastRotation;
	float lastBuild;
	bool builded;
	GameObject currentObject;
	float blinkTimer;

    float shake_intensity = 0f;
    float shake_decay = 0f;

    Vector3 originPosition;
    Vector3 shakeOffset;
    Quaternion originRotation;

    // Use this for initialization
    void Start()
    {
        currentObject = this.generateRandomObject();
    }
	
	// Update is called once per frame
	void Update () {
		lastRotation -= Time.deltaTime;
		if(!builded){
			// Positive vertical input moves the block down.
			if(Input.GetAxis("Vertical Builder") > 0.5f){
				Vector3 pos = currentObject.transform.position;
				pos.y -= movementSpeed * Time.deltaTime;
				// A move is kept only if the new point stays on screen for the main camera.
				if(Camera.main.WorldToViewportPoint(pos).y > 0){
					cursorPosition = pos;
					currentObject.transform.position = pos;
				}
			} 
			if(Input.GetAxis("Vertical Builder") < -0.5f){
				Vector3 pos = currentObject.transform.position;
				pos.y += movementSpeed * Time.deltaTime;
				if(Camera.main.WorldToViewportPoint(pos).y < 1){
					cursorPosition = pos;
					currentObject.transform.position = pos;
				}
			}
			if(Input.GetAxis ("Horizontal Builder") > 0.5f){
				Vector3 pos = currentObject.transform.position;
				pos.z += movementSpeed * Time.deltaTime;
				// Horizontal input moves along world z and is checked against the screen's left
				// and right edges.
				if(Camera.main.WorldToViewportPoint(pos).x < 1){
					cursorPosition = pos;
					currentObject.transform.position = pos;
				}
			}
			if(Input.GetAxis ("Horizontal Builder") < -0.5f){
				Vector3 pos = currentObject.transform.position;
				pos.z -= movementSpeed * Time.deltaTime;
				if(Camera.main.WorldToViewportPoint(pos).x > 0){
					cursorPosition = pos;
					currentObject.transform.position = pos;
				}
			}
            if (Input.GetAxis("Horizontal Rotation Builder") < -0.5f && lastRotation <= 0)
            {
				currentObject.transform.rotation *= Quaternion.AngleAxis(rotationAngle, Vector3.forward);
				// Holding the stick gives one rotation step every 0.25 s.
				lastRotation = 0.25f;
			}
			if(Input.GetAxis("Horizontal Rotation Builder") > 0.5f && lastRotation <= 0){
					currentObject.transform.rotation *= Quaternion.AngleAxis(-rotationAngle, Vector3.forward);
				lastRotation = 0.25f;
			}

            if (Input.GetAxis("Build") < -0.5f && !builded && lastBuild <= 0)
            {
					this.buildBlock();
					// The cooldown starts even when buildBlock finds the block unplaceable, so a
					// failed attempt also blinks and waits.
					lastBuild = timeBetweenBuilds;
			}
		}
		
		if(lastBuild > 0){
			lastBuild -= Time.deltaTime;
			blinkTimer -= Time.deltaTime;
			if(blinkTimer <= 0){
				// With the default 2 s cooldown the renderer toggles about every 0.133 s, roughly
				// 15 times.
				blinkTimer = (timeBetweenBuilds/15);
				if(currentObject.gameObject.renderer.enabled){
					currentObject.gameObject.renderer.enabled = false;
				}else {
					currentObject.gameObject.renderer.enabled = true;
				}
			}
		} else {
            // Outside a cooldown the block is always shown.
            currentObject.gameObject.renderer.enabled = true;
		}


        if (shake_intensity > 0)
        {
            // Jitters position and rotation every frame. Intensity drops by shake_decay each
            // frame, so 0.2 / 0.012 lasts about 17 frames. Each frame's offset is taken back on
            // the next, and the rotation is restored at the end, so the camera keeps its own path.
            this.transform.position -= shakeOffset;
            shakeOffset = UnityEngine.Random.insideUnitSphere * shake_intensity;
            this.transform.position += shakeOffset;

            this.transform.rotation = Quaternion.Euler(originRotation.x + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f, originRotation.y + 270+ UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f, originRotation.z + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f);
            shake_intensity -= shake_decay;
            if (shake_intensity <= 0)
            {
                this.transform.position -= shakeOffset;
                shakeOffset = Vector3.zero;
                this.transform.rotation = originRotation;
            }
        }

        // A new block comes only after a successful build, once the shake has ended and the Build
        // axis is back above −0.2.
        if (Input.GetAxis("Build") > -0.2f && shake_intensity <= 0 && builded)
        {
            currentObject.gameObject.renderer.enabled = true;
            builded = false;
            currentObject = this.generateRandomObject();
        }
	
	}
	void buildBlock(){
		// Placement is refused while the block marks itself unplaceable, and the block stays held.
		if(currentObject.GetComponent<blockBehaviour>().isPlaceable){
			currentObject.GetComponent<blockBehaviour>().setPlaced();
			builded = true;
            shakeCamera();
		} 
	}
	GameObject generateRandomObject(){
        GameObject go = (GameObject)GameObject.Instantiate(this.objectsToCreate[Random.Range(0, objectsToCreate.Length)], cursorPosition, this.transform.rotation);
        // The int overload Random.Range(1, 6) gives 1 to 5, so the starting rotation is 1 to 5
        // steps, 45 to 225 degrees by default.
        go.transform.rotation *= Quaternion.AngleAxis(rotationAngle * Random.Range(1,6), Vector3.forward);
        return go;
	}

    void shakeCamera()
    {
        originPosition = this.transform.position;
        // The rotation saved here is the one restored when the shake ends.
        originRotation = this.transform.rotation;
        shake_intensity = 0.2f;
        shake_decay = 0.012f;
    }

}
