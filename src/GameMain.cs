/*
 * Streams the level as a chain of chunk prefabs laid end to end along z. It removes chunks the
 * player has passed and can no longer see, and it shows and stores the end-of-run score. Awake
 * places the first chunk under a new root object and sets where the next chunk goes. Each Update
 * then culls chunks and appends three more whenever three or fewer remain, each one advancing
 * m_nextChunkPosition by its own depth. Other scripts reach the instance through getInstance,
 * which is set in Start, to tie objects to the chunk under the player or to end the run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/**
 *      This class takes care of managing the main business logic of
 *      the scene.
 *      Support functions are:
 *      
 *      - level streaming: based on the players current position , add new pieces of geom to the level.
 *      - update the game state upon player death
 **/
class GameMain : MonoBehaviour
{

    /// <summary>
    /// One streamed piece of level: its root object, its world bounds for locating the player, and
    /// the objects registered through AppendDynamicObject, which are destroyed along with it.
    /// </summary>
    private class LevelChunk
    {
        public GameObject gameObject;
        public Bounds bounds;
        public List<GameObject> dynamicElements = new List<GameObject>();
    }

    private List<LevelChunk> m_vActiveChunks = new List<LevelChunk>();
    /// <summary>
    /// Element 0 is always used as the startup chunk; AppendLevel also draws from this array.
    /// </summary>
    public GameObject[] m_staticElementsPrefabs;
    private GameObject m_levelRootGo;
    private GameObject m_player;
    public float m_gameOverDuration = 4.0f;
    
    /// <summary>
    /// World position where the next chunk's pivot goes; only its z grows.
    /// </summary>
    private Vector3 m_nextChunkPosition = new Vector3();
    
    private bool m_isInitialized = false;
    /// <summary>
    /// Assigned in Start, so getInstance returns null until this component has started.
    /// </summary>
    static GameMain instance;

    private Text m_GameOverText;
    private bool m_restartInProgress;
    
    private Bounds GetSizeOfChunk(GameObject chunkGo)
    {
        // Starts as a zero-size box at the origin, so the result always contains the world origin
        // as well as every child renderer; a chunk with no renderers yields that empty box.
        Bounds res = new Bounds();

        Renderer[] childRenderers = chunkGo.GetComponentsInChildren<Renderer>();

        foreach(Renderer renderer in childRenderers)
        {
            res.Encapsulate(renderer.bounds);
        }

        return res;
    }

    public void Awake()
    {
        m_player = GameObject.FindGameObjectWithTag("Player");

        // create the level root object...
        m_levelRootGo = new GameObject("LevelRoot");

        // place the first chunk of the level

        PlaceStartupChunk();
    }
    
    public void Start()
    {
        instance = this;
        m_GameOverText = GameObject.Find("GameOver").GetComponent<Text>();
    }

    public static GameMain getInstance()
    {
        return instance;
    }

    private bool highscoreLoaded = false;
    public void LoadHighscore()
    {
        // Runs once per instance, and later calls do nothing; the camera, the fall check and the
        // death sequence can all call it. Score counting is switched off first so the shown score
        // stays final.
        if (!highscoreLoaded)
        {
            m_player.GetComponent<PlayerStats>().countScore = false;
            int playerscore = (int)m_player.GetComponent<PlayerStats>().score;
            
            int placer = 0;
            List<int> scorelist = new List<int>();

            // Scores persist in PlayerPrefs as one semicolon-separated string of integers; an
            // empty or missing key means no earlier runs.
            string scorelistString = PlayerPrefs.GetString("scorelist");
            if (scorelistString != string.Empty)
            {
                string[] myScorelistString = scorelistString.Split(';');

                int i = myScorelistString.Length;
                // Walks the entries back to front, counting stored scores strictly below the
                // player's; ties do not count. An entry that is not an integer makes int.Parse
                // throw.
                while (i-- != 0)
                {
                    if (int.Parse(myScorelistString[i]) < playerscore)
                    {
                        placer++;
                    }
                    scorelist.Add(int.Parse(myScorelistString[i]));
                }
            }
            scorelist.Sort();

            // Gives the share of earlier runs beaten. For example, stored "100;300;500" and a
            // score of 400 give placer 2 of 3, shown as 66.67. Math.Max keeps the divisor at least
            // 1, so the first run ever shows 0.
            float ownPercent = (float)placer / Math.Max(scorelist.Count, 1) * 100;
            ownPercent = (float)Math.Round(ownPercent, 2);

            GameObject.FindGameObjectWithTag("gui_game_running").GetComponent<Canvas>().enabled = false;
            GameObject.FindGameObjectWithTag("gui_game_over").GetComponent<Canvas>().enabled = true;

            GameObject.FindGameObjectWithTag("gui_game_over_text").GetComponent<Text>().text =
                "Your score is " + playerscore + ". That's better than " + ownPercent + "% of all the other players.";

            // The list is sorted before this, so the saved string is ascending except for this
            // last entry; the next run's Sort puts it back in order.
            scorelist.Add(playerscore);
            string scorelisttext = string.Empty;
            int count = 0;
            // Joins with semicolons and no trailing separator, matching what Split reads back.
            foreach (int score in scorelist)
            {
                if (count == 0) { scorelisttext += score; }
                else { scorelisttext += ";" + score; }
                count++;
            }

            PlayerPrefs.SetString("scorelist", scorelisttext);
            // Writes the preference to disk now instead of at application quit.
            PlayerPrefs.Save();


            highscoreLoaded = true;
        }
    }

