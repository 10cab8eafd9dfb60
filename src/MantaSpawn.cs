/*
 * Spawns manta prefabs at random points near the player at random intervals. Each frame it moves
 * every manta along its own backward axis, and it destroys each one after m_MantaLifetime seconds.
 * Every instance is paired with its spawn time in a list entry and parented under one root object
 * created in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class MantaSpawn : MonoBehaviour {

    public GameObject m_MantaPrefab;
    /// <summary>
    /// Only the first delay uses this value; after each spawn it is replaced by a random 1 to 4
    /// seconds.
    /// </summary>
    public float m_SpawnFrequency = 5.0f; // in seconds...
    /// <summary>
    /// Offset from the player (center) and half-size (extents) of the area where mantas appear.
    /// </summary>
    public Bounds m_SpawnAreaRelativeToPlayer;
    public float m_MantaSpeed = 10.0f;
    public float m_MantaLifetime = 30.0f;

    private float m_elapsedTime = 0.0f;
    private GameObject m_MantaRootObject;
    private GameObject m_Player;

    private class MantaEntry
    {
        public GameObject m_GameObject;
        public float m_SpawnTime;
    }

    private List<MantaEntry> m_MantaList = new List<MantaEntry>();


	// Use this for initialization
	void Start ()
    {
        m_Player = GameObject.FindGameObjectWithTag("Player");
        m_MantaRootObject = new GameObject("Manta Root");
	}
	
	// Update is called once per frame
	void Update ()
    {
        m_elapsedTime += Time.deltaTime;

        if (m_elapsedTime > m_SpawnFrequency)
        {
            m_elapsedTime = 0.0f;
            m_SpawnFrequency = Random.Range(1.0f, 4.0f);

            // spawn a new manta within the spawn area, relative to the player...
            Vector3 position = m_Player.transform.position + m_SpawnAreaRelativeToPlayer.center;

            // The unit-sphere sample is scaled per axis by the extents, so spawn points fill the
            // ellipsoid inside the box and never reach its corners.
            position += Vector3.Scale(Random.insideUnitSphere, m_SpawnAreaRelativeToPlayer.extents);

            MantaEntry me = new MantaEntry();

            me.m_GameObject = (GameObject)GameObject.Instantiate(m_MantaPrefab);
            me.m_GameObject.transform.parent = m_MantaRootObject.transform;
            me.m_GameObject.transform.position = position;
            // Real time since startup ignores Time.timeScale, so lifetimes keep counting while the
            // game is slowed or paused, unlike the movement.
            me.m_SpawnTime = Time.realtimeSinceStartup;
           
            m_MantaList.Add(me);



            
        }

        // move the existing mantas...
        List<MantaEntry> toRemove = new List<MantaEntry>();

        float distBetweenUpdate = m_MantaSpeed * Time.deltaTime;

        for(int i=0; i < m_MantaList.Count; ++i)
        {
            MantaEntry me = m_MantaList[i];

            // Translate works in local space by default, so each manta moves along its own
            // -forward, e.g. 10 × 0.02 = 0.2 units in a 0.02 s frame.
            me.m_GameObject.transform.Translate(-Vector3.forward* distBetweenUpdate);

            // if they have completed their path... mark them for deletion
            if (Time.realtimeSinceStartup - me.m_SpawnTime > m_MantaLifetime)
            {
               GameObject.Destroy(me.m_GameObject);
               toRemove.Add(me);
            }
            
        }

        // Entries are removed after the loop so indexing is not disturbed.
        foreach(MantaEntry me in toRemove)
        {
            m_MantaList.Remove(me);
        }


	}
}
