using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

// Each test plays in the host player's own scene, with saves in a folder of its own; Start again is a restart.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new GUID folder per test instance keeps saves from leaking between tests. Dispose deletes
    /// it.
    /// </summary>
    protected readonly string Saves = Path.Combine(Path.GetTempPath(), "seq9-tests", Guid.NewGuid().ToString("N"));
    protected HostPlayer Player;

    protected GameTest()
    {
        Application.persistentDataPath = Saves;
        // Reset on entry and again in Dispose, so ad state never carries over from one test to the
        // next.
        Advertisement.Reset();
    }

    protected string Start(bool bench = false)
    {
        Player = new HostPlayer(bench);
        return Player.StartOutput;
    }

    protected string Run(params string[] commands) => string.Concat(commands.Select(Player.Run));

    public void Dispose()
    {
        Advertisement.Reset();
        if (Directory.Exists(Saves)) Directory.Delete(Saves, true);
    }
}
