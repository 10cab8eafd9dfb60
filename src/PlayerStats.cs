/*
 * Holds the run's score and adds to it each frame, at a rate scaled by the bonus the camera ramps
 * up. On death it hides the mesh and plays a particle burst, then ends the run through GameMain.
 */
using UnityEngine;
using System.Collections;

public class PlayerStats : MonoBehaviour {

    public float score = 0.0f;
    public float timeScoreFactor = 100.0f;
    /// <summary>
    /// Cleared by LoadHighscore so the shown score no longer changes.
    /// </summary>
    public bool countScore = true;	
    public float maxTimeScoreBonusFactor = 10.0f;
    private float timeScoreBonusFactor = 1.0f;

    public float TimeScoreBonus
    {
        get { return timeScoreBonusFactor; }
        set { timeScoreBonusFactor = value; }
    }
    
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (countScore)
        {
            // The per-frame gain is truncated to a whole number, e.g. 0.016 s × 100 × 1 = 1.6 adds
            // 1, so the rate depends on frame time.
            score += (int)(Time.deltaTime * timeScoreFactor * timeScoreBonusFactor);
        }
	}

    public void DestroyPlayer()
    {
        this.StartCoroutine(HandlePlayerDeath());
    }

    private IEnumerator HandlePlayerDeath()
    {
        ParticleEmitter emitter = this.gameObject.GetComponent<ParticleEmitter>();

        emitter.Emit();
        emitter.particleSystem.Play();
        this.gameObject.GetComponent<MeshRenderer>().enabled = false;

        // Waits frame by frame until the particle system stops playing.
        while (emitter.particleSystem.isPlaying)
        {
            yield return 0;
        }

        GameMain.getInstance().LoadHighscore();
    }
}
