/*
 * Drives the harvest flow the way a player would, on the fixture's shared game, which is reset to
 * a first start before each test: a tap on a field, bush, stone or chest opens its window or pays
 * its reward, and the window's first tool or seed cell is dragged across entities by screen point.
 * Tap and DragCell each advance one frame, so the game handles the input before the asserts read
 * entities, item counts or the screen dump. Several tests restart the game midway to check that a
 * change survives the save made on quit.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class HarvestTests
{
    const int Gems = 2, Wheat = 4, Seeds = 70, Axe = 71, Pickaxe = 72;
    const int Field1 = 70, Field2 = 71, Field3 = 72, Bush = 73, Stone = 74, Chest = 75;
    readonly GameFixture game;

    public HarvestTests(GameFixture _game)
    {
        game = _game;
        // xUnit makes a new instance for each test, so every test begins from a first start with
        // the tutorial stopped.
        game.FreshStart();
    }

    static T Entity<T>(int _id) where T : EntityBase
    {
        // A missing id yields null, which the Null asserts rely on; a cast to the wrong entity
        // type throws.
        return (T)Player.Current.Entities.GetEntityByID((ushort)_id);
    }

    static Vector2 PointOf(int _id)
    {
        return GameCamera.CameraActive.WorldToScreenPoint(Entity<EntityBase>(_id).ViewObjectPosition);
    }

    static void Tap(int _id)
    {
        var point = PointOf(_id);
        GameHost.Tap(point.x, point.y);
        EngineLoop.Frame(GameHost.FrameTime);
    }

    /// <summary>Drags the open feed window's first cell over the entities</summary>
    static void DragCell<T>(params int[] _over) where T : UIFeedBase
    {
        var cell = Ui.Window<T>().GetComponentInChildren<ReceipeItem>();
        GameHost.Drag(GameHost.PathOf(cell.transform), _over.Select(PointOf).ToArray());
        EngineLoop.Frame(GameHost.FrameTime);
    }

    [Fact]
    public void SeedDraggedOverFieldsSowsThoseItPaysForAndTheirCropIsHarvestedWhenReady()
    {
        Tap(Field1);
        Assert.True(Ui.Window<UIPlantsInterface>().IsOpened);

        // There are seeds for two fields only: Field1 and Field2 are sown, the seed count drops to
        // 0 and Field3 stays dead.
        DragCell<UIPlantsInterface>(Field1, Field2, Field3);
        Assert.False(Ui.Window<UIPlantsInterface>().IsOpened);
        Assert.Equal(0, Ui.Items.ItemCount(Seeds));
        Assert.False(Entity<EntityPlant>(Field1).IsDead);
        Assert.False(Entity<EntityPlant>(Field2).IsDead);
        Assert.True(Entity<EntityPlant>(Field3).IsDead);

        Tap(Field2);
        Assert.True(Ui.Window<UIProgressInterface>().IsOpened);
        Assert.Contains("titleText: \"Field\"", GameHost.Screen());
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(Ui.Window<UIProgressInterface>(), "closeButton")));

        int wheat = Ui.Items.ItemCount(Wheat);
        // 121 seconds of game time let the crops ripen; the two harvested fields together add 4
        // wheat.
        EngineLoop.Run(121f);
        Tap(Field1);
        Tap(Field2);
        Assert.Equal(wheat + 4, Ui.Items.ItemCount(Wheat));
        Assert.True(Entity<EntityPlant>(Field1).IsDead);
        Assert.False(GUIManager.Instance.AnyWindowsOpened());
    }

    [Fact]
    public void AxeDraggedOverTheBushTakesALifeAtEachDragAndTheLastRemovesItForGood()
    {
        Tap(Bush);
        DragCell<UIGarbageInterface>(Bush);
        // The first drag takes one life, leaving 1, and spends one axe, bringing the count from 3
        // to 2.
        Assert.Equal(1, Entity<EntityGarbage>(Bush).Lives);
        Assert.Equal(2, Ui.Items.ItemCount(Axe));

        game.Restart();
        Assert.Equal(1, Entity<EntityGarbage>(Bush).Lives);
        Tap(Bush);
        DragCell<UIGarbageInterface>(Bush);
        Assert.Null(Entity<EntityBase>(Bush));
        Assert.Equal(1, Ui.Items.ItemCount(Axe));
        Assert.DoesNotContain("bush", GameHost.Screen());

        game.Restart();
        Assert.Null(Entity<EntityBase>(Bush));
    }

    [Fact]
    public void TappedClickerPaysItsRewardOnce()
    {
        long coins = Ui.Items.Coins.Count;
        Assert.Contains(" PRODUCE", GameHost.Screen().Split('\n').First(l => l.Contains(" chest ")));
        Tap(Chest);
        Assert.Equal(coins + 30, Ui.Items.Coins.Count);
        // The chest entity is gone after its first tap, so this tap goes to its default position
        // instead and pays nothing.
        var point = GameCamera.CameraActive.WorldToScreenPoint(EntitiesController.GetDefaultPosition(Chest).Value);
        GameHost.Tap(point.x, point.y);
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.Equal(coins + 30, Ui.Items.Coins.Count);

        game.Restart();
        Assert.Null(Entity<EntityBase>(Chest));
    }

    [Fact]
    public void TheWrongToolDoesNothingAndAToolTheDragCannotPayForIsDeclined()
    {
        Tap(Bush);
        // The bush's window offers the axe, which the stone doesn't take: the window stays open,
        // and lives and axes are unchanged.
        DragCell<UIGarbageInterface>(Stone);
        Assert.True(Ui.Window<UIGarbageInterface>().IsOpened);
        Assert.Equal(1, Entity<EntityGarbage>(Stone).Lives);
        Assert.Equal(3, Ui.Items.ItemCount(Axe));

        // A tap in a screen corner closes the window.
        GameHost.Tap(10f, 10f);
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.False(Ui.Window<UIGarbageInterface>().IsOpened);
        Tap(Stone);
        // No pickaxe is owned, so the drag is declined and the window closes with the stone
        // untouched.
        DragCell<UIGarbageInterface>(Stone);
        Assert.Equal(1, Entity<EntityGarbage>(Stone).Lives);
        Assert.Equal(0, Ui.Items.ItemCount(Pickaxe));
        Assert.False(Ui.Window<UIGarbageInterface>().IsOpened);
    }

    [Fact]
    public void TheFieldWindowDragTakesTheTappedFieldFirstAndSowsOnlyDeadFields()
    {
        Tap(Field1);
        // The drag passes over Field2 first, yet only the tapped Field1 is sown; Field2 stays dead
        // and one seed is left.
        DragCell<UIPlantsInterface>(Field2, Field1);
        Assert.True(Entity<EntityPlant>(Field2).IsDead);
        Assert.False(Entity<EntityPlant>(Field1).IsDead);
        Assert.Equal(1, Ui.Items.ItemCount(Seeds));

        // Collecting a field that is still growing returns false and spends no seed.
        Assert.False(Entity<EntityPlant>(Field1).Collect());
        Assert.Equal(1, Ui.Items.ItemCount(Seeds));
    }

    [Fact]
    public void SpeedUpPaysGemsAndTheProgressWindowClosesWhenTheCropIsReady()
    {
        Tap(Field1);
        DragCell<UIPlantsInterface>(Field1);
        Tap(Field1);
        var window = Ui.Window<UIProgressInterface>();
        Assert.True(window.IsOpened);
        long gems = Ui.Items.Gems.Count;

        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(window, "speedUpButton")));
        EngineLoop.Frame(GameHost.FrameTime);
        // The speed-up costs 2 gems; once the crop is ready the window refuses to open again for
        // that field.
        Assert.Equal(gems - 2, Ui.Items.Gems.Count);
        Assert.False(window.IsOpened);
        Assert.False(window.Open(Entity<EntityBase>(Field1)));
    }

    [Fact]
    public void TheLastHitsAnimationKeepsTheViewUntilItEnds()
    {
        var animations = new GameObject("Animations").AddComponent<EntityCollectableAnimations>();
        // An animation tied to the axe item makes the bush's last hit play an animation that keeps
        // the view alive.
        animations.Animations = new[] { new EntityCollectableAnimations.ItemAnimation { Data = ItemDatabase.instance[Axe], Prefab = new GameObject("Chop") } };
        var bush = Entity<EntityGarbage>(Bush);
        var view = bush.ViewGameObject;
        // The bush has two lives, so two collects remove it from the entity list at once.
        bush.Collect();
        bush.Collect();
        EngineLoop.Frame(GameHost.FrameTime);
        Assert.Null(Entity<EntityBase>(Bush));
        Assert.True(view != null);

        EngineLoop.Run(6f);
        Assert.True(view == null);
        // Removed here because the fixture's game is shared by every test in the collection.
        Object.Destroy(animations.gameObject);
    }
}
