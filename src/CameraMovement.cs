/*
 * Moves the camera forward along z at a speed that ramps up over time, and eases it vertically
 * toward the player. It also ends the run when the player drifts off the lower or left edge of the
 * view. Start finds the player and its PlayerStats, then launches the ramp coroutine. Each frame
 * that coroutine writes both the current camera speed and the player's time score bonus, and
 * Update reads that speed. Start must run before Update because Update uses the cached player and
 * camera.
 */
using UnityEngine;
using System.Collections;

public class CameraMovement : MonoBehaviour
{
    private GameObject m_PlayerGo;
    private PlayerStats m_PlayerStats;
    private Camera m_Camera;
    private float m_CurrMovementSpeed;
    public bool m_ConstantMovementEnabled = true;

    public float m_MovementSpeed = 50f;
    public float m_MaxMovementSpeed = 500;
    public float m_PlayerTrackSpeed = 10f;
    /// <summary>
    /// Seconds the ramp takes to go from m_MovementSpeed to m_MaxMovementSpeed, since the coroutine
    /// adds Time.deltaTime each frame.
    /// </summary>
    public float m_TimeToMaxSpeed = 5000.0f;
    public float m_MaxScoreBonusFactor = 5.0f;

    public bool ConstantMovementEnabled
    {
        get { return m_ConstantMovementEnabled;  }
        set { m_ConstantMovementEnabled = value; }
    }

    // Use this for initialization
    void Start ()
    {
        m_PlayerGo = GameObject.FindWithTag("Player");
        m_PlayerStats = m_PlayerGo.GetComponent<PlayerStats>();
        m_Camera = this.GetComponent<Camera>();
        m_CurrMovementSpeed = m_MovementSpeed;
        
        StartCoroutine(HandleSpeedIncrease());
    }
    
    void OnDestroy ()
    {
        StopCoroutine(HandleSpeedIncrease());
    }

	// Update is called once per frame
	void Update ()
    {
        Vector3 playerGoCamPos = m_Camera.WorldToViewportPoint(m_PlayerGo.transform.position);
        // Viewport coordinates run 0 to 1 across the screen, so -0.15 means the player is 15
        // percent of a screen width or height past the left or bottom edge. This can fire on many
        // frames; LoadHighscore acts only the first time.
        if (playerGoCamPos.x < -0.15f || playerGoCamPos.y < -0.15f)
        {
            GameMain.getInstance().LoadHighscore();
        }


        Vector3 deltaPos = Vector3.zero;
        // Vertical tracking stops once the camera is at or below y = -75.
        if (this.transform.position.y > -75)
        {
            // The step is proportional to the vertical gap and scaled by the length of the
            // remapped viewport point; viewport z is depth in world units, so a farther player
            // gives a larger factor.
            deltaPos.y += (m_PlayerGo.transform.position.y - this.transform.position.y) * m_PlayerTrackSpeed * (playerGoCamPos*0.5f + new Vector3(0.5f,0.5f,0.5f)).magnitude * Time.deltaTime;
        }

        if (m_ConstantMovementEnabled)
        {
            deltaPos.z += m_CurrMovementSpeed * Time.deltaTime;
        }

        deltaPos.x = 0;
        this.transform.position += deltaPos;
    }

    private IEnumerator HandleSpeedIncrease()
    {
        float elapsedTime = 0.0f;

        while (elapsedTime < m_TimeToMaxSpeed)
        {
            elapsedTime += Time.deltaTime;
            // With the defaults, halfway through gives interpolator 0.5, speed 50 + 0.5 × 450 =
            // 275, and bonus 1 + 0.5 × (10 − 1) = 5.5. Mathf.Lerp clamps, so overshooting on the
            // last frame yields exactly the maximum.
            float interpolator = elapsedTime / m_TimeToMaxSpeed;
            m_CurrMovementSpeed = Mathf.Lerp(m_MovementSpeed, m_MaxMovementSpeed, interpolator);

            m_PlayerStats.TimeScoreBonus = Mathf.Lerp(1.0f, m_PlayerStats.maxTimeScoreBonusFactor, interpolator);

            // When the loop ends, the last written speed and bonus stay in place.
            yield return 0;
        }
    }
}