    void PlaceStartupChunk()
    { 
        GameObject startupChunk = (GameObject)GameObject.Instantiate(m_staticElementsPrefabs[0]);
        startupChunk.transform.parent = m_levelRootGo.transform;

        // determine the bounds of this object along the z axis

        Bounds startupChunkSize = GetSizeOfChunk(startupChunk);

        // The pivot goes to the origin and the next chunk starts one chunk depth further along z;
        // the bounds are kept as measured before this move.
        startupChunk.transform.position = Vector3.zero;
        m_nextChunkPosition = Vector3.zero;
        m_nextChunkPosition.z += startupChunkSize.size.z;

        LevelChunk levelChunk = new LevelChunk();
        levelChunk.bounds = startupChunkSize;
        levelChunk.gameObject = startupChunk;

        m_vActiveChunks.Add(levelChunk);

                
    }
	
	public void Update()
    {
        // The first frame is skipped entirely; culling and appending start on the second.
        if (!m_isInitialized)
        {
            m_isInitialized = true;

            return;
        }

        // for each level chunk, check if they are outside the player's sight or visibility range.. in that case, flag them
        // to be deleted

        List<LevelChunk> chunksToRemove = new List<LevelChunk>();

        for(int i=0; i < m_vActiveChunks.Count; ++i) 
        {
            GameObject chunk = m_vActiveChunks[i].gameObject;
            // Chunks whose pivot is still ahead of the player are always kept.
            if (chunk.transform.position.z > m_player.transform.position.z)
            {
                continue;
            }

            Renderer[] childRenderers = m_vActiveChunks[i].gameObject.GetComponentsInChildren<Renderer>();

            bool isVisible = false; 

            for(int j=0; j < childRenderers.Length; ++j)
            {
                Renderer renderer = childRenderers[j];

                // A chunk stays while any of its renderers is ahead of the player or is rendered
                // by any camera.
                isVisible = isVisible || (renderer.transform.position.z > m_player.transform.position.z || renderer.isVisible);
            }

            if (!isVisible)
            {
                chunksToRemove.Add(m_vActiveChunks[i]);
            }
        }

        // Removal happens after the scan so the list is not changed while it is being indexed.
        foreach(LevelChunk chunkToRemove in chunksToRemove)
        {
            Destroy(chunkToRemove.gameObject);

            foreach(GameObject go in chunkToRemove.dynamicElements)
            {
                Destroy(go);
            }
            m_vActiveChunks.Remove(chunkToRemove);
        }

        // With three or fewer chunks left, three more are added; for example, the lone startup
        // chunk becomes four on the second frame.
        if (m_vActiveChunks.Count <= 3)
        {
            AppendLevel(3);
        }
	}

    private LevelChunk GetCurrentChunk()
    {
        for(int i=0; i < m_vActiveChunks.Count; ++i) {
            LevelChunk chunk = m_vActiveChunks[i];

            // The first chunk whose bounds hold the player's position wins; returns null if the
            // player is in none of them.
            if (chunk.bounds.Contains(m_player.transform.position))
            {
                return chunk;
            }
        }

        return null;
    }

    /// <summary>
    /// Ties a spawned object to the player's current chunk so it is destroyed when that chunk is
    /// culled. If the player is in no chunk, the object is left untouched and unparented.
    /// </summary>
    public void AppendDynamicObject(GameObject _dynamicObject)
    {
        LevelChunk currentChunk = GetCurrentChunk();

        if (currentChunk != null)
        {
            currentChunk.dynamicElements.Add(_dynamicObject);
            _dynamicObject.transform.parent = currentChunk.gameObject.transform;
        }
    }

    public void AppendLevel(int _numChunks)
    {
        for (int i=0; i < _numChunks; ++i) {
            int chunkType = UnityEngine.Random.Range(0, m_staticElementsPrefabs.Length - 1);

            LevelChunk levelChunk = new LevelChunk();

            levelChunk.gameObject = (GameObject)GameObject.Instantiate(m_staticElementsPrefabs[chunkType]);
            Bounds size = GetSizeOfChunk(levelChunk.gameObject);
            levelChunk.bounds = size;

            levelChunk.gameObject.transform.parent = m_levelRootGo.transform;
            // The bounds were measured where the chunk was made; they move with it.
            levelChunk.bounds.center += m_nextChunkPosition - levelChunk.gameObject.transform.position;
            levelChunk.gameObject.transform.position = m_nextChunkPosition;
            // The next chunk starts right after this one, using the depth measured on this
            // instance.
            m_nextChunkPosition.z += size.size.z;
                        
            m_vActiveChunks.Add(levelChunk);
        }
        
    }

    private IEnumerator HandleGameOver()
    {
        float elapsedGameOverTime = 0.0f;
        float gameOverDuration = 2.0f;
        float maxFontSize = 50.0f;
        int minFontSize = 5;
        m_GameOverText.enabled = true;
        while (elapsedGameOverTime < gameOverDuration)
        {
            elapsedGameOverTime += Time.deltaTime;

            // The font pulses with |sin(t)|, from 5 up to 55 near t = 1.57 s, with the fraction
            // dropped.
            m_GameOverText.fontSize = minFontSize + (int)Mathf.Abs(Mathf.Sin(elapsedGameOverTime) * maxFontSize);
            
            yield return 0;
        }

        // Reloads the current scene, resetting everything in it.
        Application.LoadLevel(Application.loadedLevelName);
    }
}
