/*
 * Drives whole scenes through Play: each test loads the menu or starts a game, holds named inputs
 * for a number of frames with Run, then asserts on objects, components, stored preferences and the
 * loaded level name. Run clears the inputs on every call, so a one-frame Run with an input acts as
 * a press, a longer one as a hold, and an empty Run releases everything. A GameObject in an
 * assertion converts to false once it is destroyed, so Assert.False on one checks that it has
 * gone.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// One test a job, through the example's levels.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The selector is painted yellow first, so the next assertion can show that one frame repaints
    /// it white; the held inputs then step it down, back up and down to the entry where Jump must
    /// set Host.quit.
    /// </summary>
    [Fact]
    public void MenuStepsOncePerPeriodBothWaysAndQuitsFromTheLastEntry()
    {
        Load("menu");
        GameObject selector = GameObject.Find("Selector");
        selector.renderer.material.color = Color.yellow;
        Run(1);
        Assert.Equal(Color.white, selector.renderer.material.color);
        Run(20, ("Vertical Builder", 1));
        // After 20 frames of holding down, the selector is expected at y 8.9 with the menu's audio
        // playing; 60 more frames take it to -3.2, and 20 frames up bring it back to 8.9.
        Assert.Equal(8.9f, selector.transform.position.y);
        Assert.True(GameObject.Find("Menu").GetComponent<AudioSource>().isPlaying);
        Run(60, ("Vertical Builder", 1));
        Assert.Equal(-3.2f, selector.transform.position.y);
        Run(20, ("Vertical Builder", -1));
        Assert.Equal(8.9f, selector.transform.position.y);
        Run(30, ("Vertical Builder", 1));
        Run(1, ("Jump", 1));
        Assert.True(Host.quit);
    }

    [Fact]
    public void HowToPlayOpensFromTheMenuAndFire2GoesBack()
    {
        Load("menu");
        // One frame of down moves the selector off the first entry before the Jump press opens it.
        Run(1, ("Vertical Builder", 1));
        Run(1, ("Jump", 1));
        Assert.Equal("Instructions", Application.loadedLevelName);
        Run(1, ("Fire2", 1));
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void RunnerWalksTurnsJumpsAndLands()
    {
        GameObject player = StartGame();
        Animator animator = player.GetComponentInChildren<Animator>();
        // 25 frames of right input are expected to leave the player at z 8 with MoveSpeed at 1.
        Run(25, ("Horizontal", 1));
        Assert.Equal(8f, player.transform.position.z, 3);
        Assert.Equal(1, animator.GetFloat("MoveSpeed"));
        Run(1, ("Horizontal", -1));
        // A single frame of left input must already turn the player's forward to minus z.
        Assert.Equal(-1, (player.transform.rotation * Vector3.forward).z, 3);
        Run(1, ("Jump", 1));
        // After the one-frame Jump press, five idle frames must find the player above y 1.3 with
        // Jumped set and AirSpeed above 0.9.
        Run(5);
        Assert.True(animator.GetBool("Jumped"));
        Assert.True(player.transform.position.y > 1.3f);
        Assert.True(animator.GetFloat("AirSpeed") > 0.9f);
        // 100 idle frames are enough to land: Jumped is cleared and the player rests at y 0.5.
        Run(100);
        Assert.False(animator.GetBool("Jumped"));
        Assert.Equal(0.5f, player.transform.position.y, 3);
    }

    [Fact]
    public void CameraScrollsFasterFollowsThePlayerAndEndsTheRunWhenItIsLeftBehind()
    {
        GameObject player = StartGame();
        Transform camera = Camera.main.transform;
        // Cutting m_TimeToMaxSpeed to 1 is expected to bring the camera to top speed within the 60
        // frames, so the next frame's step can be measured.
        camera.GetComponent<CameraMovement>().m_TimeToMaxSpeed = 1;
        Canvas gameOver = GameObject.FindWithTag("gui_game_over").GetComponent<Canvas>();
        Run(60);
        float z = camera.position.z;
        Run(1);
        // That one-frame step must be 6 units per second times deltaTime, with the time bonus at
        // 10 and the camera's height near 0.5.
        Assert.Equal(6 * Time.deltaTime, camera.position.z - z, 3);
        Assert.Equal(10, player.GetComponent<PlayerStats>().TimeScoreBonus);
        Assert.Equal(0.5f, camera.position.y, 1);
        Assert.False(gameOver.enabled);
        // Putting the player 40 units behind the camera must show the game-over canvas on the very
        // next frame.
        player.transform.position = new Vector3(0, 0.5f, camera.position.z - 40);
        Run(1);
        Assert.True(gameOver.enabled);
    }

    [Fact]
    public void ScoreGrowsEachFrameAndItsTextGrowsOnExtraAndShrinksBack()
    {
        GameObject player = StartGame();
        Text text = GameObject.FindWithTag("score").GetComponent<Text>();
        // A base size of 48 is set so the test can see the extra message raise it to 140 and 20
        // frames bring it back to 48.
        text.fontSize = 48;
        Run(10);
        // Ten frames give a score of 20, so the test expects 2 points a frame, mirrored in the
        // text.
        Assert.Equal(20, player.GetComponent<PlayerStats>().score);
        Assert.Equal("20", text.text);
        text.gameObject.SendMessage("extra");
        Assert.Equal(140, text.fontSize);
        Run(20);
        Assert.Equal(48, text.fontSize);
    }

    [Fact]
    public void CollectibleSpinsAddsItsScoreWhenTouchedAndGoesWhenItsParticlesStop()
    {
        GameObject player = StartGame();
        // The collectible prefab is reached through the first prefab in objectsToCreate and its
        // blockBehaviour.
        GameObject prefab = Camera.main.GetComponent<blockController>().objectsToCreate[0].GetComponent<blockBehaviour>().collectible;
        // It is placed at z 7, ahead of the player, so that 15 frames of right input reach it.
        GameObject collectible = (GameObject)GameObject.Instantiate(prefab, new Vector3(0, 0.5f, 7), Quaternion.identity);
        Run(2);
        Assert.NotEqual(Quaternion.identity, collectible.transform.rotation);
        Run(15, ("Horizontal", 1));
        // 2 + 15 = 17 frames have passed since StartGame at 2 points each, giving 34, plus 2000
        // from the collectible.
        Assert.Equal(2000 + 17 * 2, player.GetComponent<PlayerStats>().score);
        Assert.True(GameObject.FindWithTag("score").GetComponent<Text>().fontSize > 100);
        // Its renderer goes off at once, yet the object stays until its particles stop, within 60
        // more frames.
        Assert.False(collectible.renderer.enabled);
        Run(60);
        Assert.False(collectible);
    }

    [Fact]
    public void DestroyedPlayerEndsTheRunAfterItsParticlesAtZeroPercentOnTheFirstGame()
    {
        // Emptying the stored preferences makes this the first game, so no stored score can be
        // beaten and the text reads 0%.
        PlayerPrefs.DeleteAll();
        GameObject player = StartGame();
        Canvas gameOver = GameObject.FindWithTag("gui_game_over").GetComponent<Canvas>();
        Run(1);
        player.GetComponent<PlayerStats>().DestroyPlayer();
        // Game over must not appear within 200 frames of the destruction but must within 260,
        // while the particles play.
        Run(200);
        Assert.False(gameOver.enabled);
        Run(60);
        Assert.True(gameOver.enabled);
        Assert.False(GameObject.FindWithTag("gui_game_running").GetComponent<Canvas>().enabled);
        int score = (int)player.GetComponent<PlayerStats>().score;
        Assert.Equal("Your score is " + score + ". That's better than 0% of all the other players.",
            GameObject.FindWithTag("gui_game_over_text").GetComponent<Text>().text);
        // The stored list then holds just this score.
        Assert.Equal(score.ToString(), PlayerPrefs.GetString("scorelist"));
    }

    [Fact]
    public void GameOverScreenRestartsWithJumpAndGoesToTheMenuWithFire2()
    {
        GameObject player = StartGame();
        Run(1);
        // LoadHighscore is called directly to bring up the game-over state; Jump on the next frame
        // must reload Jump_TestScene and destroy the old player.
        GameMain.getInstance().LoadHighscore();
        Run(1, ("Jump", 1));
        Assert.False(player);
        Assert.Equal("Jump_TestScene", Application.loadedLevelName);
        // After the reload, one frame passes before the same path is repeated with Fire2, which
        // must lead to the menu.
        Run(1);
        GameMain.getInstance().LoadHighscore();
        Run(1, ("Fire2", 1));
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelStreamsChunksEndToEndFromTheStartupChunk()
    {
        StartGame();
        Run(2);
        // LevelRoot's children are read in order after two frames: the first is a Chunk clone, and
        // the four sit 20 apart from z 0 to 60.
        Transform[] chunks = GameObject.Find("LevelRoot").transform.Cast<Transform>().ToArray();
        Assert.Equal("Chunk(Clone)", chunks[0].gameObject.name);
        Assert.Equal(new float[] { 0, 20, 40, 60 }, chunks.Select(chunk => chunk.position.z));
    }

    [Fact]
    public void BuilderMovesTurnsAndPlacesItsBlockThenHandsOutTheNextAfterRelease()
    {
        StartGame();
        Run(2);
        // Cursor takes the newest Block(Clone), which must be yellow at (0.5, 0, 0).
        GameObject block = Cursor();
        Assert.Equal(Color.yellow, block.renderer.material.color);
        Assert.Equal(new Vector3(0.5f, 0, 0), block.transform.position);
        // Ten frames with Vertical Builder at -1 and Horizontal Builder at 1 are expected to lift
        // the block to y 1 and move it to z 1.
        Run(10, ("Vertical Builder", -1), ("Horizontal Builder", 1));
        Assert.Equal(1, block.transform.position.y, 3);
        Assert.Equal(1, block.transform.position.z, 3);
        Quaternion rotation = block.transform.rotation;
        Run(1, ("Horizontal Rotation Builder", -1));
        Assert.NotEqual(rotation, block.transform.rotation);
        Quaternion view = Camera.main.transform.rotation;
        // One frame of Build at -1 places the block: it turns white, its x snaps to 0, its
        // collider stops being a trigger, its renderer goes off and the camera leaves x 25.
        Run(1, ("Build", -1));
        Assert.NotEqual(25, Camera.main.transform.position.x);
        Assert.Equal(Color.white, block.renderer.material.color);
        Assert.Equal(0, block.transform.position.x);
        Assert.False(block.GetComponentInChildren<Collider>().isTrigger);
        Assert.False(block.renderer.enabled);
        // Holding Build for 40 frames returns the camera to x 25 with its old rotation, and no new
        // block appears until one frame after release.
        Run(40, ("Build", -1));
        Assert.Equal(25, Camera.main.transform.position.x, 4);
        Assert.Equal(view, Camera.main.transform.rotation);
        Assert.Same(block, Cursor());
        Run(1);
        Assert.NotSame(block, Cursor());
    }

    [Fact]
    public void PlacedBreakablePlatformBreaksUnderThePlayerAndAnUnplacedOneDoesNot()
    {
        GameObject player = StartGame();
        blockController builder = Camera.main.GetComponent<blockController>();
        // Keeping only the second prefab in objectsToCreate makes the cursor a block of that kind.
        builder.objectsToCreate = new[] { builder.objectsToCreate[1] };
        Run(2);
        GameObject block = Cursor();
        Run(10, ("Vertical Builder", -1));
        Run(30, ("Horizontal Builder", 1));
        Run(50);
        // Before being placed, the block survives 10 + 30 + 50 = 90 frames.
        Assert.True(block);
        Run(1, ("Jump", 1));
        Run(30);
        Run(1, ("Build", -1));
        // Once placed, the block must carry the player at y 2 after 70 frames, then be gone within
        // 80 more, leaving an Emitter clone.
        Run(70);
        Assert.Equal(2, player.transform.position.y, 3);
        Run(80);
        Assert.False(block);
        Assert.NotNull(GameObject.Find("Emitter(Clone)"));
    }

    [Fact]
    public void MantasAppearAroundThePlayerSwimAlongMinusZAndVanish()
    {
        StartGame();
        // A lifetime of 2 lets the manta vanish within the test's 100 later frames.
        GameObject.Find("MantaSpawn").GetComponent<MantaSpawn>().m_MantaLifetime = 2;
        // After 255 frames exactly one manta must be under Manta Root, with x between -9 and -7.
        Run(255);
        Transform manta = GameObject.Find("Manta Root").transform.Cast<Transform>().Single();
        Assert.InRange(manta.position.x, -9, -7);
        float z = manta.position.z;
        Run(10);
        // Ten frames must move it exactly 2 units toward minus z.
        Assert.Equal(z - 2, manta.position.z, 3);
        Run(100);
        Assert.False(manta.gameObject);
    }

    [Fact]
    public void SphereFallsOnceFire1IsReleased()
    {
        StartGame();
        GameObject sphere = GameObject.Find("Sphere");
        // The sphere must hold at y 8 while Fire1 is held for 10 frames and fall below 7.9 within
        // 10 frames of release.
        Run(10, ("Fire1", 1));
        Assert.Equal(8, sphere.transform.position.y);
        Run(10);
        Assert.True(sphere.transform.position.y < 7.9f);
    }
}
