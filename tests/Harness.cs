using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game's singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds example's scene afresh and drives it with Program's commands, as a script would.
/// </summary>
public static class Game
{
    public static StringWriter Output;

    /// A new start of the game; keepPrefs starts it from the PlayerPrefs of the last one.
    public static void Start(bool keepPrefs = false, int seed = 1)
    {
        Player.Reset();
        if (!keepPrefs)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("sounds_enabled", 1);
            PlayerPrefs.SetInt("music_enabled", 1);
        }
        PlayerPrefs.FilePath = null;
        BillingStore.AnswerPaidForTests(false);
        UnityEngine.Random.InitState(seed);
        Output = new StringWriter();
        Player.Out = Output;
        Scene.Build();
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Assert.True(Program.Execute(c), c);
    }

    /// Starts the game and waits for the menu's buttons to settle.
    public static void ToMenu(bool keepPrefs = false, int seed = 1)
    {
        Start(keepPrefs, seed);
        Do("wait 6");
    }

    /// From the menu: picks the mode and the two countries, and waits for the playground.
    public static void Play(string mode, string yours = null, string opponent = null)
    {
        Do("tap Play", "wait 2", "tap " + mode, "wait 2");
        if (yours != null) Do("tap " + yours);
        Do("tap Next", "wait 1.5");
        if (opponent != null) Do("tap " + opponent);
        Do("tap Next", "wait 2");
    }

    public static GameManager.Scenes Screen { get { return GameManager.Instance.gSceneName; } }
    public static bool Active(string name) { return GameObject.Find(name) != null; }
    public static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
}
