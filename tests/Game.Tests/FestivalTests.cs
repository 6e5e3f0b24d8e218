/*
 * Plays through the festival. Decor is hung on the tree through its window, and the tree's reward
 * is collected through the lootbox, which also completes the tree quest. Goods are bought from the
 * trader with coins and sell boxes are loaded from storage, and all of it is kept over a restart.
 * The constructor gives each test 2 Garland, 2 Bauble and 4 Honey, and the asserted counts start
 * from these. Decor, goods and boxes are reached by scene paths under the two window roots, and
 * each click or drag is followed by a frame.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class FestivalTests
{
    const int Garland = 161, Bauble = 162, Honey = 163, Gingerbread = 164, Joy = 160;
    const string Tree = "GUIManager/UIChristmasTree/", Fest = "GUIManager/UINewFestivalInterface/";
    readonly GameFixture game;

    public FestivalTests(GameFixture _game)
    {
        game = _game;
        _game.FreshStart();
        // Honey is listed twice, so 4 are added.
        foreach (int id in new[] { Garland, Bauble, Honey, Honey })
            Ui.Items.AddItem(id, 2);
    }

    static T Entity<T>() where T : EntityBase
    {
        return Player.Current.Entities.GetEntity<T>();
    }

    static Vector2 PointOf(EntityBase _entity)
    {
        return GameCamera.CameraActive.WorldToScreenPoint(_entity.ViewObjectPosition);
    }

    static void TapOn(EntityBase _entity)
    {
        Ui.Tap(_entity.ViewObjectPosition);
    }

    /// <summary>Waits for the joy indicator to close, opens the tree's window and drags the decor cell onto the tree</summary>
    static void Hang(int _cell)
    {
        EngineLoop.Run(5.5f);
        TapOn(Entity<EntityChristmasTree>());
        // The screen dump is the assert's message, so a failed drag shows what was on screen.
        Assert.True(GameHost.Drag(Tree + "RecieptItems/TreeItem" + _cell, new[] { PointOf(Entity<EntityChristmasTree>()) }), GameHost.Screen());
        EngineLoop.Frame(GameHost.FrameTime);
    }

    static void Click(string _path)
    {
        Assert.True(GameHost.Click(_path), GameHost.Screen());
        EngineLoop.Frame(GameHost.FrameTime);
    }

    [Fact]
    public void DecorHungOnTheTreeRaisesItsLevelAndATapCollectsTheRewardThroughTheLootbox()
    {
        var tree = Entity<EntityChristmasTree>();
        var indicator = Ui.Window<UIChristmasTreeIndicator>();
        // the decor comes from the trader's first goods
        Ui.Items.RemoveItem(Garland, 2);
        TapOn(Entity<EntityTrader>());
        Click(Fest + "goods/Good1");
        Ui.Window<UINewFestivalInterface>().Close();
        Hang(0);
        Assert.True(indicator.IsOpened);
        // One Garland adds 6 Joy toward the 10 the next level needs.
        Assert.Contains("UIChristmasTreeIndicator/Slider/countText: \"6/10\"", GameHost.Screen());
        Assert.Equal(new[] { 1, 6, 0 }, new[] { Ui.Items.ItemCount(Garland), Ui.Items.ItemCount(Joy), tree.TreeLevel });
        Hang(0);
        // The second Garland brings Joy to 12, past 10: the level rises to 1, 2 Joy is left over
        // and a reward waits.
        Assert.Equal(new[] { 0, 2, 1 }, new[] { Ui.Items.ItemCount(Garland), Ui.Items.ItemCount(Joy), tree.TreeLevel });
        Assert.True(tree.RewardReady);

        // After 5.5 seconds the indicator is closed. A tap then collects: the lootbox opens, the
        // reward is no longer ready and 2 Gingerbread are granted.
        EngineLoop.Run(5.5f);
        Assert.False(indicator.IsOpened);
        TapOn(tree);
        Assert.True(Ui.Window<UILootbox>().IsOpened);
        Assert.False(tree.RewardReady);
        Assert.Equal(2, Ui.Items.ItemCount(Gingerbread));
    }

    [Fact]
    public void TheTreeQuestAfterTheBakeryIsDoneWhenTheTreesRewardIsCollected()
    {
        var quests = Player.Current.Quests;
        // Two begins and one reward walk the quest chain to the order after the bakery, which the
        // next asserts show is the tree quest.
        quests.QuestPendingBegin();
        quests.QuestPendingBegin();
        quests.GetReward(quests.QuestsCharacter.GetCurrents().Single());
        quests.QuestPendingBegin();
        var order = quests.QuestsCharacter.GetCurrents().Single();
        Assert.Equal("tree", order.OwnerQuest.name);
        Hang(0);
        Hang(0);
        // Hanging alone leaves the stage open; only the collecting tap completes it.
        Assert.False(order.Active.Stages[0].IsComplete);

        EngineLoop.Run(5.5f);
        TapOn(Entity<EntityChristmasTree>());
        Assert.True(order.Active.Stages[0].IsComplete);
    }

    [Fact]
    public void NoDecorIsHungWhileTheRewardWaits()
    {
        var tree = Entity<EntityChristmasTree>();
        // With 10 Joy already held, hanging one Bauble is enough to make the reward ready.
        Ui.Items.AddItem(Joy, 10);
        Hang(1);
        Assert.True(tree.RewardReady);
        // A direct Decorate with the same recipe fails while the reward waits, and the second
        // Bauble stays held.
        Assert.False(tree.Decorate(tree.GetSettings<ComponentJobQueueSettings>().RecipeList[1]));
        Assert.Equal(1, Ui.Items.ItemCount(Bauble));
    }

    [Fact]
    public void TheTreeKeepsItsLevelAndReadyRewardOverARestart()
    {
        Ui.Items.AddItem(Joy, 10);
        Hang(1);
        // The state is saved before the restart so the reload reads it.
        Player.Current.Save();
        game.Restart();
        Assert.Equal(1, Entity<EntityChristmasTree>().TreeLevel);
        Assert.True(Entity<EntityChristmasTree>().RewardReady);
    }

    [Fact]
    public void TheTraderOffersNoToolThePlayersLevelDoesNotReach()
    {
        // Each of the five regenerations is checked for a good with a count of zero.
        for (int i = 0; i < 5; i++)
        {
            FestivalManager.Instance.GenerateItems();
            Assert.DoesNotContain(Entity<EntityTrader>().Goods, g => g.Count == 0);
        }
        TapOn(Entity<EntityTrader>());
        // The trader's window shows no "x0" count either.
        Assert.DoesNotContain("itemCountText: \"x0\"", GameHost.Screen());
    }

    static FestivalBoxItem Box(int _index)
    {
        // Box cells are found by path, so the trader's window must be open.
        return GameObject.Find(Fest + "boxes/Box" + _index).GetComponent<FestivalBoxItem>();
    }

    static void LoadHoney(int _count)
    {
        TapOn(Entity<EntityTrader>());
        // Box0 opens the storage to pick from, and one second lets it open.
        Click(Fest + "boxes/Box0");
        EngineLoop.Run(1f);
        var cell = Ui.Window<UINewStorage>().GetComponentsInChildren<StorageItem>().First(s => s.ItemId == Honey);
        Assert.True(Ui.Click(cell));
        EngineLoop.Frame(GameHost.FrameTime);
        // The loop presses down once for each Honey held above _count, so with 4 held and _count 2
        // it presses twice.
        for (int i = _count; i < Ui.Items.ItemCount(Honey); i++)
            Click("GUIManager/UILoadGoods/downButton");
        Click("GUIManager/UILoadGoods/loadButton");
    }

    [Fact]
    public void ASellBoxLoadedFromStoragePaysItsCoinsAfterItsTime()
    {
        LoadHoney(2);
        Assert.Equal(2, Ui.Items.ItemCount(Honey));
        Assert.True(Festival.Instance.GotJob());
        // Loading two leaves 2 Honey held, and the box shows x2.
        Assert.Equal("x2", Ui.Field<UnityEngine.UI.Text>(Box(0), "itemCountText").text);

        int coins = (int)Ui.Items.Coins.Count;
        EngineLoop.Run(60f);
        // After 60 seconds the box prices the two Honey at 18 coins, and a click on it pays them
        // and empties the box.
        Assert.Equal("18", Ui.Field<UnityEngine.UI.Text>(Box(0), "priceText").text);
        Click(Fest + "boxes/Box0");
        Assert.Equal(coins + 18, (int)Ui.Items.Coins.Count);
        Assert.Null(Entity<EntityTrader>().Box(0));
    }

    [Fact]
    public void UnloadingABoxReturnsItsGoods()
    {
        LoadHoney(3);
        Click(Fest + "boxes/Box0/unloadButton");
        // Unloading returns the three: 1 left plus 3 makes 4, and no reward is counted.
        Assert.Equal(4, Ui.Items.ItemCount(Honey));
        Assert.Null(Entity<EntityTrader>().Box(0));
        Assert.Equal(0, FestivalManager.Instance.RewardCount);
    }

    [Fact]
    public void BuyingFromTheTraderTakesCoinsAndMarksTheSlotSold()
    {
        TapOn(Entity<EntityTrader>());
        var good = Entity<EntityTrader>().Goods[0];
        Assert.Equal(Honey, good.id);
        Click(Fest + "goods/Good0");
        // Good0 is Honey, and buying it takes Honey from 4 to 6 and leaves 78 coins.
        Assert.Equal(new[] { 6, 78 }, new[] { Ui.Items.ItemCount(Honey), (int)Ui.Items.Coins.Count });
        Assert.True(Entity<EntityTrader>().Goods[0].IsBought);
        Assert.True(Ui.Field<UnityEngine.UI.Image>(GameObject.Find(Fest + "goods/Good0").GetComponent<FestivalSellBoxItem>(), "okIcon").enabled);
    }

    [Fact]
    public void ABuyShortOfCoinsIsDeclined()
    {
        // Removes every coin the player holds.
        Ui.Items.RemoveItem(1, (int)Ui.Items.Coins.Count);
        TapOn(Entity<EntityTrader>());
        Click(Fest + "goods/Good0");
        Assert.Equal(4, Ui.Items.ItemCount(Honey));
        Assert.False(Entity<EntityTrader>().Goods[0].IsBought);
    }

    [Fact]
    public void TheFestivalIsKeptOverARestart()
    {
        TapOn(Entity<EntityTrader>());
        Click(Fest + "goods/Good0");
        TapOn(Entity<EntityTrader>());
        LoadHoney(2);
        // The goods are compared as strings before and after the restart.
        var goods = Entity<EntityTrader>().Goods.Select(g => g.ToString()).ToArray();
        Player.Current.Save();
        game.Restart();
        Assert.Equal(goods, Entity<EntityTrader>().Goods.Select(g => g.ToString()).ToArray());
        Assert.True(Entity<EntityTrader>().Goods[0].IsBought);
        Assert.Equal(Honey, Entity<EntityTrader>().Box(0).id);
        Assert.True(Festival.Instance.GotJob());
        // RewardCount holds the same 18 the loaded box is priced at in the sell test.
        Assert.Equal(18, FestivalManager.Instance.RewardCount);
    }
}
