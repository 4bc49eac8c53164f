using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the engine is reset with PlayerPrefs in memory, the log is captured and the
/// cohort is cleared; scenes are the example's, played through its commands.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();

    protected SceneTest()
    {
        EngineHost.Log = Log.Add;
        Environment.SetEnvironmentVariable("PLAYER_COHORT", null);
    }

    /// <summary>Starts a scene with these PlayerPrefs ints set first, e.g. ("Golds", 500).</summary>
    protected static void Start(string scene, params (string key, int value)[] prefs) =>
        Commands.Start(scene, null, () => { foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value); });

    protected static T Find<T>(string name = null) where T : Component =>
        EngineHost.GameObjects.Where(g => g.activeInHierarchy && (name == null || g.name == name))
            .Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>The text of the active Text or TextMeshPro object of that name, or null.</summary>
    protected static string Text(string name) =>
        Find<UnityEngine.UI.Text>(name)?.text ?? Find<TMPro.TMP_Text>(name)?.text;

    protected static bool Visible(string name) => EngineHost.GameObjects.Any(g => g.name == name && g.activeInHierarchy);

    public void Dispose()
    {
        EngineHost.Log = Console.WriteLine;
        Environment.SetEnvironmentVariable("PLAYER_COHORT", null);
    }
}
