/*
 * Drives production through taps, drags and clicks on the game host: factory windows, recipe drags
 * onto buildings, timers in game time, collecting, storage extension, queue slots, gem speed-ups
 * and farms. Inputs go through GameHost at screen points computed from each entity's view
 * position, and every input is followed by one engine frame so the UI handles it before the
 * asserts. Most checks read either inventory counts or GameHost.Screen(), a text dump of the shown
 * UI matched by path and text. Entities are fetched by ID and cast to the type each test needs,
 * and all tests start from the same fresh state.
 */
using System.Linq;
using System.Reflection;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ProductionTests
{
    const int Coins = 1, Gems = 2, Wheat = 4, Milk = 5, Bread = 6, Pickaxe = 72;
    /// <summary>
    /// Paths into the UI hierarchy; they are concatenated with child names and must match the
    /// spelling of the scene objects.
    /// </summary>
    const string Factory = "GUIManager/UIFactory/", Produce = "GUIManager/UIProduceInterface/", Extend = "GUIManager/UIExtendStorageInterface/";
    const string RecipeCell = "RecieptItems/ReceipeItem0", Slots = Factory + "TaskPanel/SlotItemsList/";
    readonly GameFixture game;

    public ProductionTests(GameFixture _game)
    {
        game = _game;
        _game.FreshStart();
    }

    static T Entity<T>(int _eID) where T : EntityBase
    {
        // The ID is narrowed to ushort for GetEntityByID; the hard cast fails if the entity has
        // another type, and a missing entity comes back as null.
        return (T)Player.Current.Entities.GetEntityByID((ushort)_eID);
    }

    static EntityBusiness Bakery
    {
        get { return Entity<EntityBusiness>(60); }
    }

    static Vector2 PointOf(EntityBase _entity)
    {
        // Maps the entity's world view position to screen pixels through the active game camera,
        // the same space GameHost.Tap and Drag take.
        return GameCamera.CameraActive.WorldToScreenPoint(_entity.ViewObjectPosition);
    }

    static void TapOn(EntityBase _entity)
    {
        GameHost.Tap(PointOf(_entity).x, PointOf(_entity).y);
        EngineLoop.Frame(GameHost.FrameTime);
    }

    /// <summary>A tap on the sea, away from the windows: it closes a feed window</summary>
    static void TapAside()
    {
        GameHost.Tap(100, 100);
        EngineLoop.Frame(GameHost.FrameTime);
    }

    static void DragOver(string _cell, params EntityBase[] _entities)
    {
        // Drags from the named UI cell through each entity's screen point in order, which lets one
        // drag feed or harvest several buildings; on failure the screen dump is the message.
        Assert.True(GameHost.Drag(_cell, _entities.Select(PointOf).ToArray()), GameHost.Screen());
        EngineLoop.Frame(GameHost.FrameTime);
    }

    [Fact]
    public void ARecipeDraggedOntoTheBakeryMakesBreadInGameTimeThatATapCollects()
    {
        TapOn(Bakery);
        Assert.True(Ui.Window<UIFactory>().IsOpened);
        // The recipe takes all 3 starting wheat and starts a one-minute job, shown as 1:00 on the
        // timer.
        DragOver(Factory + RecipeCell, Bakery);
        Assert.Equal(0, Ui.Items.ItemCount(Wheat));
        Assert.Contains("TaskPanel/TimerText: \"1:00\"", GameHost.Screen());

        EngineLoop.Run(60f, 1f);
        Assert.True(Bakery.IsReady());
        // A tap on the sea first closes the factory window, so the tap that follows collects
        // instead of reopening it.
        TapAside();
        Assert.False(Ui.Window<UIFactory>().IsOpened);
        TapOn(Bakery);
        // A tap on a ready factory collects the bread and does not open the window.
        Assert.False(Ui.Window<UIFactory>().IsOpened);
        Assert.Equal(1, Ui.Items.ItemCount(Bread));
        Assert.False(Bakery.IsReady());
    }

    [Fact]
    public void ShortOfWheatASecondJobDoesNotStart()
    {
        TapOn(Bakery);
        DragOver(Factory + RecipeCell, Bakery);
        // The second drag finds no wheat left after the first job, so the queue still holds one
        // job.
        DragOver(Factory + RecipeCell, Bakery);
        Assert.Single(Bakery.jobs.GetJobs());
        Assert.Equal(0, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void AGreyedRecipeDraggedShowsItsComponentsInAHint()
    {
        Ui.Items.RemoveItem(Wheat, 3);
        TapOn(Bakery);
        DragOver(Factory + RecipeCell, Bakery);
        // With all wheat removed the recipe is greyed; dragging it shows a hint with 0 of the 3
        // wheat it needs, and the factory window stays open.
        Assert.Contains("UIReceipeHint/componentsItems/component0/countText: \"0/3\"", GameHost.Screen());
        Assert.True(Ui.Window<UIFactory>().IsOpened);
    }

    [Fact]
    public void TheWorkshopMakesAPickaxeThatATapCollectsAndThatClearsTheStone()
    {
        var workshop = Entity<EntityBase>(103);
        TapOn(workshop);
        DragOver(Factory + RecipeCell, workshop);
        // The workshop job ends within 21 of game time; as with the bakery, a tap aside closes the
        // window before the collecting tap.
        EngineLoop.Run(21f, 1f);
        TapAside();
        TapOn(workshop);
        Assert.Equal(1, Ui.Items.ItemCount(Pickaxe));

        TapOn(Entity<EntityGarbage>(74));
        DragOver("GUIManager/UIGarbageInterface/" + RecipeCell, Entity<EntityGarbage>(74));
        EngineLoop.Run(3f);
        Assert.Equal(0, Ui.Items.ItemCount(Pickaxe));
        // After 3 of game time the pickaxe is used up and the stone entity is gone, so its lookup
        // yields null.
        Assert.Null(Entity<EntityBase>(74));
    }

    [Fact]
    public void TheStorageIsExtendedForItsPriceForGoodAndNotShortOfIt()
    {
        // The starting 100 coins become 50, exactly the price, so the counter reads 50/50 and
        // paying leaves 0.
        Ui.Items.RemoveItem(Coins, 50);
        Assert.True(GameHost.Click("GUIManager/UIMainInterface/storageButton"));
        Assert.True(GameHost.Click("GUIManager/UINewStorage/extendButton"));
        Assert.Contains(Extend + "price/countText: \"50/50\"", GameHost.Screen());
        Assert.True(GameHost.Click(Extend + "okButton"));
        Assert.Equal(0, Ui.Items.Coins.Count);

        UIExtendStorageInterface.Show();
        Assert.True(GameHost.Click(Extend + "okButton"));
        // The reopened window shows capacity out of 60, and the larger size is kept over the
        // restart.
        Assert.Contains(Extend + "capacityText: \"" + Ui.Items.totalCount() + "/60\"", GameHost.Screen());
        game.Restart();
        Assert.Equal(60, Ui.Items.Size);
    }

    [Fact]
    public void AFullDropBlocksANewJob()
    {
        // 9 wheat on top of 3 gives 12; two 3-wheat jobs leave 6, and 120 of game time finishes
        // both, filling the drop with 2 items.
        Ui.Items.AddItem(Wheat, 9);
        TapOn(Bakery);
        DragOver(Factory + RecipeCell, Bakery);
        DragOver(Factory + RecipeCell, Bakery);
        EngineLoop.Run(120f, 1f);
        Assert.Equal(2, Bakery.jobs.GetDrop().Count);
        Assert.Contains("attentionText: \"Collect the goods first\"", GameHost.Screen());

        DragOver(Factory + RecipeCell, Bakery);
        Assert.False(Bakery.jobs.GotJob());
        // With the drop full the third drag starts no job and takes no wheat, so 6 stay.
        Assert.Equal(6, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void SpeedUpPaysGemsAndFinishesTheJob()
    {
        TapOn(Bakery);
        DragOver(Factory + RecipeCell, Bakery);
        Assert.Contains("SpeedUpButton/boostPrice: \"1\"", GameHost.Screen());
        // The boost costs 1 gem: the starting 5 become 4 and the job is done at once, leaving the
        // task panel empty.
        Assert.True(GameHost.Click(Factory + "TaskPanel/SpeedUpButton"));
        Assert.Equal(4, Ui.Items.ItemCount(Gems));
        Assert.True(Bakery.IsReady());
        Assert.Contains("TaskPanel/EmptyText", GameHost.Screen());
    }

    [Fact]
    public void ABoughtSlotIsPaidAndTheNextOneIsOfferedRightAfterTheSlots()
    {
        // 95 added to the starting 5 gives 100; the slot costs 10, leaving 90 and 3 queue slots,
        // and the next slot is offered at 20.
        Ui.Items.AddItem(Gems, 95);
        TapOn(Bakery);
        Assert.True(GameHost.Click(Slots + "TaskItem1/OpenClotButton"));
        Assert.Equal(90, Ui.Items.ItemCount(Gems));
        Assert.Equal(3, Bakery.jobs.GetQueueSlots());
        var screen = GameHost.Screen();
        Assert.Contains(Slots + "TaskItem1/emptyText", screen);
        Assert.Contains(Slots + "TaskItem2/priceText: \"20\"", screen);
    }

    [Fact]
    public void ShortOfGemsASlotOpensTheBankOnItsGemsPage()
    {
        TapOn(Bakery);
        // With only 5 gems the 10-gem slot is not bought and the bank opens on its gems page after
        // one of game time.
        Assert.True(GameHost.Click(Slots + "TaskItem1/OpenClotButton"));
        EngineLoop.Run(1f);
        Assert.True(Ui.Window<UIBank>().IsOpened);
        Assert.Equal(2, Bakery.jobs.GetQueueSlots());
        var screen = GameHost.Screen();
        Assert.Contains("UIBank/titleText: \"Buy gems\"", screen);
        Assert.Contains("BankItem0/amountText: \"50\"", screen);
        Assert.Contains("BankItem1/amountText: \"300\"", screen);

        Assert.True(GameHost.Click("GUIManager/UIBank/CoinsTab"));
        EngineLoop.Run(1f);
        screen = GameHost.Screen();
        Assert.Contains("BankItem0/amountText: \"500\"", screen);
        Assert.DoesNotContain("BankItem1", screen);
    }

    [Fact]
    public void SlotsCostMoreEachUpToTheLastAndNoneIsOfferedAfterIt()
    {
        var queue = Bakery.jobs;
        // SlotPrice reads 0 for the 2 slots held, 10 and 20 for the next two, and 0 for a fifth,
        // where no slot is offered.
        Assert.Equal(new[] { 0, 10, 20, 0 }, new[] { 2, 3, 4, 5 }.Select(queue.SlotPrice));
        Ui.Items.AddItem(Gems, 25);
        // 5 plus 25 gems pays exactly 10 and 20, so the third purchase fails at 4 slots with 0
        // gems.
        Assert.True(queue.SlotPurchase(false));
        Assert.True(queue.SlotPurchase(false));
        Assert.False(queue.SlotPurchase(false));
        Assert.Equal(4, queue.GetQueueSlots());
        Assert.Equal(0, Ui.Items.ItemCount(Gems));
        TapOn(Bakery);
        Assert.DoesNotContain("OpenClotButton", GameHost.Screen());
    }

    [Fact]
    public void FarmsAreFedByOneDragOverThemAndCollectedByAnother()
    {
        var farms = new[] { Entity<EntityFarm>(61), Entity<EntityFarm>(62) };
        TapOn(farms[0]);
        // One drag through both farms feeds each with 1 wheat, leaving 1 of 3, and closes the
        // produce window.
        DragOver(Produce + RecipeCell, farms);
        Assert.False(Ui.Window<UIProduceInterface>().IsOpened);
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
        Assert.All(farms, f => Assert.True(f.IsWorking()));

        EngineLoop.Run(30f, 1f);
        TapOn(farms[1]);
        Assert.Contains(Produce + "harvestImage [drag]", GameHost.Screen());
        // After 30 of game time the harvest image can be dragged; it crosses the farms in reverse
        // order and collects one milk from each.
        DragOver(Produce + "harvestImage", farms.Reverse().ToArray());
        Assert.Equal(2, Ui.Items.ItemCount(Milk));
        Assert.All(farms, f => Assert.True(f.IsIdle()));
    }

    [Fact]
    public void FarmsShortOfWheatArePaidInOneBatchWithGems()
    {
        Ui.Items.RemoveItem(Wheat, 2);
        var farms = new[] { Entity<EntityFarm>(61), Entity<EntityFarm>(62) };
        TapOn(farms[0]);
        // With 1 wheat for two farms, the lacking wheat is bought in one batch for 1 gem, leaving
        // 4 gems and no wheat.
        DragOver(Produce + RecipeCell, farms);
        Assert.All(farms, f => Assert.True(f.IsWorking()));
        Assert.Equal(4, Ui.Items.ItemCount(Gems));
        Assert.Equal(0, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void FarmsShortOfWheatAndGemsAreDeclined()
    {
        Ui.Items.RemoveItem(Wheat, 2);
        Ui.Items.RemoveItem(Gems, 5);
        var farms = new[] { Entity<EntityFarm>(61), Entity<EntityFarm>(62) };
        TapOn(farms[0]);
        DragOver(Produce + RecipeCell, farms);
        // With no gems left, only the first farm, fed with the single wheat, starts; the second
        // stays idle.
        Assert.True(farms[0].IsWorking());
        Assert.True(farms[1].IsIdle());
        Assert.Equal(0, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void AJobThatEndsWhileTheGameIsOffIsDoneAfterARestart()
    {
        TapOn(Bakery);
        DragOver(Factory + RecipeCell, Bakery);
        game.Restart();
        Assert.True(Bakery.IsWorking());

        // the game was off for two minutes: its clock, read from the device's at the start, is that much on
        var start = typeof(Clocks).GetField("startTime", BindingFlags.Static | BindingFlags.NonPublic);
        start.SetValue(null, (long)start.GetValue(null) + 120);
        EngineLoop.Run(1f);
        Assert.True(Bakery.IsReady());
        TapOn(Bakery);
        Assert.Equal(1, Ui.Items.ItemCount(Bread));
    }

    [Fact]
    public void TheFactoryWindowTakesTheJobEventsOfItsFactoryWhileOpenOnly()
    {
        var jobs = Bakery.GetData<ComponentJobQueueData>();
        // Counts handlers on the queue's three job events whose target is a UIFactory, reading
        // each event's delegate field by name.
        int Handlers() => new[] { "OnDropUpdate", "OnProduceBegin", "OnProduceFinish" }.Select(n => Ui.Field<System.Delegate>(jobs, n))
            .Sum(d => d == null ? 0 : d.GetInvocationList().Count(h => h.Target is UIFactory));
        TapOn(Bakery);
        Assert.Equal(3, Handlers());
        TapAside();
        TapOn(Bakery);
        Assert.True(Ui.Window<UIFactory>().IsOpened);
        // Reopening the window leaves 3 handlers, not 6, so it does not subscribe twice; closing
        // it removes all three.
        Assert.Equal(3, Handlers());
        TapAside();
        Assert.Equal(0, Handlers());
    }
}
