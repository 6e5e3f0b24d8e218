using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
///     Starts the game as the host does, with the server stand-in and a temporary data folder and the same random numbers
///     each time; the game keeps static singletons, so tests run one at a time.
/// </summary>
public class GameFixture : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    public readonly GameServer.GameServer Server;

    public GameFixture()
    {
        // Set before the server starts, so its data goes under this fixture's own temporary
        // folder, which Dispose deletes.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Server = GameHost.StartServer(ServerDir);
    }

    public string ServerDir
    {
        get { return Path.Combine(DataDir, "server"); }
    }

    /// <summary>Ends the running game (it saves as on quit) and starts it anew; the action runs before the start.</summary>
    public void Restart(Action _beforeStart = null)
    {
        EngineLoop.Quit();
        EngineLoop.Reset();
        if (_beforeStart != null)
            _beforeStart();
        // Seeded right before each start, so every start draws the same random numbers.
        UnityEngine.Random.InitState(1);
        GameHost.Start();
        EngineLoop.Run(0.5f);
    }

    /// <summary>A first start: no PlayerPrefs and nothing on the server; the first tutorial, which a new player starts with,
    /// is stopped unless the test plays it.</summary>
    public void FreshStart(bool _tutorial = false)
    {
        // Reset before clearing, so the quit inside Restart has no running game to save back into
        // the emptied server folder.
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
        foreach (var file in Directory.GetFiles(ServerDir))
            File.Delete(file);
        Restart();
        if (!_tutorial)
            UnityEngine.Object.FindObjectOfType<Mimenia.SDK.Tutorial.Tutorial>().Stop();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Server.Stop();
        if (Directory.Exists(DataDir))
            Directory.Delete(DataDir, true);
    }
}

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
