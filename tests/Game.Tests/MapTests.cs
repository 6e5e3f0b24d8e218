/*
 * Exercises map input and placement: starting entities at their default positions and in the
 * screen dump, dragging and dropping buildings, tap handling through a map object's select
 * callbacks, click priorities and camera tap restrictions, and what a restart keeps. Drag goes
 * through the midpoint to the target screen point and then runs one frame, so the drop is handled
 * before the position is read. Handlers are added to live entities or static camera events during
 * a test, and the static ones are removed before asserting.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class MapTests
{
    const int Townhall = 1, House = 2, OtherHouse = 3;
    readonly GameFixture game;

    public MapTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    static EntityBase Entity(int _id)
    {
        return Player.Current.Entities.GetEntityByID((ushort)_id);
    }

    static Vector3 PointOf(Vector3 _world)
    {
        return GameCamera.CameraActive.WorldToScreenPoint(_world);
    }

    static void Drag(EntityBase _entity, Vector3 _to)
    {
        var from = PointOf(_entity.ViewObjectPosition);
        var to = PointOf(_to);
        // The extra midpoint makes the path a real move rather than a jump to the target.
        GameHost.Drag(GameHost.PathOf(_entity.ViewObjectTransform), new Vector2[] { (from + to) * 0.5f, to });
        EngineLoop.Frame(GameHost.FrameTime);
    }

    [Fact]
    public void ANewIslandShowsItsStartingEntitiesAndKeepsAMovedBuildingOverARestart()
    {
        var screen = GameHost.Screen();
        foreach (JsonObject start in EntitiesController.Defaults)
        {
            var entity = Entity(JSONHelper.Get(start, "eID", 0));
            // NPCs are skipped, since their positions aren't checked against the defaults.
            if (entity is EntityNPC)
                continue;
            var position = new Vector3(JSONHelper.Get(start, "x", 0f), 0f, JSONHelper.Get(start, "z", 0f));
            Assert.Equal(position, entity.ViewObjectPosition);
            var point = PointOf(position);
            // Each entity's dump line holds its view object name, data name and screen point
            // rounded to whole pixels.
            Assert.Contains(entity.ViewGameObject.name + " " + entity.EntityData.name + " " + Mathf.RoundToInt(point.x) + " " + Mathf.RoundToInt(point.y), screen);
        }

        var moved = Entity(House).ViewObjectPosition + new Vector3(3f, 0f, 0f);
        Drag(Entity(House), moved);
        Assert.Equal(moved, Entity(House).ViewObjectPosition);

        game.Restart();
        Assert.Equal(moved, Entity(House).ViewObjectPosition);
        // The house that wasn't moved is still at its default position after the restart.
        Assert.Equal(EntitiesController.GetDefaultPosition(OtherHouse), Entity(OtherHouse).ViewObjectPosition);
    }

    [Fact]
    public void ATapRunsTheTappedEntitysTapPathAndATapOnEmptyGroundIsAnEmptyClick()
    {
        int selected = 0, empty = 0;
        Entity(House).GetData<ComponentMapObjectData>().OnSelectSecond += _b => selected++;
        Action onEmpty = () => empty++;
        GameCamera.OnEmptyClick += onEmpty;

        Ui.Tap(Entity(House).ViewObjectPosition);
        Ui.Tap(new Vector3(3f, 0f, 3f));
        // Unsubscribed before the asserts, since the camera event is static and would outlive the
        // test.
        GameCamera.OnEmptyClick -= onEmpty;

        Assert.Equal(1, selected);
        Assert.Equal(1, empty);
    }

    [Fact]
    public void AHandlerThatDoesTheTapsWorkEndsItAndAnUnclickableEntityTakesNoTap()
    {
        var map = Entity(House).GetData<ComponentMapObjectData>();
        var steps = new List<string>();
        // The first handler returns true once it has run twice; true ends the tap there, so the
        // second handler is skipped.
        map.OnSelectFirst += _b => { steps.Add("first"); return steps.Count > 1; };
        map.OnSelectSecond += _b => steps.Add("second");

        Ui.Tap(Entity(House).ViewObjectPosition);
        Ui.Tap(Entity(House).ViewObjectPosition);
        // First tap: steps is 1, so false and the second handler runs; second tap: steps is 3, so
        // true and it stops.
        Assert.Equal(new[] { "first", "second", "first" }, steps);

        // Two owners set clickability: false at 5 and true at 1; no step is added, so the false at
        // 5 decides.
        map.IsClickableSet(this, false, 5);
        map.IsClickableSet(game, true, 1);
        Ui.Tap(Entity(House).ViewObjectPosition);
        Assert.Equal(3, steps.Count);
        map.IsClickableReset(this);
        Ui.Tap(Entity(House).ViewObjectPosition);
        // With only the true at 1 left, the tap runs the first handler, which returns true, so
        // steps becomes 4.
        Assert.Equal(4, steps.Count);
    }

    [Fact]
    public void ABuildingDroppedOnAnotherGoesBackAndAStaticOneIsNotDragged()
    {
        var start = Entity(House).ViewObjectPosition;
        Drag(Entity(House), Entity(OtherHouse).ViewObjectPosition);
        Assert.Equal(start, Entity(House).ViewObjectPosition);

        var townhall = Entity(Townhall).ViewObjectPosition;
        // The town hall doesn't move when dragged 4 units along z.
        Drag(Entity(Townhall), townhall + new Vector3(0f, 0f, 4f));
        Assert.Equal(townhall, Entity(Townhall).ViewObjectPosition);
    }

    [Fact]
    public void WhileTapsAreAllowedOnlyForTargetsOtherEntitiesTakeNone()
    {
        int house = 0, other = 0;
        Entity(House).GetData<ComponentMapObjectData>().OnSelectSecond += _b => house++;
        Entity(OtherHouse).GetData<ComponentMapObjectData>().OnSelectSecond += _b => other++;

        // Only House may take taps while this restriction is set; Disallow lifts it for this
        // owner.
        GameCamera.Allow(this, GameCamera.Restrictions.None, new List<EntityBase> { Entity(House) }, null);
        Ui.Tap(Entity(OtherHouse).ViewObjectPosition);
        Ui.Tap(Entity(House).ViewObjectPosition);
        GameCamera.Disallow(this);
        Ui.Tap(Entity(OtherHouse).ViewObjectPosition);

        Assert.Equal(1, house);
        Assert.Equal(1, other);
    }

    [Fact]
    public void AGoneStartingEntityStaysGoneAndANewOneComesBackAfterARestart()
    {
        var tree = DataManager.entities.GetByName("tree") as EntityData;
        var planted = EntityBase.Create(tree, new Vector3(3f, 0f, 3f));
        // A starting entity is destroyed and a new tree is created at (3, 0, 3).
        Entity(OtherHouse).Destroy();

        game.Restart();
        Assert.Null(Entity(OtherHouse));
        // The tree is found again after the restart by its ID, with the same data and position.
        var back = Entity(planted.ID);
        Assert.Equal(tree, back.EntityData);
        Assert.Equal(new Vector3(3f, 0f, 3f), back.ViewObjectPosition);
    }
}
