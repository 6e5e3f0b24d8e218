using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Game")]
public class StartTests
{
    readonly GameFixture game;

    public StartTests(GameFixture _game)
    {
        game = _game;
        game.Restart();
    }

    [Fact]
    public void SceneAddLoaderAsksForItsSceneAfterWaitTime()
    {
        var loader = Object.FindObjectOfType<SceneAddLoader>();
        SceneManager.Requested.Clear();
        EngineLoop.Run(loader.WaitTime * 0.5f);
        Assert.Empty(SceneManager.Requested);
        EngineLoop.Run(loader.WaitTime);
        Assert.Equal(new[] { "main_additive" }, SceneManager.Requested);
    }
}
