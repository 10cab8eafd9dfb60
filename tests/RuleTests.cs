/*
 * Checks single rules the game keeps, driven as the job tests are: start a game, step frames with
 * inputs through Play.Run, then set fields or call game methods directly and assert on velocities,
 * stored preferences, canvases and the builder block's flags.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void HighscoreComparesWithStoredScoresStoresTheNewOneAndRunsOncePerLoad()
    {
        PlayerPrefs.DeleteAll();
        // 500 beats two of the three stored scores, 120 and 300, so the text reads 2 / 3 = 66.67%.
        PlayerPrefs.SetString("scorelist", "300;950;120");
        PlayerStats stats = StartGame().GetComponent<PlayerStats>();
        Run(1);
        stats.score = 500;
        GameMain.getInstance().LoadHighscore();
        Assert.Equal("Your score is 500. That's better than 66.67% of all the other players.",
            GameObject.FindWithTag("gui_game_over_text").GetComponent<Text>().text);
        // The stored list comes back sorted, with the new score appended after it.
        Assert.Equal("120;300;950;500", PlayerPrefs.GetString("scorelist"));
        Run(5);
        // Five more frames leave the score at 500, so it stops growing once the high score has
        // loaded; a second call with 2000 leaves the list unchanged.
        Assert.Equal(500, stats.score);
        stats.score = 2000;
        GameMain.getInstance().LoadHighscore();
        Assert.Equal("120;300;950;500", PlayerPrefs.GetString("scorelist"));
    }

    [Fact]
    public void RunnerJumpsTwiceBeforeLandingAndNeverByHolding()
    {
        Rigidbody body = StartGame().rigidbody;
        Run(2);
        Run(10, ("Jump", 1));
        // Holding Jump for 10 frames jumps only once: 10 minus ten fixed steps of gravity at 9.81.
        Assert.Equal(10 - 10 * 9.81f * Time.fixedDeltaTime, body.velocity.y, 3);
        Run(1);
        Run(1, ("Jump", 1));
        // A fresh press in the air jumps again, with one step of gravity; the third press, two
        // frames later, is ignored, leaving three steps.
        Assert.Equal(10 - 9.81f * Time.fixedDeltaTime, body.velocity.y, 3);
        Run(1);
        Run(1, ("Jump", 1));
        Assert.Equal(10 - 3 * 9.81f * Time.fixedDeltaTime, body.velocity.y, 3);
        Run(150);
        Run(1, ("Jump", 1));
        // After 150 frames back on the ground, a press jumps again.
        Assert.Equal(10 - 9.81f * Time.fixedDeltaTime, body.velocity.y, 3);
    }

    [Fact]
    public void WallRestoresTheJumpsAndTheNextJumpPushesAwayFromIt()
    {
        Rigidbody body = StartGame().rigidbody;
        Run(44, ("Horizontal", 1));
        // The runner reaches the wall and spends both jumps; after 16 more frames against it, a
        // third jump must succeed and push back along z at -5.
        Run(1, ("Horizontal", 1), ("Jump", 1));
        Run(1, ("Horizontal", 1));
        Run(1, ("Horizontal", 1), ("Jump", 1));
        Run(16, ("Horizontal", 1));
        Run(1, ("Jump", 1));
        Assert.Equal(10 - 9.81f * Time.fixedDeltaTime, body.velocity.y, 3);
        Assert.Equal(-5, body.velocity.z, 3);
    }

    [Fact]
    public void FallingBelowMinus80EndsTheRun()
    {
        GameObject player = StartGame();
        Run(1);
        player.transform.position = new Vector3(0, -81, 4);
        // The camera is moved along with the player, so only the fall can end the run.
        Camera.main.transform.position = new Vector3(25, -81, 4);
        Run(1);
        Assert.True(GameObject.FindWithTag("gui_game_over").GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void GameOverButtonsAreIgnoredWhileTheScreenIsHidden()
    {
        GameObject player = StartGame();
        // Fire2 and then Jump before any game over must neither reload the level nor destroy the
        // player.
        Run(1, ("Fire2", 1));
        Run(1, ("Jump", 1));
        Assert.True(player);
        Assert.Equal("Jump_TestScene", Application.loadedLevelName);
    }

    [Fact]
    public void BuilderStaysInViewTurnsOncePerQuarterSecondAndBuildsOnlyWhenPlaceable()
    {
        StartGame();
        Run(2);
        GameObject block = Cursor();
        blockBehaviour behaviour = block.GetComponent<blockBehaviour>();
        Quaternion rotation = block.transform.rotation;
        // 20 frames of rotation input are expected to turn the block only a quarter turn: its up
        // must lie along the old x axis.
        Run(20, ("Horizontal Rotation Builder", 1));
        Assert.True(Vector3.Dot(block.transform.rotation * Vector3.up, rotation * new Vector3(1, 0, 0)) > 0.999f);

        Run(10, ("Vertical Builder", 1), ("Horizontal Builder", 1));
        // Moved up and right into a spot where it cannot go, the block's green drops to 0.2 and
        // Build is refused.
        Assert.Equal(0.2f, block.renderer.material.color.g);
        Run(1, ("Build", -1));
        Assert.False(behaviour.placed);
        Run(16, ("Vertical Builder", -1));
        Run(4);
        Assert.False(behaviour.isPlaceable);
        // Four idle frames after moving back down leave it unplaceable; the fifth makes it
        // placeable.
        Run(1);
        Assert.True(behaviour.isPlaceable);
        Run(80);
        Run(1, ("Build", -1));
        Assert.True(behaviour.placed);

        Run(20);
        block = Cursor();
        Run(200, ("Vertical Builder", 1));
        // Holding up for 200 frames must stop the new block at the bottom edge of the view, within
        // 0.01 of y 0.
        Assert.InRange(Camera.main.WorldToViewportPoint(block.transform.position).y, -0.01f, 0.01f);
    }

    [Fact]
    public void ChunksBehindThePlayerAndOutOfViewGoWithTheirDynamicObjects()
    {
        GameObject player = StartGame();
        Run(2);
        Transform level = GameObject.Find("LevelRoot").transform;
        Transform[] chunks = level.Cast<Transform>().ToArray();
        GameObject coin = new GameObject("Coin");
        GameMain.getInstance().AppendDynamicObject(coin);
        player.transform.position = new Vector3(0, 0.5f, 25);
        GameObject shell = new GameObject("Shell");
        GameMain.getInstance().AppendDynamicObject(shell);
        // An appended object joins the chunk the player is over: at z 25 that is the second chunk,
        // which starts at z 20.
        Assert.Same(chunks[1], shell.transform.parent);
        player.transform.position = new Vector3(0, 0.5f, 45);
        Run(1);
        // At z 45 the first chunk is behind the player yet still in view, so it stays.
        Assert.True(chunks[0].gameObject);
        Camera.main.transform.position = new Vector3(25, 0.5f, 80);
        Run(1);
        // With the camera at z 80, both chunks behind it go along with the objects appended to
        // them, and LevelRoot ends with 5 chunks.
        Assert.False(chunks[0].gameObject);
        Assert.False(chunks[1].gameObject);
        Assert.False(coin);
        Assert.False(shell);
        Assert.True(chunks[2].gameObject);
        Assert.Equal(5, level.Cast<Transform>().Count());
    }
}
