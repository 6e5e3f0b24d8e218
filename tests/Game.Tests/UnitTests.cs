/*
 * Walks the scene's YardUnit frame by frame through the fixture's game loop, checking its route,
 * its stop event, a walled-in target and a pause on tap. The constructor counts OnStop calls in
 * stops, which tests reset before the move they check.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class UnitTests
{
    readonly YardUnit dog;
    int stops;

    public UnitTests(GameFixture _game)
    {
        _game.FreshStart();
        dog = Object.FindObjectOfType<YardUnit>();
        dog.OnStop += u => stops++;
    }

    // Runs frames until the time has passed, keeping where the unit stood in each.
    List<Vector3> Walk(float _seconds)
    {
        var steps = new List<Vector3>();
        // Game time, not a frame count, bounds the loop, so the number of steps depends on
        // GameHost.FrameTime; the last step is where the unit ends.
        for (float end = Time.time + _seconds; Time.time < end;)
        {
            EngineLoop.Frame(GameHost.FrameTime);
            steps.Add(dog.transform.position);
        }
        return steps;
    }

    [Fact]
    public void TheYardUnitWalksFromTheStartAndGoesRoundTheTownhallToItsTarget()
    {
        var start = dog.transform.position;
        // The unit is already walking at the start, so it has moved after 3 seconds.
        Assert.NotEqual(start, Walk(3f)[^1]);

        var target = new Vector3(0f, 0f, -2f);
        stops = 0;
        Assert.True(dog.Move(target));
        var steps = Walk(40f);
        Assert.True((target - steps[^1]).magnitude < 0.05f);
        Assert.Equal(1, stops);
        // No step falls inside the square of half-width 1.5 around the origin, so the path goes
        // round it.
        Assert.DoesNotContain(steps, p => Mathf.Abs(p.x) < 1.5f && Mathf.Abs(p.z) < 1.5f);
    }

    [Fact]
    public void AUnitStaysWhereItIsWhenItsTargetIsWalledIn()
    {
        var tree = EntityDatabase.instance[3];
        // Four trees one unit off on each side of (0, 0, 10) close in the target.
        foreach (var around in new[] { new Vector3(1f, 0f, 10f), new Vector3(-1f, 0f, 10f), new Vector3(0f, 0f, 11f), new Vector3(0f, 0f, 9f) })
            EntityBase.Create(tree, around).ViewObjectCreate();
        var place = dog.transform.position;
        stops = 0;
        dog.Move(new Vector3(0f, 0f, 10f));
        Walk(3f);
        Assert.Equal(place, dog.transform.position);
        // With the target unreachable, the unit neither moves nor reports a stop.
        Assert.Equal(0, stops);
    }

    [Fact]
    public void ATapOnAWalkingUnitStopsItForTwoSeconds()
    {
        dog.Move(new Vector3(0f, 0f, 2f));
        Walk(2f);
        Ui.Tap(dog.transform.position);
        var paused = dog.transform.position;
        Assert.True(dog.IsPaused);
        // Paused, 1.8 seconds later it still stands; 0.5 seconds more, past the two seconds, it
        // walks again.
        Assert.Equal(paused, Walk(1.8f)[^1]);
        Assert.NotEqual(paused, Walk(0.5f)[^1]);
    }
}
