// Test helper: a player on a fresh device (its own PlayerPrefs file), its output captured.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    public readonly StringWriter Out = new StringWriter();
    public readonly Player Player;
    readonly string prefs = Path.GetTempFileName();

    /// <summary>A new device; set PlayerPrefs before <see cref="Start"/> to play a device that has them.</summary>
    public Session()
    {
        File.Delete(prefs);
        UnityEngine.Random.InitState(7);   // the same draws in every run, whatever ran before
        Player = new Player(Out, prefs);
    }

    public Session(string scene) : this() => Start(scene);

    public string Start(string scene) => Capture(() => Player.Start(scene));

    /// <summary>Runs typed commands and returns what they printed.</summary>
    public string Do(params string[] lines) => Capture(() => { foreach (var l in lines) Player.Do(l); });

    string Capture(Action run)
    {
        int from = Out.GetStringBuilder().Length;
        run();
        return Out.ToString().Substring(from);
    }

    public void Dispose()
    {
        Player.Dispose();
        File.Delete(prefs);
    }
}
