using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
///     Starts the game as the host does, in a temporary data folder; the game keeps static singletons, so tests run one at a time.
/// </summary>
public class GameFixture : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Restart();
    }

    public void Restart()
    {
        EngineLoop.Reset();
        GameHost.Start();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(DataDir))
            Directory.Delete(DataDir, true);
    }
}

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
