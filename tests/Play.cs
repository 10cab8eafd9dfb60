using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's levels as the example does: load, hold inputs, step frames.
/// </summary>
static class Play
{
    static Play()
    {
        Scenes.Register();
    }

    public static void Load(string level)
    {
        Host.quit = false;
        Host.input.Clear();
        Application.LoadLevel(level);
        Host.Step();
    }

    /// <summary>
    /// Starts the game from the menu's first entry; its objects are made but have not run yet.
    /// </summary>
    public static GameObject StartGame()
    {
        Load("menu");
        Run(1, ("Jump", 1));
        return GameObject.FindWithTag("Player");
    }

    public static void Run(int frames, params (string name, float value)[] inputs)
    {
        Host.input.Clear();
        foreach ((string name, float value) in inputs)
        {
            Host.input[name] = value;
        }
        for (int i = 0; i < frames; i++)
        {
            Host.Step();
        }
    }

    /// <summary>
    /// The builder's current block: the newest one.
    /// </summary>
    public static GameObject Cursor()
    {
        return Host.objects.Last(go => go.name.EndsWith("Block(Clone)"));
    }
}
