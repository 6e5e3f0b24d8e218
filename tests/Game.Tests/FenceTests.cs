/*
 * Exercises house fences through the builder singleton. The tests build a fence round a house, tap
 * a tile to select it, delete it through a bubble and a confirm window, drag a house with its
 * fence, and keep fences over a restart. Tiles are read from the builder's private list by house
 * id and tapped by world position. They are counted against the scene's FenceView objects to catch
 * views left behind. The starting house has a fence from a fresh start; the other house gets one
 * only through Build.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Fences;
using Mimenia.SDK.GUI;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class FenceTests
{
    /// <summary>
    /// House entity ids, used both for the builder and for the entity lookup.
    /// </summary>
    const ushort StartingHouse = 2, OtherHouse = 3;
    readonly GameFixture game;

    public FenceTests(GameFixture _game)
    {
        game = _game;
        game.FreshStart();
    }

    static HouseFenceBuilder Builder
    {
        get { return HouseFenceBuilder.Instance; }
    }

    static List<FenceTile> Tiles(ushort _house)
    {
        // Reads the builder's private fences list and returns every tile of every fence of that
        // house; an empty list means the house has no fence.
        return Ui.Field<List<HouseFence>>(Builder, "fences").Where(f => f.HouseId == _house).SelectMany(f => f.FenceTiles).ToList();
    }

    static void Build(ushort _house)
    {
        // Adds a fence from entity database entry 20 to the given house.
        Builder.AddFence(EntityDatabase.instance[20], _house);
    }

    // A tile that a tap reaches: off the house's box.
    static Vector3 Tile(ushort _house)
    {
        var house = Player.Current.Entities.GetEntityByID(_house).GetData<ComponentMapObjectData>().mapObject.BoundingBox;
        // The first such tile in list order is used, so repeated calls hit the same tile while the
        // fence is unchanged.
        return Tiles(_house).Select(t => t.go.transform.position).First(p => !house.Contains(p));
    }

    // Taps a tile of the house's fence, then its delete bubble, then OK.
    static void Delete(ushort _house)
    {
        Ui.Tap(Tile(_house));
        Ui.Tap(Builder.DeleteButton.transform.position);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(Ui.Window<UIConfirmAction>(), "okButton")));
        // Half a second lets the deletion finish before the caller checks.
        EngineLoop.Run(0.5f);
    }

    static void Drag(EntityBase _house, Vector3 _to)
    {
        // A one-point drag path: the house is picked up and dropped at the screen point of _to.
        GameHost.Drag(GameHost.PathOf(_house.ViewObjectTransform), new Vector2[] { GameCamera.CameraActive.WorldToScreenPoint(_to) });
        EngineLoop.Frame(GameHost.FrameTime);
    }

    [Fact]
    public void AFenceIsBuiltRoundAHouseAndATapOnATileSelectsItForDeletion()
    {
        Build(StartingHouse);
        var house = Player.Current.Entities.GetEntityByID(StartingHouse).GetData<ComponentMapObjectData>().mapObject.BoundingBox;
        var tiles = Tiles(StartingHouse).Select(t => t.go.transform.position).ToList();
        Assert.NotEmpty(tiles);
        // No tile lies inside the house's box on x and z, and the tiles reach past the box on all
        // four sides.
        Assert.DoesNotContain(tiles, p => house.min.x <= p.x && p.x <= house.max.x && house.min.z <= p.z && p.z <= house.max.z);
        Assert.True(tiles.Min(p => p.x) < house.min.x && tiles.Max(p => p.x) > house.max.x && tiles.Min(p => p.z) < house.min.z && tiles.Max(p => p.z) > house.max.z);

        // Tile 3 is any tile; the asserts above show it lies outside the house.
        Ui.Tap(tiles[3]);
        Assert.True(Builder.DeleteButton.gameObject.activeInHierarchy);
        Assert.True(Ui.Field<GameObject>(SelectionHighlight.instance, "frame").activeSelf);
        // The delete bubble appears as its own line in the screen dump.
        Assert.Contains("\n  delete ", GameHost.Screen());

        Ui.Tap(Builder.DeleteButton.transform.position);
        Assert.True(Ui.Window<UIConfirmAction>().IsOpened);
        // Opening the confirm window hides the bubble.
        Assert.False(Builder.DeleteButton.gameObject.activeInHierarchy);
    }

    [Fact]
    public void DeleteRemovesTheTappedFenceOnceAndNothingElse()
    {
        Build(OtherHouse);
        // The starting house is selected first, so the test shows that Delete acts on the fence
        // tapped last.
        Ui.Tap(Tile(StartingHouse));
        Delete(OtherHouse);
        Assert.Empty(Tiles(OtherHouse));
        Assert.False(Builder.FenceExists(OtherHouse));
        Assert.True(Builder.FenceExists(StartingHouse));
        Assert.DoesNotContain(Object.FindObjectsOfType<FenceView>(), v => v.Tile.Fence.HouseId == OtherHouse);
        // The remaining views match the starting fence's tiles one for one, so no view of the
        // deleted fence is left.
        Assert.Equal(Tiles(StartingHouse).Count, Object.FindObjectsOfType<FenceView>().Length);
        Assert.False(Ui.Window<UIConfirmAction>().IsOpened);
    }

    [Fact]
    public void ADraggedHouseTakesItsFenceAlongAndIsNotDroppedOnItsOwnRing()
    {
        var house = Player.Current.Entities.GetEntityByID(StartingHouse);
        var from = house.ViewObjectPosition;
        // One unit to the right would drop the house on its own ring, so it must stay where it
        // was.
        Drag(house, from + Vector3.right);
        Assert.Equal(from, house.ViewObjectPosition);

        Drag(house, from + 3f * Vector3.right);
        Assert.Equal(from + 3f * Vector3.right, house.ViewObjectPosition);
        // After a three-unit move, every tile is within 3.5 on x and z of the house's new
        // position.
        Assert.All(Tiles(StartingHouse), t => Assert.True(Mathf.Abs(t.go.transform.position.x - house.ViewObjectPosition.x) < 3.5f
            && Mathf.Abs(t.go.transform.position.z - house.ViewObjectPosition.z) < 3.5f));
    }

    [Fact]
    public void FencesAreKeptOverARestart()
    {
        Build(OtherHouse);
        // One fence is added and another deleted, so the reload must keep both changes.
        Delete(StartingHouse);
        game.Restart();
        Assert.False(Builder.FenceExists(StartingHouse));
        Assert.True(Builder.FenceExists(OtherHouse));
        Assert.Equal(Tiles(OtherHouse).Count, Object.FindObjectsOfType<FenceView>().Length);
    }

    [Fact]
    public void ATapOnEmptyGroundDeselectsAndCancelKeepsTheFence()
    {
        Ui.Tap(Tile(StartingHouse));
        // (-10, 0, -10) is ground with no fence or house on it.
        Ui.Tap(new Vector3(-10f, 0f, -10f));
        Assert.False(Builder.DeleteButton.gameObject.activeInHierarchy);

        Ui.Tap(Tile(StartingHouse));
        Ui.Tap(Builder.DeleteButton.transform.position);
        Ui.Click(Ui.Field<UnityEngine.UI.Button>(Ui.Window<UIConfirmAction>(), "cancelButton"));
        Assert.True(Builder.FenceExists(StartingHouse));
    }

    [Fact]
    public void TappingATileAgainKeepsOneDeleteAction()
    {
        Ui.Tap(Tile(StartingHouse));
        Ui.Tap(Tile(StartingHouse));
        // A second tap on the same tile must not add another handler to the bubble, or one press
        // would delete twice.
        Assert.Single(Builder.DeleteButton.bubbles[0].GetComponent<BubbleButton>().onClick.GetInvocationList());
    }
}
