/*
 * A spinning pickup that adds its score to the player on contact. It then hides its mesh, plays a
 * particle burst and removes itself once the particles stop.
 */
using UnityEngine;
using System.Collections;

public class Collectible : MonoBehaviour {

    public int score = 2000;

    private GameObject m_player;

    public float rotationSpeed = 10;
    Vector3 rotationAxis= new Vector3();

	// Use this for initialization
	void Start ()
    {
        m_player = GameObject.FindWithTag("Player");
        // Each pickup gets its own random spin axis from inside the unit sphere.
        rotationAxis = Random.insideUnitSphere;

    }
	
	// Update is called once per frame
	void Update ()
    {
        // rotationSpeed is in degrees per second and is converted to radians for this call.
        this.transform.RotateAround(rotationAxis, Time.deltaTime *  Mathf.Deg2Rad*rotationSpeed);
	}

    void OnTriggerEnter(Collider _collider)
    {
        // Compared by object identity with the player found in Start, so other colliders are
        // ignored.
        if (_collider.gameObject == m_player)
        {
            m_player.GetComponent<PlayerStats>().score += score;
            StartCoroutine(HandleDestroy());
            // Expects an object tagged "score" in the scene that handles the message extra.
            GameObject.FindGameObjectWithTag("score").SendMessage("extra");
        }
    }

    private IEnumerator HandleDestroy()
    {
        ParticleEmitter emitter = this.gameObject.GetComponent<ParticleEmitter>();
        emitter.Emit();
        emitter.particleSystem.Play();
        this.gameObject.GetComponent<MeshRenderer>().enabled = false;

        // Waits one frame at a time until the particle system has finished.
        while (emitter.particleSystem.isPlaying)
        {
            yield return 0;
        }

        Destroy(this.gameObject);
    }
}
