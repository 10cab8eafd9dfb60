// The three levels, built in code where the engine would load its scene files: just the objects,
// tags and values that the scripts look up.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Registers the levels in build order.
    /// </summary>
    public static void Register()
    {
        Host.AddLevel("menu", Menu);
        Host.AddLevel("Jump_TestScene", JumpTestScene);
        Host.AddLevel("Instructions", Instructions);
    }

    static void Menu()
    {
        GameObject selector = Box("Selector", new Vector3(0, 20, 0), new Vector3(4, 4, 1), null);
        // Disabled, as in the scene, so that it keeps the white the menu gives it.
        selector.AddComponent<blockBehaviour>().enabled = false;
        GameObject menu = new GameObject("Menu");
        menu.AddComponent<AudioSource>();
        menu.AddComponent<mainMenuBehaviour>().selectorBlock = selector;
    }

    static void Instructions()
    {
        new GameObject("Instructions").AddComponent<instrBehaviour>();
    }

    /// <summary>
    /// The camera looks along -x, so +z runs to the right of the screen and y up.
    /// </summary>
    static void JumpTestScene()
    {
        GameObject player = Box("Player", new Vector3(0, 0.5f, 4), new Vector3(1, 1, 1), null);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<ParticleEmitter>();
        player.AddComponent<ParticleSystem>();
        player.AddComponent<PlayerStats>();
        // The script scales its speeds by the 0.02 s step: 8 units a second on the ground, 10 up
        // on a jump.
        PlayerControls controls = player.AddComponent<PlayerControls>();
        controls.m_MovementSpeed = 400;
        controls.m_MovementSpeedAir = 100;
        controls.m_JumpSpeed = 500;
        GameObject model = new GameObject("Model");
        model.transform.parent = player.transform;
        model.AddComponent<Animator>();

        GameObject collectible = Box("Collectible", Vector3.zero, new Vector3(1, 1, 1), null);
        collectible.AddComponent<Collider>().isTrigger = true;
        collectible.AddComponent<ParticleEmitter>();
        collectible.AddComponent<ParticleSystem>().duration = 1;
        collectible.AddComponent<Collectible>();
        collectible.SetActive(false);
        GameObject emitter = new GameObject("Emitter");
        emitter.SetActive(false);

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(25, 3, 10);
        camera.transform.rotation = Quaternion.Euler(0, 270, 0);
        camera.AddComponent<Camera>();
        // Slow enough for the runner to keep up, and a gentle vertical follow.
        CameraMovement movement = camera.AddComponent<CameraMovement>();
        movement.m_MovementSpeed = 2;
        movement.m_MaxMovementSpeed = 6;
        movement.m_TimeToMaxSpeed = 300;
        movement.m_PlayerTrackSpeed = 0.3f;
        camera.AddComponent<blockController>().objectsToCreate = new[] { Block("Block", collectible, null), Block("Breakable Block", collectible, emitter) };

        new GameObject("GameMain").AddComponent<GameMain>().m_staticElementsPrefabs = new[] { Chunk("Chunk", true), Chunk("Flat Chunk", false) };

        MantaSpawn mantas = new GameObject("MantaSpawn").AddComponent<MantaSpawn>();
        mantas.m_MantaPrefab = Box("Manta", Vector3.zero, new Vector3(2, 0.2f, 2), null);
        mantas.m_MantaPrefab.SetActive(false);
        mantas.m_SpawnAreaRelativeToPlayer = new Bounds(new Vector3(-8, 6, 10), new Vector3(2, 6, 20));

        Text score = Label("Score", "score", CanvasObject("GUI Running", "gui_game_running", true));
        score.fontSize = 50;
        score.gameObject.AddComponent<ScoreCounter>();
        GameObject gameOver = CanvasObject("GUI Game Over", "gui_game_over", false);
        gameOver.AddComponent<buttonScript>();
        Label("Game Over Text", "gui_game_over_text", gameOver);
        Label("GameOver", "Untagged", gameOver).enabled = false;

        GameObject sphere = Box("Sphere", new Vector3(0, 8, 12), new Vector3(1, 1, 1), null);
        sphere.AddComponent<Rigidbody>().useGravity = false;
        sphere.AddComponent<Collider>();
        sphere.AddComponent<sphereController>();
    }

    static GameObject Box(string name, Vector3 position, Vector3 size, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.transform.localScale = size;
        go.transform.parent = parent;
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// A floor with a gap of 2 before it, a backdrop, and a wall 4 high at its end when stepped.
    /// </summary>
    static GameObject Chunk(string name, bool stepped)
    {
        GameObject chunk = new GameObject(name);
        Box("Backdrop", new Vector3(-3, 5, 10), new Vector3(1, 14, 20), chunk.transform);
        Box("Floor", new Vector3(0, -1, 11), new Vector3(4, 2, 18), chunk.transform).AddComponent<Collider>();
        if (stepped)
        {
            Box("Step", new Vector3(0, 2, 17), new Vector3(4, 4, 6), chunk.transform).AddComponent<Collider>();
        }
        chunk.SetActive(false);
        return chunk;
    }

    /// <summary>
    /// A block whose child tagged "collider" stays a trigger until the block is placed.
    /// </summary>
    static GameObject Block(string name, GameObject collectible, GameObject emitter)
    {
        GameObject block = Box(name, Vector3.zero, new Vector3(1, 1, 3), null);
        block.AddComponent<Rigidbody>().isKinematic = true;
        blockBehaviour behaviour = block.AddComponent<blockBehaviour>();
        behaviour.collectible = collectible;
        behaviour.collectiblePossibility = 40; // a collectible now and then
        GameObject part = new GameObject("Part");
        part.tag = "collider";
        part.transform.localScale = block.transform.localScale;
        part.transform.parent = block.transform;
        part.AddComponent<Collider>().isTrigger = true;
        part.AddComponent<colliderTrigger>();
        if (emitter)
        {
            block.AddComponent<breakablePlattformBehaviour>().emitter = emitter;
            part.AddComponent<breakablePlattformTrigger>();
        }
        block.SetActive(false);
        return block;
    }

    static GameObject CanvasObject(string name, string tag, bool shown)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.AddComponent<Canvas>().enabled = shown;
        return go;
    }

    static Text Label(string name, string tag, GameObject canvas)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.parent = canvas.transform;
        return go.AddComponent<Text>();
    }
}
