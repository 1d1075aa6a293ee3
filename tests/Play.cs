using System;
using System.IO;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh through the host, with its own save folder, and reads what the
/// game printed.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string save = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected Host host;

    protected Play()
    {
        Console.SetOut(output);
        Monetization.unready.Clear();
        Monetization.nextResult = ShowResult.Finished;
        host = new Host(save);
    }

    protected string Printed
    {
        get { return output.ToString(); }
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Run(command);
        }
    }

    /// <summary>Quits and starts the game again with the same save folder.</summary>
    protected void Restart()
    {
        host.Run("quit");
        host = new Host(save);
    }

    /// <summary>Opens the campaign and starts the level of the given entry fresh.</summary>
    protected void StartLevel(int entry = 1)
    {
        Run("tap Campaign", "tap Entry#" + entry, "tap Play");
    }

    protected static T Get<T>(string name) where T : Component
    {
        return Host.Find<T>(name);
    }

    protected static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    protected static string Sprite(string name)
    {
        return Get<Image>(name).sprite.name;
    }

    /// <summary>Whether an active UI element of that name is on the screen.</summary>
    protected static bool Shown(string name)
    {
        return Array.Exists(UnityEngine.Object.FindObjectsOfType<RectTransform>(), t => t.name == name);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float within = 0.05f)
    {
        Assert.True((expected - actual).magnitude < within, "expected " + expected + " got " + actual);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        if (Directory.Exists(save))
        {
            Directory.Delete(save, true);
        }
    }
}
