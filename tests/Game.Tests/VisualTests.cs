/*
 * Checks timed visuals by running the fixture's game loop: the pop-in and hop of an entity view,
 * BatchShower and BatchReplacer reveals, the ocean's scroll and foam, and the sleigh's drive
 * ending. Each test asserts on state after a stretch of game time, so the durations passed to
 * EngineLoop are chosen to pass the effect's own timing.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class VisualTests
{
    public VisualTests(GameFixture _game)
    {
        _game.FreshStart();
    }

    [Fact]
    public void TheChickenPopsInToItsBaseScaleThenHopsAndLandsInItsPlace()
    {
        var chicken = Map.instance.transform.Find("chicken_50").GetComponent<EntityView>().Entity;
        // Destroying and recreating the view restarts its pop-in from the start.
        chicken.ViewObjectDestroy();
        chicken.ViewObjectCreate();
        var body = chicken.ViewObject.GetComponent<AnimJumping>().TransformTarget;
        var sprite = body.GetComponentInChildren<Billboard>().transform;
        var place = body.localPosition;
        // The sprite starts at a fifth of its size in x and y and grows to full size within 0.35
        // seconds, facing the camera.
        Assert.Equal(new Vector3(0.2f, 0.2f, 1f), sprite.localScale);
        EngineLoop.Run(0.35f);
        Assert.Equal(Vector3.one, sprite.localScale);
        Assert.Equal(GameCamera.CameraActive.transform.rotation, sprite.rotation);

        // Up to 100 frames at 30 fps, about 3.3 seconds, to catch the hop reaching 0.7 high.
        for (int i = 0; i < 100 && body.localPosition.y < 0.7f; i++)
            EngineLoop.Frame(1f / 30f);
        Assert.True(body.localPosition.y >= 0.7f);
        // After 1.2 seconds more the body is back in its place at full scale.
        EngineLoop.Run(1.2f);
        Assert.Equal(place, body.localPosition);
        Assert.Equal(Vector3.one, body.localScale);
    }

    [Fact]
    public void ABatchShowerShowsItsObjectsBatchByBatchThenFinishes()
    {
        var root = new GameObject("Batch");
        // The root starts inactive so the targets, set before it wakes, are there when it does.
        root.SetActive(false);
        var shower = root.AddComponent<BatchShower>();
        shower.Targets = Enumerable.Range(0, 7).Select(i => new GameObject("part" + i)).ToArray();
        foreach (var target in shower.Targets)
            target.transform.SetParent(root.transform);
        BatchShower finished = null;
        shower.OnFinish = s => finished = s;
        root.SetActive(true);
        // Waking the root hides every target until Show.
        Assert.DoesNotContain(shower.Targets, t => t.activeSelf);

        shower.Show();
        // Show turns on 5 of the 7 at once without finishing; the other 2 follow within 0.35
        // seconds, then OnFinish gets the shower.
        Assert.Equal(5, shower.Targets.Count(t => t.activeSelf));
        Assert.Null(finished);
        EngineLoop.Run(0.35f);
        Assert.All(shower.Targets, t => Assert.True(t.activeSelf));
        Assert.All(shower.Targets, t => Assert.Equal(Vector3.one, t.transform.localScale));
        Assert.Same(shower, finished);
    }

    [Fact]
    public void TheOceanScrollsAndItsFoamFollowsTheWaveOnlyWhileInView()
    {
        var ocean = Object.FindObjectOfType<OceanLayer>();
        var foam = Object.FindObjectOfType<Foam>();
        var offset = ocean.GetComponent<Renderer>().material.mainTextureOffset;
        float y = foam.transform.localPosition.y;
        EngineLoop.Run(1f);
        // Over one second the texture offset's x moves by waveSpeed.x, checked to 3 decimals.
        Assert.Equal(offset.x + ocean.waveSpeed.x, ocean.GetComponent<Renderer>().material.mainTextureOffset.x, 3);
        Assert.NotEqual(y, foam.transform.localPosition.y);
        // The foam's alpha stays within 0 to 0.6.
        Assert.InRange(foam.sprite.color.a, 0f, 0.6f);

        // With the camera moved far off, the foam stops following the wave.
        GameCamera.instance.Show(new Vector3(100f, 0f, 100f));
        y = foam.transform.localPosition.y;
        EngineLoop.Run(1f);
        Assert.Equal(y, foam.transform.localPosition.y);
    }

    [Fact]
    public void ABatchReplacerShowsATargetPartThatReplacesNoSourcePart()
    {
        var root = new GameObject("Replace");
        root.SetActive(false);
        var replacer = root.AddComponent<BatchReplacer>();
        replacer.Source = new GameObject("Source").transform;
        replacer.Target = new GameObject("Target").transform;
        replacer.Source.SetParent(root.transform);
        replacer.Target.SetParent(root.transform);
        var part = new GameObject("part");
        part.transform.SetParent(replacer.Target);
        // OnValidate is private and normally run by the Unity editor, so it is invoked by
        // reflection to let the replacer take in its Source and Target before the root wakes.
        typeof(BatchReplacer).GetMethod("OnValidate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(replacer, null);
        root.SetActive(true);
        // A Target part with no Source counterpart starts hidden, and Show turns it on at full
        // scale.
        Assert.False(part.activeSelf);

        replacer.Show();
        EngineLoop.Run(0.5f);
        Assert.True(part.activeSelf);
        Assert.Equal(Vector3.one, part.transform.localScale);
    }

    [Fact]
    public void AWigglingSleighStillEndsItsDrive()
    {
        var sleigh = Player.Current.Entities.GetEntity<EntitySleds>().Vehicle;
        sleigh.Go(true);
        EngineLoop.Run(1.5f);
        // Wiggling starts partway through the drive, and after 20 seconds the private drive
        // coroutine field is null, so the drive ended.
        sleigh.ToggleWiggle(true);
        EngineLoop.Run(20f);
        Assert.Null(Ui.Field<Coroutine>(sleigh, "drive"));
    }
}
