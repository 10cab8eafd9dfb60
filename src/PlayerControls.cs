/*
 * Drives the player's rigidbody from input on each physics step. The horizontal axis sets z
 * velocity, with full control on the ground and limited steering in the air. The Jump button adds
 * upward speed, with a counted multi-jump and a push off walls. Collision callbacks reset the jump
 * count and grounded flag on floors, and record a wall normal for the next jump. The animator is
 * fed from the same values, and falling below y = -80 ends the run.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
    private int m_numJumpsPerformed;
    private Animator m_animator;

    public float m_MovementSpeed = 10.0f;
    public float m_MovementSpeedAir = 5.0f;

    public float m_JumpSpeed = 10.0f;
    /// <summary>
    /// Number of jumps allowed before a floor or wall contact resets the count.
    /// </summary>
    public int m_numJumpsAllowed = 2;
    Vector3 m_velocity = new Vector3();
    /// <summary>
    /// Normal of the last wall touched; while nonzero, the next jump also pushes along z.
    /// </summary>
    Vector3 m_walljumpDir = new Vector3();
    /// <summary>
    /// False while Jump is held, so each press jumps at most once.
    /// </summary>
    bool m_canJumpNextFrame = true;
    bool m_isGrounded = true;

    public bool m_cheatMode = false;

	// Use this for initialization
	void Start ()
    {
        m_animator = gameObject.GetComponentInChildren<Animator>();
        m_animator.speed = 2.5f;
	}
    

	void FixedUpdate ()
    {
        
        // check for input..
        Vector3 velocity = rigidbody.velocity;
        if (m_isGrounded)
        {
            float horiz = Input.GetAxis("Horizontal");

            // Speeds are multiplied by the fixed time step, so m_MovementSpeed 10 at a 0.02 s step
            // gives 0.2 units per second.
            velocity.z = horiz *m_MovementSpeed * Time.fixedDeltaTime;
            m_animator.SetFloat("MoveSpeed", Mathf.Abs(horiz));
            
        }
        else
        {
            float horiz = Input.GetAxis("Horizontal");
            
            if (horiz > 0)
            {
                // Air steering adds a small step toward the input but never passes the ground
                // target. With horiz 1, speeds 10 and 5 and a 0.02 step, the target is 0.2 and the
                // step 0.1, so z 0.15 becomes min(0.2, 0.25) = 0.2. With no input, z keeps its
                // value.
                velocity.z = Mathf.Min(horiz*m_MovementSpeed*Time.fixedDeltaTime, 
                    velocity.z + horiz *m_MovementSpeedAir*Time.fixedDeltaTime);
            }
            else if (horiz < 0)
            {
                velocity.z = Mathf.Max(horiz*m_MovementSpeed*Time.fixedDeltaTime, 
                    velocity.z + horiz*m_MovementSpeedAir*Time.fixedDeltaTime);
            }

            // Maps vertical speed −10..10 to 0..1 for the animator, e.g. y = −5 gives 0.25.
            float normalizedAirSpeed = Mathf.Clamp(velocity.y / 10.0f, -1.0f, 1.0f);
            float airSpeedRemap = normalizedAirSpeed * 0.5f + 0.5f;

            m_animator.SetFloat("AirSpeed", airSpeedRemap);
            
        }
        
        if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0.1f)
        {
            // Faces +z or −z by the input's sign; the 0.1 dead zone keeps the last facing when
            // idle.
            transform.rotation = Quaternion.LookRotation(Vector3.Normalize(Vector3.forward * Input.GetAxis("Horizontal")), Vector3.up);
        }
        
        // Cheat mode allows a jump on every step while Jump is held. Otherwise the button must
        // have been released and the count must be under the limit.
        if (m_cheatMode ||  (m_canJumpNextFrame && (m_cheatMode || m_numJumpsPerformed < m_numJumpsAllowed)))
        {
            if (Input.GetButton("Jump"))
            {
                if (m_walljumpDir.sqrMagnitude > 0)
                {
                    // The wall normal points roughly along −z, so the dot is near −1 and the push
                    // goes away from the wall at half jump speed. The normal is then cleared so
                    // the push applies once.
                    velocity.z = m_JumpSpeed * 0.5f * Time.fixedDeltaTime * Vector3.Dot(m_walljumpDir, Vector3.forward);
                    m_walljumpDir = Vector3.zero;
                }

                velocity.y = m_JumpSpeed * Time.fixedDeltaTime;
                m_numJumpsPerformed++;
                m_isGrounded = false;

                m_animator.SetBool("Jumped", true);
        
            }
        }

        m_canJumpNextFrame = !Input.GetButton("Jump");
        
        // prevent the player from x axis movement
        velocity.x = 0.0f;

        rigidbody.velocity = velocity;

        if (transform.position.y < -80)
        {
            GameMain.getInstance().LoadHighscore();
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        for(int i=0; i < collision.contacts.Length; ++i)
        {
            ContactPoint contactPoint = collision.contacts[i];

            // Surfaces within 60 degrees of straight up count as floor.
            if (Vector3.Dot(contactPoint.normal, Vector3.up) > 0.5f)
            {
                if (!m_isGrounded)
                {
                    m_isGrounded = true;
                     // Tell animator we are grounded
                    m_animator.InterruptMatchTarget(false);
                     m_animator.SetBool("Jumped", false);

                    m_numJumpsPerformed = 0;
                }
            }

            // Normals within about 26 degrees of −z count as a wall; touching one refills jumps
            // even in midair.
            if (Vector3.Dot(contactPoint.normal, -Vector3.forward) > 0.9f)
            {
                Debug.Log("TouchedWall");
                m_numJumpsPerformed = 0;
                m_walljumpDir = contactPoint.normal;
            }

            
        }
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        
    }
   
}
