/*
 * Checks that the scene's SceneAddLoader asks for the additive scene once its WaitTime, an
 * absolute game time, has passed, and not before.
 */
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
        game.FreshStart();
    }

    [Fact]
    public void SceneAddLoaderAsksForItsSceneAfterWaitTime()
    {
        var loader = Object.FindObjectOfType<SceneAddLoader>();
        SceneManager.Requested.Clear();
        // Runs until 0.1 s before WaitTime; with WaitTime 3 and the clock at 1 that is 1.9 s, then
        // 0.2 s more crosses it.
        EngineLoop.Run(loader.WaitTime - Time.time - 0.1f);
        Assert.Empty(SceneManager.Requested);
        EngineLoop.Run(0.2f);
        Assert.Equal(new[] { "main_additive" }, SceneManager.Requested);
    }
}
