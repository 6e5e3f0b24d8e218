/*
 * Exercises windows through clicks and taps as a player would: selling from storage, paying
 * through need-item dialogs, closing windows on taps, storage's mix of buildings and items, and
 * HUD buttons after a drag. Each test starts from a fresh game, so the item counts asserted come
 * from that start.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class WindowTests
{
    /// <summary>
    /// Item ids for Ui.Items and ItemDatabase.
    /// </summary>
    const int Wheat = 4, Bread = 6;

    public WindowTests(GameFixture _game)
    {
        _game.FreshStart();
    }

    [Fact]
    public void StorageListsTheItemsAndSellingOneTakesItAndPaysCoins()
    {
        Assert.True(GameHost.Click("GUIManager/UIMainInterface/storageButton"));
        // Half a second of frames lets the storage fill its cells before they are counted.
        EngineLoop.Run(0.5f);
        var storage = Ui.Window<UINewStorage>();
        Assert.True(storage.IsOpened);
        var cells = storage.GetComponentsInChildren<StorageItem>();
        Assert.Equal(2, cells.Length);
        // The screen dump shows the wheat count as a quoted value.
        Assert.Contains(": \"" + Ui.Items.ItemCount(Wheat) + "\"", GameHost.Screen());

        // Counts are read before the sale so the change can be measured; coins are cast down from
        // their wider type.
        int wheat = Ui.Items.ItemCount(Wheat), coins = (int)Ui.Items.Coins.Count;
        Assert.True(Ui.Click(cells[0]));
        var sale = Ui.Window<UISaleItem>();
        Assert.True(sale.IsOpened);
        // The sale window replaces storage while open, and storage comes back after selling.
        Assert.False(storage.IsOpened);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(sale, "saleButton")));

        int sold = wheat - Ui.Items.ItemCount(Wheat);
        Assert.True(sold > 0);
        // Coins rise by the number sold times wheat's BasicPrice, e.g. 3 sold at 2 each adds 6.
        Assert.Equal(coins + sold * ItemDatabase.instance[Wheat].BasicPrice, Ui.Items.Coins.Count);
        Assert.False(sale.IsOpened);
        Assert.True(storage.IsOpened);
    }

    [Fact]
    public void NeedItemDialogPaysWhenThePlayerHasTheItemsAndDeclinesWhenShort()
    {
        string result = null;
        var need = new List<Item> { new Item(Wheat, 2) };
        var dialog = WindowBase.Open<UIDefaultNeedItem>();
        // Paying 2 wheat when the player has them calls the first callback and closes the dialog;
        // 1 wheat left shows the player had 3.
        dialog.Set(need, () => result = "paid", () => result = "declined", "build_title", "build_text", StatisticTag.REPAIR, null);
        dialog.Set(need, () => result = "paid", () => result = "declined", "build_title", "build_text", StatisticTag.REPAIR, null);
        Assert.True(dialog.IsOpened);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(dialog, "okButton")));
        Assert.Equal("paid", result);
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
        Assert.False(dialog.IsOpened);

        result = null;
        // UINeedItem's OK takes the one bread the player has, leaving 0.
        UINeedItem.Show(new List<Item> { new Item(Bread, 1) }, "build_title", StatisticTag.REPAIR, null);
        var needItem = Ui.Window<UINeedItem>();
        Assert.True(needItem.IsOpened);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(needItem, "okButton")));
        Assert.Equal(0, Ui.Items.ItemCount(Bread));

        dialog = WindowBase.Open<UIDefaultNeedItem>();
        // Now no bread is left, so OK calls the decline callback and wheat stays at 1.
        dialog.Set(new List<Item> { new Item(Bread, 1) }, () => result = "paid", () => result = "declined", "build_title", "build_text", StatisticTag.REPAIR, null);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(dialog, "okButton")));
        Assert.Equal("declined", result);
        Assert.Equal(1, Ui.Items.ItemCount(Wheat));
    }

    [Fact]
    public void ATapWhileAWindowIsOpenClosesItUnlessTheWindowKeepsTheTapsFromTheBack()
    {
        var centre = Player.Current.Entities.GetEntityByID((ushort)131).ViewObjectPosition;
        Ui.Tap(centre);
        var window = Ui.Window<UITouristCenter>();
        Assert.True(window.IsOpened);
        // A second tap while the centre window is open closes it instead of tapping through.
        Ui.Tap(centre);
        Assert.False(window.IsOpened);

        var levelUp = WindowBase.Open<UILevelUpInterface>();
        // The level-up window keeps the tap from reaching the map, so it stays open and the centre
        // window does not open.
        Ui.Tap(centre);
        Assert.True(levelUp.IsOpened);
        Assert.False(window.IsOpened);
    }

    [Fact]
    public void StorageShowsStoredBuildingsBesideItemsWithoutGapsAndItsBarEndsPastCapacity()
    {
        // Entity 2 is put into storage so the building category has one entry.
        Player.Current.Entities.AddEntityInStorage(Player.Current.Entities.GetEntityByID((ushort)2), false);
        var storage = WindowBase.Open<UINewStorage>();
        var categories = Ui.Field<StorageCategories[]>(storage, "Categories");
        // A category made of the first category's entity part and the third's item part shows
        // buildings and items together.
        storage.ChangeCategory(new StorageCategories { EntityCategory = categories[0].EntityCategory, ItemCategory = categories[2].ItemCategory });
        EngineLoop.Run(0.5f);
        var cells = storage.GetComponentsInChildren<StorageItem>();
        // Goods are the item types of that item category with a count above zero; the cells must
        // be one building plus those, with no extra cells.
        int goods = categories[2].ItemCategory.Sum(c => Ui.Items.GetItemTypesByCategory(c).Count(i => i.Count > 0));
        Assert.Equal(1 + goods, cells.Length);
        Assert.Single(cells, c => Ui.Field<Mimenia.SDK.Entities.EntityData>(c, "entity") != null);

        // 60 is past the maximum of 50; the coroutine is stepped at most 10000 times to check that
        // it ends.
        var fill = Ui.Field<StorageProgressBar>(storage, "progressBar").CalcCorotuineProgress(60, 50);
        int steps = 0;
        while (fill.MoveNext() && steps < 10000)
            steps++;
        Assert.True(steps < 10000);
    }

    [Fact]
    public void SellingSeveralStoredBuildingsShowsTheTotalPriceAfterUpAndDown()
    {
        var house = Player.Current.Entities.GetEntityByID((ushort)2).EntityData;
        var stored = Ui.Field<List<Mimenia.SDK.Entities.EntityData>>(Player.Current.Entities, "storage");
        // Three houses go straight into the private storage list, bypassing AddEntityInStorage.
        stored.AddRange(new[] { house, house, house });
        Assert.True(GameHost.Click("GUIManager/UIMainInterface/storageButton"));
        Assert.True(GameHost.Click("GUIManager/UINewStorage/tabs/TabItem0"));
        EngineLoop.Run(0.5f);
        Assert.True(Ui.Click(Ui.Window<UINewStorage>().GetComponentInChildren<StorageItem>()));
        var sale = Ui.Window<UISaleItem>();
        var price = Ui.Field<UnityEngine.UI.Text>(sale, "priceText");
        // The price for one, read before up, up, down leaves the amount at 2.
        int one = int.Parse(price.text);
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(sale, "upButton")));
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(sale, "upButton")));
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(sale, "downButton")));
        // The price text then shows twice the single price, and selling pays exactly that.
        Assert.Equal((2 * one).ToString(), price.text);
        long coins = Ui.Items.Coins.Count;
        Assert.True(Ui.Click(Ui.Field<UnityEngine.UI.Button>(sale, "saleButton")));
        Assert.Equal(coins + 2 * one, Ui.Items.Coins.Count);
    }

    [Fact]
    public void ABuildingDraggedWhileTheHudIsHiddenShowsItsEditButtonsOnlyWithTheHud()
    {
        const string Hud = "GUIManager/UIMainInterface/";
        // Hides the HUD before dragging house 2 to a screen point.
        UIEventManager.SetUIHidden(true, null);
        Assert.True(GameHost.Drag("Map/house_2", new[] { new Vector2(430, 255) }));
        // One frame lets the drag's effect on the HUD apply.
        EngineLoop.Frame(GameHost.FrameTime);
        // The edit buttons stay hidden while the HUD is hidden, and once it is shown the sale
        // button works and opens the building sale window.
        Assert.False(GameHost.Find(Hud + "saleButton").activeSelf);
        Assert.False(GameHost.Find(Hud + "inStorageButton").activeSelf);
        UIEventManager.SetUIHidden(false, null);
        Assert.True(GameHost.Click(Hud + "saleButton"));
        Assert.True(Ui.Window<UISaleBuilding>().IsOpened);
    }
}
